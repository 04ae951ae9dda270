// Stand-in for the app's REST backend (user, org, admin, product, form, invoice services), written for local runs and tests.
// The JSON shapes the client's DTOs read (EventCheckIn.DAL/ViewModels), built from the state on every call.
// Non-nullable client fields (long, int, bool) are always sent as numbers or booleans.
namespace EventCheckIn.ApiServer
{
    public static class Wire
    {
        public static object Address(Address a)
        {
            a ??= new Address();
            return new { errorMessage = (string)null, addr1 = a.Addr1, addr2 = a.Addr2, city = a.City, state = a.State, countryCode = a.CountryCode, postalCode = a.PostalCode };
        }

        public static object User(User u)
        {
            return new
            {
                id = u.Id, errorMessage = (string)null, email = u.Email, firstName = u.FirstName, lastName = u.LastName,
                dateOfBirth = u.DateOfBirth, gender = u.Gender, phoneNumber = u.PhoneNumber, metadata = (string)null,
                adress = Address(u.Adress), active = u.Active, walletId = (string)null, authProvider = u.AuthProvider
            };
        }

        public static object Membership(ApiState s, Membership m)
        {
            var org = s.Orgs.FirstOrDefault(o => o.Id == m.OrgId);
            return new
            {
                id = m.Id, errorMessage = (string)null, userId = m.UserId, email = s.FindUser(m.UserId)?.Email, orgId = m.OrgId,
                roleType = m.RoleType, permissions = m.Permissions, allProducts = m.AllProducts,
                productAccessList = m.ProductAccessList, name = org?.Name, favorite = m.Favorite
            };
        }

        public static object Org(Org o)
        {
            var b = o.Billing ?? new Address();
            return new Dictionary<string, object>
            {
                ["errorMessage"] = null, ["id"] = o.Id, ["name"] = o.Name,
                ["billingAddr1"] = b.Addr1, ["billingAddr2"] = b.Addr2, ["billingCity"] = b.City, ["billingState"] = b.State,
                ["billingCountryCode"] = b.CountryCode, ["billingPostalCode"] = b.PostalCode,
                ["subdomain"] = o.Subdomain, ["taxIdNumber"] = null, ["slugName"] = o.SlugName, ["holdRemit"] = false,
                ["primaryEmail"] = o.PrimaryEmail, ["orgUrl"] = null, ["logoImageUrl"] = null, ["useReservation"] = false,
                ["parent"] = false, ["supportedCurrencies"] = o.SupportedCurrencies, ["emailEnabled"] = true,
                ["bulkUploadEnabled"] = false, ["iPay88Enabled"] = false, ["paysBuyEnabled"] = false,
                ["downPaymentEnabled"] = false, ["verified"] = o.Verified, ["eventLogoEnabled"] = false,
                ["sendDailyOrgStatsEmail"] = false
            };
        }

        public static object Variant(Variant v)
        {
            return new
            {
                errorMessage = (string)null, productId = v.ProductId, productVariantId = v.ProductVariantId, name = v.Name,
                openDate = v.OpenDate, closeDate = v.CloseDate, checkInStartDate = v.CheckInStartDate, checkInEndDate = v.CheckInEndDate,
                productVariantLocales = new
                {
                    en_US = new { errorMessage = (string)null, locale = "en_US", name = v.Name, description = (string)null, defaultLocale = true }
                }
            };
        }

        public static object Event(ApiState s, Event e)
        {
            var org = s.Orgs.FirstOrDefault(o => o.Id == e.OrgId);
            var product = e.ProductId == null ? null : s.FindProduct(e.ProductId.Value);
            return new Dictionary<string, object>
            {
                ["eventId"] = e.EventId, ["errorMessage"] = null, ["recaptchaResponseToken"] = null, ["orgId"] = e.OrgId,
                ["name"] = e.Name, ["description"] = e.Description, ["locale"] = "en_US",
                ["eventLocalesDto"] = new { en_US = new { errorMessage = (string)null, locale = "en_US", name = e.Name, description = e.Description, defaultLocale = true } },
                ["eventType"] = e.EventType, ["productId"] = e.ProductId, ["type"] = e.Type, ["location"] = e.Location,
                ["latitude"] = null, ["longitude"] = null, ["address"] = Address(e.Address), ["showMap"] = false,
                ["customLocation"] = false, ["startDate"] = e.StartDate, ["endDate"] = e.EndDate, ["timeZone"] = e.TimeZone,
                ["timeZoneCode"] = null, ["url"] = null, ["quantity"] = e.Quantity, ["unlimited"] = e.Unlimited,
                ["currencyCode"] = "USD", ["absorptionType"] = null, ["live"] = e.Live, ["deleted"] = e.Deleted,
                ["productImages"] = new object[0], ["imagesEnabled"] = false, ["searchable"] = true,
                ["externalRegistrationUrl"] = null,
                ["productVariants"] = product?.Variants.Select(Variant).ToList() ?? new List<object>(),
                ["productVideos"] = new object[0], ["orgName"] = org?.Name, ["orgPrimaryEmail"] = org?.PrimaryEmail,
                ["eventLogoUrl"] = e.EventLogoUrl, ["eventBackgroundUrl"] = null, ["eventBackgroundBlur"] = false,
                ["balanceDueDate"] = null, ["eventTypes"] = new[] { e.EventType }, ["checkinManagerLock"] = e.CheckinManagerLock
            };
        }

        public static Dictionary<string, object> QuestionMap(Registration r)
        {
            var keys = new[] { "Postal Code/ZIP", "Phone", "Country", "Date of Birth", "Gender", "City", "State/Region/Province", "Address Line 1", "Address Line 2 (OPTIONAL)" };
            return keys.ToDictionary(k => k, k => (object)(r.StandardAnswers.TryGetValue(k, out var v) ? v : null));
        }

        public static Dictionary<string, List<object>> RelatedProducts(Registration r)
        {
            var map = new Dictionary<string, List<object>>();
            if (r.OrderLines.Count > 0)
            {
                map[r.RegistrationNumber ?? r.RegistrationId.ToString()] = r.OrderLines.Select(l => (object)new
                {
                    registrationId = r.RegistrationId, orderLineId = l.OrderLineId, productId = l.ProductId, variantId = l.VariantId,
                    name = l.Name, quantity = l.Quantity, fulfilledQuantity = l.FulfilledQuantity, required = l.Required,
                    value = l.Value, locale = l.Locale, attendeeItem = l.AttendeeItem
                }).ToList();
            }
            return map;
        }

        public static object SignedWaiver(SignedWaiver w)
        {
            return new
            {
                errorMessage = (string)null, id = w.Id, registrantId = w.RegistrantId, waiverId = w.WaiverId,
                waiverVersionId = w.WaiverVersionId, waiverSigned = w.WaiverSigned, dateSigned = w.DateSigned, signedDuring = w.SignedDuring
            };
        }

        public static object CheckinRecord(Registration r, CheckinRecord c)
        {
            return new
            {
                errorMessage = (string)null, uuid = r.Uuid, registrantId = r.RegistrantId, bibNumber = c?.BibNumber,
                selfieImageUrl = c?.SelfieImageUrl, selfieImageBase64 = (string)null, checkinStatus = c?.CheckinStatus ?? "AVAILABLE",
                checkinDate = c?.CheckinDate, checkoutDate = c?.CheckoutDate, signatureImageUrl = c?.SignatureImageUrl,
                signatureImageBase64 = (string)null, deviceId = c?.DeviceId,
                signedWaivers = (c?.SignedWaivers ?? new List<SignedWaiver>()).Select(SignedWaiver).ToList(),
                checkinEmailRequested = c?.CheckinEmailRequested ?? false
            };
        }

        public static object AttendeeRow(ApiState s, Registration r)
        {
            var product = s.FindProduct(r.ProductId);
            var variant = product?.Variants.FirstOrDefault(v => v.ProductVariantId == r.ProductVariantId);
            var latest = r.Latest();
            // Newest first, and a placeholder AVAILABLE record when there is no history: the client needs one.
            var history = r.Checkins.Count == 0
                ? new List<object> { CheckinRecord(r, null) }
                : Enumerable.Reverse(r.Checkins).Select(c => CheckinRecord(r, c)).ToList();
            var waiverNames = r.Checkins.SelectMany(c => c.SignedWaivers).Where(w => w.WaiverSigned)
                .Select(w => product?.Waivers.FirstOrDefault(x => x.WaiverId == w.WaiverId)?.Text("en_US").Name)
                .Where(n => n != null).Distinct().ToArray();
            return new
            {
                registrationId = r.RegistrationId, orderNumber = r.OrderNumber, productVariantName = variant?.Name,
                openDate = variant?.OpenDate ?? s.StartTime, closeDate = variant?.CloseDate,
                registrationNumber = r.RegistrationNumber, firstName = r.FirstName ?? "", lastName = r.LastName ?? "",
                teamName = r.TeamName, email = r.Email ?? "", registrantId = r.RegistrantId,
                questionAnswerMap = QuestionMap(r), relatedProductMap = RelatedProducts(r), uuid = r.Uuid,
                checkinStatusType = latest?.CheckinStatus ?? "AVAILABLE", checkInDate = latest?.CheckinDate,
                checkOutDate = latest?.CheckoutDate, selfieImageUrl = latest?.SelfieImageUrl,
                signatureImageUrl = latest?.SignatureImageUrl, bibNumber = r.BibNumber, deviceId = latest?.DeviceId,
                waiverList = waiverNames, status = r.Status, productVariantId = r.ProductVariantId,
                registrantCheckInDtos = history
            };
        }

        public static object Waiver(Waiver w, string locale)
        {
            var t = w.Text(locale);
            return new
            {
                errorMessage = (string)null, waiverId = w.WaiverId, name = t.Name, content = t.Content,
                waiverVersionId = w.WaiverVersionId, productVariantIds = w.ProductVariantIds, allVariants = w.AllVariants
            };
        }

        public static object Settings(CheckInSettings c)
        {
            return new
            {
                errorMessage = (string)null, id = c.Id, productId = c.ProductId, appliesAllVariants = c.AppliesAllVariants,
                registrationDetails = c.RegistrationDetails, assingingBibNumbers = c.AssingingBibNumbers,
                attendeeSelfie = c.AttendeeSelfie, waiverSign = c.WaiverSign, productVariantIds = c.ProductVariantIds,
                registrationDetailsIsLocked = c.RegistrationDetailsIsLocked, assingingBibNumbersIsLocked = c.AssingingBibNumbersIsLocked,
                waiverSignIsLocked = c.WaiverSignIsLocked, productVariantsIsLocked = c.ProductVariantsIsLocked
            };
        }
    }
}
