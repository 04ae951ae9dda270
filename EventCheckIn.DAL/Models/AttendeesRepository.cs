using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.Attendees.RelatedProduct;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.CheckIns;
using QuestionMapDto = EventCheckIn.DAL.ViewModels.Attendees.QuestionMapDto;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models.Product;
using System.Linq.Expressions;
using EventCheckIn.DAL.Utils;
using Microsoft.EntityFrameworkCore;
using EventCheckIn.DAL.ViewModels.Events.Products;

namespace EventCheckIn.DAL.Models
{
    /// <summary>
    /// Repository behind IAttendeesRepository. It holds one injected context and otherwise has no
    /// state of its own except the two fields below and the static token source.
    /// </summary>
    public class AttendeesRepository : IAttendeesRepository
    {
        /// <summary>
        /// Context given at construction. Every overload without an IApplicationContext parameter
        /// reads and saves through it, so those calls share its change tracking with each other.
        /// </summary>
        private readonly IApplicationContext _store;
        /// <summary>
        /// SaveAsync calls SaveChangesAsync only while this is zero, which is the default for an
        /// int field; no member of this class assigns it.
        /// </summary>
        private int tempStop;

        public AttendeesRepository(IApplicationContext store)
        {
            // The store is kept for the repository's whole lifetime and is never replaced.
            _store = store;
        }

        /*
         * Section 1 - Get Methods
         */
        public async Task<IEnumerable<AttendeeList>> GetAllItemsAsync() => await _store.AttendeeListsProp.ToListAsync();

        /// <summary>
        /// Same query as the parameterless overload, but run against the caller's context.
        /// </summary>
        public async Task<IEnumerable<AttendeeList>> GetAllItemsAsync(IApplicationContext context) =>
            await context.AttendeeListsProp.ToListAsync();

        /// <summary>
        /// The list id comes from productId, not from the DTO, so an attendee list and its product
        /// share one number. ServerTime is read as milliseconds since the Unix epoch and
        /// LastUpdateDate stores the ticks of that instant; for example, a ServerTime of 0 gives
        /// 621355968000000000 ticks, the tick count of the epoch.
        /// </summary>
        public AttendeeList Map(AttendeeListDto attendeeListDto, long productId)
        {
            return new AttendeeList
            {
                AttendeeListId = productId,
                ServerTime = attendeeListDto.ServerTime,
                LastUpdateDate = DateTimeOffset.FromUnixTimeMilliseconds(attendeeListDto.ServerTime).DateTime.Ticks,
                TotalPotentialCheckins = attendeeListDto.TotalPotentialCheckins
            };
        }

        /// <summary>
        /// Builds one AttendeeListInfo per DTO, together with its related product maps and
        /// registrant check-ins, all keyed from the list id. It returns null rather than an empty
        /// list when the input is null or empty, so callers must test for null.
        /// </summary>
        public async Task<IEnumerable<AttendeeListInfo>> MapAttendeeListInfo(AttendeeList attendeeList, IEnumerable<AttendeeListInfoDto> attendeeListInfoDtoList, IApplicationContext context)
        {
            if (attendeeListInfoDtoList == null || !attendeeListInfoDtoList.Any()) return null;
             
            var listInfos = new List<AttendeeListInfo>();
            await attendeeListInfoDtoList.ForEachAsync(async alID =>
            {
                // The info id is set here as "<list id>_<registration id>"; the two child mappings
                // below read it, so this step has to come first.
                var attendeeListInfo = MapAttendeeListInfo(attendeeList.AttendeeListId.ToString(), alID, context);
                // Each map id and map-string id is derived from the info id set above, which ties
                // the children to this info.
                attendeeListInfo.RelatedProductMaps = await TestMapRelatedProductMapSpecial(attendeeListInfo, alID.RelatedProductMap).ConfigureAwait(false);
                // Check-in ids are likewise built from the info id, and each check-in's waivers
                // are keyed from the check-in id in turn.
                attendeeListInfo.RegistrantCheckIns = await TestMapRegistrantCheckIns(attendeeListInfo, alID.RegistrantCheckInDtos).ConfigureAwait(false);
                // The info is linked to a separate AttendeeList instance that copies the scalar
                // fields of the argument and holds an empty info collection, not to the
                // attendeeList argument itself.
                attendeeListInfo.AttendeeList = new AttendeeList
                {
                    AttendeeListId = attendeeList.AttendeeListId,
                    AttendeeListInfos = new List<AttendeeListInfo>(),
                    LastUpdateDate = attendeeList.LastUpdateDate,
                    ServerTime = attendeeList.ServerTime,
                    TotalPotentialCheckins = attendeeList.TotalPotentialCheckins
                };
                // The foreign key is set explicitly as well as the navigation, so both carry the
                // same list id.
                attendeeListInfo.AttendeeListId = attendeeList.AttendeeListId;
                listInfos.Add(attendeeListInfo);
            }).ConfigureAwait(false);

            return listInfos;
        }

        /// <summary>
        /// Returns null for null input. Otherwise it returns a deferred Select, so each enumeration
        /// creates fresh ProductVariant objects, and edits made to one enumeration's items are lost
        /// unless the caller materialises them first. The en_US locale name is preferred when
        /// present; otherwise the DTO's plain Name is used.
        /// </summary>
        public IEnumerable<ProductVariant> MapProductVariant(IEnumerable<ProductVariantDto> productVariantDtos)
        {
            if (productVariantDtos is null) return default;

            return productVariantDtos.Select(pvd => new ProductVariant
            {
                ProductId = pvd.ProductId,
                ProductVariantId = pvd.ProductVariantId,
                Name = pvd.ProductVariantLocales?.en_US?.Name ?? pvd.Name,
                OpenDate = pvd.OpenDate,
                CloseDate = pvd.CloseDate,
                CheckInStartDate = pvd.CheckInStartDate,
                CheckInEndDate = pvd.CheckInEndDate,
            });
        }

        /// <summary>
        /// Runs one query per variant and returns true as soon as a stored variant's check-in
        /// window differs from the given one. It returns false when every window matches, including
        /// when pvs is empty.
        /// </summary>
        public async Task<bool> IsProductVariantChanges(IEnumerable<ProductVariant> pvs, IApplicationContext context)
        {
            foreach (var pv in pvs)
            {
                var pvdb = await context.ProductVariantProps.FirstOrDefaultAsync(pvp =>
                    pvp.ProductId == pv.ProductId &&
                    pvp.ProductVariantId == pv.ProductVariantId);

                // When no stored row exists, the stored side is null, so the pair counts as
                // unchanged only if the incoming dates are null too.
                if (pvdb?.CheckInStartDate == pv?.CheckInStartDate && pvdb?.CheckInEndDate == pv?.CheckInEndDate) continue;
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches on both product id and variant id, and yields null when no row is found.
        /// </summary>
        public async Task<ProductVariant> FindProductVariant(long productId, long productVariantId, IApplicationContext context)
        {
            return await context.ProductVariantProps.FirstOrDefaultAsync(pvp =>
                pvp.ProductId == productId &&
                pvp.ProductVariantId == productVariantId);
        }

        /// <summary>
        /// Produces check-ins keyed "&lt;info id&gt;_&lt;registrant id&gt;_&lt;check-in
        /// date&gt;_&lt;check-out date&gt;". For example, info "42_7" with registrant 9, check-in
        /// date 1000 and check-out date 2000 gives "42_7_9_1000_2000". An empty input returns null
        /// instead of an empty list.
        /// </summary>
        private async Task<IEnumerable<RegistrantCheckIn>> TestMapRegistrantCheckIns(AttendeeListInfo attendeeListInfo, IEnumerable<RegistrantCheckInDto> registrantCheckInDtos)
        {
            if (!registrantCheckInDtos.Any()) return null;

            var registrantCheckInList = new List<RegistrantCheckIn>();
            await registrantCheckInDtos.ForEachAsync(async rcid =>
            {
                var registrantCheckIn = new RegistrantCheckIn
                {
                    AttendeeListInfoId = attendeeListInfo.AttendeeListInfoId,
                    RegistrantId = rcid.RegistrantId,
                    BibNumber = rcid.BibNumber,
                    ErrorMessage = rcid.ErrorMessage,
                    RegistrantCheckInId = attendeeListInfo.AttendeeListInfoId + "_" + rcid.RegistrantId + "_" + rcid.CheckinDate + "_" + rcid.CheckoutDate,
                    Uuid = rcid.Uuid,
                    CheckinDate = rcid.CheckinDate,
                    CheckinEmailRequested = rcid.CheckinEmailRequested,
                    CheckinStatus = rcid.CheckinStatus,
                    CheckoutDate = rcid.CheckoutDate,
                    DeviceId = rcid.DeviceId,
                    SelfieImageBase64 = rcid.SelfieImageBase64,
                    SelfieImageUrl = rcid.SelfieImageUrl,
                    SignatureImageBase64 = rcid.SignatureImageBase64,
                    SignatureImageUrl = rcid.SignatureImageUrl
                };

                // Waivers read RegistrantCheckInId from the object built above, so they are mapped
                // only after its id exists.
                registrantCheckIn.SignedWaivers = await TestMapSignedWaiverses(registrantCheckIn, rcid.SignedWaivers).ConfigureAwait(false);

                registrantCheckInList.Add(registrantCheckIn);
            }).ConfigureAwait(false);

            return registrantCheckInList;
        }

        /// <summary>
        /// Passes an empty search string to the store, so this overload does not filter by text.
        /// </summary>
        public async Task<IList<AttendeeListInfo>> GetAttendeeListInfosAsync(long productId, int skip, int take)
        {
            return await _store.GetAttendeeListInfosProp(productId, skip, take, "");
        }

        public async Task<IList<AttendeeListInfo>> GetAttendeeListInfosAsync(long productId, int skip, int take,
            IApplicationContext applicationContext, string searchString = "")
        {
            // The paging and the search are handled entirely by the context's
            // GetAttendeeListInfosProp.
            return await applicationContext.GetAttendeeListInfosProp(productId, skip, take, searchString);
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise each waiver is copied and linked to the
        /// given check-in through its RegistrantCheckInId.
        /// </summary>
        private async Task<IEnumerable<SignedWaivers>> TestMapSignedWaiverses(RegistrantCheckIn registrantCheckIn, IEnumerable<SignedWaiversDto> signedWaiversDtos)
        {
            if (signedWaiversDtos == null || !signedWaiversDtos.Any()) return null;

            var signedWaivers = new List<SignedWaivers>();
            await signedWaiversDtos.ForEachAsync(async swd =>
            {
                signedWaivers.Add(new SignedWaivers
                {
                    RegistrantId = swd.RegistrantId,
                    ErrorMessage = swd.ErrorMessage,
                    RegistrantCheckInId = registrantCheckIn.RegistrantCheckInId,
                    SignedDuring = swd.SignedDuring,
                    WaiverSigned = swd.WaiverSigned,
                    DateSigned = swd.DateSigned,
                    WaiverId = swd.WaiverId,
                    Id = swd.Id,
                    WaiverVersionId = swd.WaiverVersionId
                });
            }).ConfigureAwait(false);

            return signedWaivers;
        }

        /// <summary>
        /// Resolves a display name in three steps: the stored variant's name, matched on variant id
        /// alone (a null id is looked up as 0), then the supplied name, then an empty string. The
        /// result is therefore never null; for example, a blank stored name with a supplied "VIP"
        /// gives "VIP", and two blanks give "". Each call runs one synchronous query.
        /// </summary>
        private static string GetProductVariantName(long? productVariantId, string productVariantName, IApplicationContext context)
        {
            var productVariantNameLocal = context.ProductVariantProps.FirstOrDefault(pv => pv.ProductVariantId == productVariantId.GetValueOrDefault())?.Name;

            if (string.IsNullOrWhiteSpace(productVariantNameLocal)) productVariantNameLocal = productVariantName;
            if (string.IsNullOrWhiteSpace(productVariantNameLocal)) productVariantNameLocal = string.Empty;
            return productVariantNameLocal;
        }

        private static string GetProductVariantName(AttendeeListInfoDto attendeeListInfo, IApplicationContext context)
        {
            // Resolves the name from the DTO's variant id and variant name.
            return GetProductVariantName(attendeeListInfo.ProductVariantId, attendeeListInfo.ProductVariantName, context);
        }

        private static string GetProductVariantName(AttendeeListInfo attendeeListInfo, IApplicationContext context)
        {
            // Resolves the name from the entity's variant id and variant name, so stored infos get
            // the same fallback rules as incoming DTOs.
            return GetProductVariantName(attendeeListInfo.ProductVariantId, attendeeListInfo.ProductVariantName, context);
        }

        /// <summary>
        /// The info id and the question-map id are built the same way, "&lt;list
        /// id&gt;_&lt;registration id&gt;", so QuestionAnswerMapId always equals
        /// AttendeeListInfoId. Freshly mapped rows are flagged as in-day and synchronized.
        /// UpdateAttendeeListInfoCheckInStatus later clears the synchronized flag, and
        /// GetAttendeeListInfosAsync(status, flag, context) selects rows by it.
        /// </summary>
        private AttendeeListInfo MapAttendeeListInfo(string attendeeListId, AttendeeListInfoDto alID, IApplicationContext context)
        {
            // MapQuestionMap reads the DTO's QuestionAnswerMap fields directly, so every incoming
            // info needs a question map.
            var questionMap = MapQuestionMap(attendeeListId, alID.QuestionAnswerMap, alID.RegistrationId);

            return new AttendeeListInfo
            {
                AttendeeListInfoId = attendeeListId + "_" + alID.RegistrationId.ToString(),
                RegistrationId = alID.RegistrationId,
                OrderNumber = alID.OrderNumber,
                ProductVariantName = GetProductVariantName(alID, context),
                OpenDate = alID.OpenDate,
                CloseDate = alID.CloseDate,
                RegistrationNumber = alID.RegistrationNumber,
                FirstName = alID.FirstName,
                LastName = alID.LastName,
                TeamName = alID.TeamName,
                Email = alID.Email,
                RegistrantId = alID.RegistrantId,
                QuestionAnswerMap = questionMap,
                QuestionAnswerMapId = questionMap.Id,
                Uuid = alID.Uuid,
                CheckinStatusType = alID.CheckinStatusType,
                CheckInDate = alID.CheckInDate,
                CheckOutDate = alID.CheckOutDate,
                SelfieImageUrl = alID.SelfieImageUrl,
                SignatureImageUrl = alID.SignatureImageUrl,
                BibNumber = alID.BibNumber,
                DeviceId = alID.DeviceId,
                Status = alID.Status,
                ProductVariantId = alID.ProductVariantId,
                InThisDay = true,
                IsCheckinSynchronized = true
            };
        }

        /// <summary>
        /// Copies the standard answer fields one to one onto a new QuestionMap whose id is derived
        /// from the list id and registration id.
        /// </summary>
        public QuestionMap MapQuestionMap(string attendeeListId, QuestionMapDto questionMapDto,
            long? registrationId)
        {
            var newQuestionMap = new QuestionMap();
            // The char '_' joins as text: list "42" with registration 7 gives "42_7", and a null
            // registration gives "42_".
            newQuestionMap.Id = attendeeListId + '_' + registrationId;
            newQuestionMap.PostalCodeZip = questionMapDto.PostalCodeZip;
            newQuestionMap.Phone = questionMapDto.Phone;
            newQuestionMap.Country = questionMapDto.Country;
            newQuestionMap.DateOfBirth = questionMapDto.DateOfBirth;
            newQuestionMap.Gender = questionMapDto.Gender;
            newQuestionMap.City = questionMapDto.City;
            newQuestionMap.StateRegionProvince = questionMapDto.StateRegionProvince;
            newQuestionMap.AddressLine1 = questionMapDto.AddressLine1;
            newQuestionMap.AddressLine2 = questionMapDto.AddressLine2;
            // The server's standard questions carry no third address line.
            newQuestionMap.AddressLine3 = null;

            return newQuestionMap;
        }

        /// <summary>
        /// Creates one RelatedProductMap per dictionary key, with id "&lt;info id&gt;_&lt;key&gt;"
        /// and the key stored in String. Dictionary keys are unique, so map ids are unique within
        /// one info. The dictionary is enumerated directly, so the caller must pass a non-null one.
        /// </summary>
        private async Task<IEnumerable<RelatedProductMap>> TestMapRelatedProductMapSpecial(
            AttendeeListInfo attendeeListInfo, IDictionary<string, IEnumerable<RelatedProductMapStringDto>> relatedProductMapStringDtosDictionary)
        {
            var relatedProducts = new List<RelatedProductMap>();
            await relatedProductMapStringDtosDictionary.ForEachAsync(async rpmdd =>
            {
                var relatedProductMap = new RelatedProductMap
                {
                    RelatedProductMapId = attendeeListInfo.AttendeeListInfoId + "_" + rpmdd.Key,
                    AttendeeListInfoId = attendeeListInfo.AttendeeListInfoId,
                    String = rpmdd.Key
                };

                // The map's id is fixed before its strings are mapped, because each string's id
                // begins with it.
                relatedProductMap.RelatedProductMapStrings = await MapRelatedProductMapStrings(relatedProductMap, rpmdd.Value).ConfigureAwait(false);
                relatedProducts.Add(relatedProductMap);
            }).ConfigureAwait(false);

            return relatedProducts;
        }

        private async Task<IEnumerable<RelatedProductMapString>> MapRelatedProductMapStrings(RelatedProductMap relatedProductMap, IEnumerable<RelatedProductMapStringDto> relatedProductMapStringDtos)
        {
            var relatedProductMapStrings = new List<RelatedProductMapString>();
            await relatedProductMapStringDtos.ForEachAsync(async rpmsd =>
            {
                relatedProductMapStrings.Add(new RelatedProductMapString
                {
                    Value = rpmsd.Value,
                    AttendeeItem = rpmsd.AttendeeItem,
                    FulfilledQuantity = rpmsd.FulfilledQuantity,
                    Locale = rpmsd.Locale,
                    Name = rpmsd.Name,
                    OrderLineId = rpmsd.OrderLineId,
                    ProductId = rpmsd.ProductId,
                    Quantity = rpmsd.Quantity,
                    RegistrationId = rpmsd.RegistrationId,
                    RelatedProductMapId = relatedProductMap.RelatedProductMapId,
                    RelatedProductMap = relatedProductMap,
                    RelatedProductMapStringId = relatedProductMap.RelatedProductMapId + "_" + rpmsd.RegistrationId + "_" + rpmsd.OrderLineId + "_" + rpmsd.ProductId,
                    Required = rpmsd.Required,
                    VariantId = rpmsd.VariantId,
                });
            }).ConfigureAwait(false);

            return relatedProductMapStrings;
        }

        public IEnumerable<RelatedProductMap> MapRelatedProductMapSpecial(
            IDictionary<string, IEnumerable<RelatedProductMapStringDto>> relatedProductMapString)
        {
            return new List<RelatedProductMap>();
        }

        /// <summary>
        /// Returns null for null input, otherwise a deferred Select. It uses the same check-in id
        /// format as TestMapRegistrantCheckIns but links the parent through the AttendeeListInfo
        /// navigation instead of AttendeeListInfoId. Because the Select is deferred, each
        /// enumeration rebuilds the check-ins and their waivers.
        /// </summary>
        public IEnumerable<RegistrantCheckIn> MapRegistrantCheckIn(AttendeeListInfo attendeeListInfo,
            IEnumerable<RegistrantCheckInDto> registrantCheckInDtos)
        {
            if (registrantCheckInDtos == null) return null;

            return registrantCheckInDtos.Select(rc =>
            {
                var registarntCheckIn = new RegistrantCheckIn
                {
                    ErrorMessage = rc.ErrorMessage,
                    Uuid = rc.Uuid,
                    RegistrantId = rc.RegistrantId,
                    BibNumber = rc.BibNumber,
                    SelfieImageUrl = rc.SelfieImageUrl,
                    SelfieImageBase64 = rc.SelfieImageBase64,
                    CheckinStatus = rc.CheckinStatus,
                    CheckinDate = rc.CheckinDate,
                    CheckoutDate = rc.CheckoutDate,
                    SignatureImageUrl = rc.SignatureImageUrl,
                    SignatureImageBase64 = rc.SignatureImageBase64,
                    DeviceId = rc.DeviceId,
                    CheckinEmailRequested = rc.CheckinEmailRequested,
                    AttendeeListInfo = attendeeListInfo,
                    RegistrantCheckInId = attendeeListInfo.AttendeeListInfoId + "_" + rc.RegistrantId +
                                          "_" + rc.CheckinDate + "_" + rc.CheckoutDate,
                };
                
                // The waivers are materialised with ToList so that the id assigned below stays on
                // the same objects the check-in keeps.
                var signedWaivers = MapSignedWaivers(rc.SignedWaivers)?.ToList();
                
                // MapSignedWaivers returns null when there are no waivers, and the
                // null-conditional call then skips the assignment.
                signedWaivers?.ForEach(x => { x.RegistrantCheckInId = registarntCheckIn.RegistrantCheckInId; });
                
                registarntCheckIn.SignedWaivers = signedWaivers;

                return registarntCheckIn;
            });
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it returns a deferred Select that leaves
        /// RegistrantCheckInId unset, so callers link each waiver themselves, as the two check-in
        /// paths in this class do.
        /// </summary>
        public IEnumerable<SignedWaivers> MapSignedWaivers(IEnumerable<SignedWaiversDto> signedWaiversDtos)
        {
            if (signedWaiversDtos == null || !signedWaiversDtos.Any()) return null;

            return signedWaiversDtos.Select(rpm =>
            {
                return new SignedWaivers
                {
                    ErrorMessage = rpm.ErrorMessage,
                    Id = rpm.Id,
                    RegistrantId = rpm.RegistrantId,
                    WaiverId = rpm.WaiverId,
                    WaiverVersionId = rpm.WaiverVersionId,
                    WaiverSigned = rpm.WaiverSigned,
                    DateSigned = rpm.DateSigned,
                    SignedDuring = rpm.SignedDuring
                };
            });
        }

        /// <summary>
        /// Inverse of MapSignedWaivers, but eager: it builds a concrete list. Null or empty input
        /// gives null, not an empty list.
        /// </summary>
        public IEnumerable<SignedWaiversDto> RevertMapSignedWaivers(IEnumerable<SignedWaivers> signedWaivers)
        {
            List<SignedWaiversDto> signedWaiversDtos = null;
            if (signedWaivers != null && signedWaivers.Any())
            {
                signedWaiversDtos = new List<SignedWaiversDto>();
                foreach (var swd in signedWaivers)
                {
                    signedWaiversDtos.Add(new SignedWaiversDto
                    {
                        WaiverVersionId = swd.WaiverVersionId,
                        WaiverId = swd.WaiverId,
                        RegistrantId = swd.RegistrantId,
                        ErrorMessage = swd.ErrorMessage,
                        DateSigned = swd.DateSigned,
                        WaiverSigned = swd.WaiverSigned,
                        Id = swd.Id,
                        SignedDuring = swd.SignedDuring
                    });
                }
            }

            return signedWaiversDtos;
        }

        public IEnumerable<RelatedProductMapString> MapRelatedProductMapString(RelatedProductMap relatedProductMap,
            IEnumerable<RelatedProductMapStringDto> relatedProductMapStringDtoList)
        {
            // Returns null for null or empty input. Unlike MapRelatedProductMapStrings, it sets
            // neither RelatedProductMapStringId nor RelatedProductMapId, only the navigation to
            // the given map.
            if (relatedProductMapStringDtoList == null || !relatedProductMapStringDtoList.Any()) return null;

            return relatedProductMapStringDtoList.Select(rpm =>
            {
                return new RelatedProductMapString
                {
                    RegistrationId = rpm.RegistrationId,
                    OrderLineId = rpm.OrderLineId,
                    ProductId = rpm.ProductId,
                    VariantId = rpm.VariantId,
                    Name = rpm.Name,
                    Quantity = rpm.Quantity,
                    FulfilledQuantity = rpm.FulfilledQuantity,
                    Required = rpm.Required,
                    Value = rpm.Value,
                    Locale = rpm.Locale,
                    AttendeeItem = rpm.AttendeeItem,
                    RelatedProductMap = relatedProductMap
                };
            });
        }

        public async Task<AttendeeList> GetAsync(long id)
        {
            // Yields null when no list has this id. No navigation collections are included
            // explicitly.
            return await _store.AttendeeListsProp.Where(w => w.AttendeeListId == id)
                .FirstOrDefaultAsync();
        }

        public async Task<AttendeeList> GetAsync(long id, IApplicationContext context)
        {
            return await context.AttendeeListsProp.Where(w => w.AttendeeListId == id)
                .FirstOrDefaultAsync();
        }

        public async Task<AttendeeListInfo> GetAttendeeListInfoAsync(long productId, long registrationId)
        {
            // productId is compared with AttendeeListId, because Map stores the product id as the
            // list id. This read loads the question map and the related product maps with their
            // strings, but not the registrant check-ins.
            return await _store.AttendeeListInfosProp
                .Include(t => t.QuestionAnswerMap)
                .Include(t => t.RelatedProductMaps)
                .ThenInclude(t => t.RelatedProductMapStrings)
                .FirstOrDefaultAsync(t => t.AttendeeListId == productId && t.RegistrationId == registrationId);
        }

        public async Task<AttendeeListInfo> GetAttendeeListInfoAsync(long productId, string uuid, IApplicationContext context)
        {
            // Looks up the info by Uuid within one list and loads the same related data as above.
            return await context.AttendeeListInfosProp
                .Include(t => t.QuestionAnswerMap)
                .Include(t => t.RelatedProductMaps)
                .ThenInclude(t => t.RelatedProductMapStrings)
                .FirstOrDefaultAsync(t => t.AttendeeListId == productId && t.Uuid == uuid);
        }

        public async Task<AttendeeListInfo> GetAttendeeListInfoByRegistrantIdAndUuidAsync(long registrantId, string uuid, IApplicationContext context)
        {
            // Looks up the info by registrant id and Uuid across all lists.
            return await context.AttendeeListInfosProp
                .Include(t => t.QuestionAnswerMap)
                .Include(t => t.RelatedProductMaps)
                .ThenInclude(t => t.RelatedProductMapStrings)
                .FirstOrDefaultAsync(t => t.RegistrantId == registrantId && t.Uuid == uuid);
        }

        public async Task<AttendeeListInfo> GetAttendeeListInfoAsync(long productId, long registrationId, IApplicationContext context)
        {
            // The only single-info read that also includes registrant check-ins and their signed
            // waivers. The update overload that takes a registration id relies on these to find
            // the check-in it changes.
            return await context.AttendeeListInfosProp
                .Include(t => t.QuestionAnswerMap)
                .Include(t => t.RelatedProductMaps)
                .ThenInclude(t => t.RelatedProductMapStrings)
                .Include(t => t.RegistrantCheckIns)
                .ThenInclude(t=>t.SignedWaivers)
                .FirstOrDefaultAsync(t => t.AttendeeListId == productId && t.RegistrationId == registrationId);
        }

        public async Task<List<AttendeeListInfo>> GetAttendeeListInfosAsync(string checkinStatusType, bool isCheckinSynchronized, IApplicationContext context)
        {
            // Loads the full graph of every info whose sync flag and status both match, with no
            // filter on the list. For example, passing "CHECKEDIN" and false returns the check-ins
            // recorded locally by UpdateAttendeeListInfoCheckInStatus.
            return await context.AttendeeListInfosProp
                .Include(t => t.QuestionAnswerMap)
                .Include(t => t.RelatedProductMaps)
                .ThenInclude(t => t.RelatedProductMapStrings)
                .Include(t => t.RegistrantCheckIns)
                .ThenInclude(t=>t.SignedWaivers)
                .Where(x => (x.IsCheckinSynchronized == isCheckinSynchronized) && (x.CheckinStatusType == checkinStatusType))
                .ToListAsync();
        }

        public async Task<AttendeeList> FindItemsAsync(long? id)
        {
            // Delegates the lookup, including its handling of a null id, to the store.
            return await _store.FindAttendeeListAsync(id);
        }

        public async Task<AttendeeList> FindItemsAsync(long? id, IApplicationContext context)
        {
            return await context.FindAttendeeListAsync(id);
        }

        public async Task<IEnumerable<RelatedProductMap>> GetRelatedProductMap(string attendeeListInfoId) =>
            await _store.RelatedProductMapsProps.Where(x => x.AttendeeListInfoId == attendeeListInfoId).ToListAsync();

        /*
         * Section 2 - Save Methods
         */
        public async Task<int> CreateAsync(AttendeeList al)
        {
            // A null list returns -1 without touching the store. Otherwise the result is the count
            // returned by SaveChangesAsync.
            if (al is null) return -1;

            _store.AddSpecialEntity(al);

            return await _store.SaveChangesAsync();
        }

        public async Task<int> UpdateAsync(AttendeeList al)
        {
            // The existence check queries _store by id; a missing list returns -1 and nothing is
            // staged.
            if (await GetAsync(al.AttendeeListId) is null) return -1;

            _store.UpdateEntitySpecial(al);

            return await _store.SaveChangesAsync();
        }

        public async Task<int> UpdateAsync(IList<AttendeeListInfo> alis)
        {
            // Every info is staged through UpdateEntitySpecialDetached and then saved once, so the
            // whole batch is committed by a single SaveChangesAsync.
            foreach (var ali in alis) _store.UpdateEntitySpecialDetached(ali);

            return await _store.SaveChangesAsync();
        }

        public async Task<int> SaveAsyncSpecial(AttendeeList alis, IApplicationContext context)
        {
            // Commits whatever the caller has already staged on the given context.
            return await context.SaveChangesAsync();
        }

        /// <summary>
        /// Stages a whole attendee list for saving: the list with its infos, plus every related
        /// product map and map string, flattened from per-info nesting. The result is the save
        /// count, or -12 when no save runs.
        /// </summary>
        public async Task<int> SaveAsync(AttendeeList al, ICollection<AttendeeListInfo> attendeeListInfos,
            IEnumerable<IEnumerable<RelatedProductMap>> relatedProductMaps,
            IEnumerable<IEnumerable<IEnumerable<RelatedProductMapString>>> relatedProductMapStrings,
            IEnumerable<IEnumerable<RegistrantCheckIn>> registrantCheckIns,
            IEnumerable<IEnumerable<IEnumerable<SignedWaivers>>> signedWaivers)
        {
            var alDb = await GetAsync(al.AttendeeListId);
            
            // The strings are nested three levels deep (per info, per map, per string), so two
            // SelectMany calls are needed; [[[a,b],[c]],[[d]]] becomes a,b,c,d.
            var relatedProductMapStringsEnumerable = (relatedProductMapStrings.SelectMany(x => x)).SelectMany(x => x);
            var relatedProductMapsEnumerable = relatedProductMaps.SelectMany(x => x);

            // The infos are assigned before the list is handed to AddSpecialEntity, so the staged
            // list carries them.
            al.AttendeeListInfos = attendeeListInfos;

            _store.AddSpecialEntity(al);
            _store.AddSpecialEntities(relatedProductMapsEnumerable);
            _store.AddSpecialEntities(relatedProductMapStringsEnumerable);

            int result = -12;

            // The existence check was read before anything was staged. When a stored list already
            // has this id, the list is also passed to UpdateEntity.
            if (alDb != null)
                _store.UpdateEntity(al);

            // SaveChangesAsync runs only while tempStop is zero; otherwise -12 is returned.
            if (tempStop == 0) result = await _store.SaveChangesAsync();
            return result;
        }

        /// <summary>
        /// For each dictionary key, this loads the stored info by AttendeeListInfoId and marks it
        /// synchronized and in-day. It copies only the non-null check-in and check-out dates from
        /// the request; a null request changes only the flags. Every key must exist in the context,
        /// and all rows are saved together once at the end.
        /// </summary>
        public async Task<int> UpdateCheckInStatusAndSynchronizedAsync(
            IDictionary<AttendeeListInfo, CheckInRequest> checkIns, IApplicationContext context)
        {
            foreach (var checkIn in checkIns)
            {
                var attendeeListInfoDb = context.AttendeeListInfosProp.FirstOrDefault(x =>
                    x.AttendeeListInfoId == checkIn.Key.AttendeeListInfoId);
                
                attendeeListInfoDb.IsCheckinSynchronized = true;
                attendeeListInfoDb.InThisDay = true;
                if (checkIn.Value != null && checkIn.Value.CheckinDate != null)
                    attendeeListInfoDb.CheckInDate = checkIn.Value.CheckinDate;
                if (checkIn.Value != null && checkIn.Value.CheckoutDate != null)
                    attendeeListInfoDb.CheckOutDate = checkIn.Value.CheckoutDate;
                context.UpdateEntitySpecial(attendeeListInfoDb);
            }

            return await context.SaveChangesAsync();
        }

        public async Task<AttendeeListInfo> UpdateCheckInStatusAndSynchronizedAsync(long id, long registrationId,
            string status, bool isInDay, bool isCheckinSynchronized, IEnumerable<CheckInRequest> checkIns,
            IApplicationContext context)
        {
            // Goes through the overload that includes registrant check-ins and waivers; the lookup
            // below needs them.
            var attendeeListInfoDb = await GetAttendeeListInfoAsync(id, registrationId, context);
            // A missing info returns null before anything is changed.
            if (attendeeListInfoDb == null) return null;
            
            // The status and both flags are set on the tracked entity before the null checks
            // below. If the method returns null after this point, the changes stay pending in the
            // context. This method never saves, so the caller must call SaveChangesAsync.
            attendeeListInfoDb.CheckinStatusType = status;
            attendeeListInfoDb.InThisDay = isInDay;
            attendeeListInfoDb.IsCheckinSynchronized = isCheckinSynchronized;

            // The request is matched to the info by registrant id. When several requests share
            // that id, the first one wins.
            var checkInRequest =
                checkIns.FirstOrDefault(x => x.RegistrantId == attendeeListInfoDb.RegistrantId);

            var registrantCheckIn =
                attendeeListInfoDb.RegistrantCheckIns.FirstOrDefault(x => x.RegistrantId == attendeeListInfoDb.RegistrantId && x.AttendeeListInfoId == attendeeListInfoDb.AttendeeListInfoId);

            // Returns null when either the request or the registrant's check-in row under this
            // info is missing.
            if (registrantCheckIn == null || checkInRequest == null) return null;
            
            // Info fields are overwritten only when the request carries a value, so null dates and
            // a null bib number leave the stored values unchanged.
            if (checkInRequest.CheckinDate != null)
                attendeeListInfoDb.CheckInDate = checkInRequest.CheckinDate;

            if (checkInRequest.CheckoutDate != null) attendeeListInfoDb.CheckOutDate = checkInRequest.CheckoutDate;

            if (checkInRequest.BibNumber != null) attendeeListInfoDb.BibNumber = checkInRequest.BibNumber;

            // "CHECKEDIN" updates the check-in date. Any other status updates the check-out date,
            // which is copied even when it is null, unlike the guarded info fields above.
            if (status == "CHECKEDIN")
                registrantCheckIn.CheckinDate = checkInRequest.CheckinDate;
            else
                registrantCheckIn.CheckoutDate = checkInRequest.CheckoutDate;

            // Waivers from the request have their Id cleared and are linked to this check-in's
            // RegistrantCheckInId and Uuid.
            var signedWaivers = MapSignedWaivers(checkInRequest.SignedWaivers)?.ToList();
             
            signedWaivers?.ForEach(x =>
            {
                x.Id = null; 
                x.RegistrantCheckInId = registrantCheckIn.RegistrantCheckInId;
                x.Uuid = registrantCheckIn.Uuid;
            });

            // The whole waiver collection is replaced, so when the request carries no waivers the
            // property becomes null.
            registrantCheckIn.SignedWaivers = signedWaivers;
            registrantCheckIn.CheckinStatus = status;
            registrantCheckIn.SignatureImageBase64 = checkInRequest.SignatureImageBase64;

            // Logs the new status, the check-in date formatted as day/month/year, and the number
            // of waivers.
            Console.WriteLine($"AttendeesRepository UpdateCheckInStatusAndSynchronizedAsync: checkinStatus = {registrantCheckIn.CheckinStatus}, checkinDate = {ConverterUnixTime.FromLongToDateTimeOffset(registrantCheckIn.CheckinDate):dd/MM/yyyy}, signedWaiversCount = {signedWaivers?.Count ?? 0}");
            
            return attendeeListInfoDb;
        }

        /*
         * Section 3 - Delete Methods
         */
        public async Task<int> DeleteAsync(AttendeeList al)
        {
            // A null argument returns -1; otherwise the list is deleted and saved at once.
            if (al != null)
            {
                _store.DeleteEntity(al);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> DeleteAsync(long id)
        {
            // The type pattern fails when the lookup yields null, so a missing id returns -1.
            if (await GetAsync(id) is AttendeeList item) return await DeleteAsync(item);

            return -1;
        }

        /// <summary>
        /// Deletes every attendee list. Each list's infos and their children are removed and saved
        /// first, and the list itself is staged only when that step returns more than -1.
        /// </summary>
        public async Task<int> DeleteAllAttendeeListsAsync()
        {
            var attendeeLists = await GetAllItemsAsync();
            foreach (var al in attendeeLists)
            {
                if (await DeleteAllAttendeeListInfosAsync(al) > -1)
                {
                    _store.DeleteEntity(al);
                }
            }

            // With no lists, this returns 1 without saving.
            return attendeeLists.Any() ? await _store.SaveChangesAsync() : 1;
        }

        // Transactions
        public void StartTransaction()
        {
            // Start must come before CommitTransaction or RollBackTransaction, which both act on
            // the store's current transaction.
            _store.StartTransaction();
        }

        public void RollBackTransaction()
        {
            // Discards the store's current transaction.
            _store.RollBackTransaction();
        }

        public void CommitTransaction()
        {
            // Commits the store's current transaction.
            _store.CommitTransaction();
        }

        // Token's cancel

        private static CancellationTokenSource tokenSource { get; set; }

        /// <summary>
        /// tokenSource is static, so all repository instances share it. Each call replaces it, and
        /// StopToken cancels only the token from the most recent call; tokens handed out earlier
        /// are not cancelled by it.
        /// </summary>
        public CancellationToken CreateCancellationToken()
        {
            tokenSource = new CancellationTokenSource();
            return tokenSource.Token;
        }

        public void StopToken()
        {
            // Cancels the token from the latest CreateCancellationToken call in the process.
            tokenSource.Cancel();
        }

        public async Task<int> UpdateFullFillQuantityRelatedMapString(RelatedProductMapString relatedProductMapString)
        {   
            Stopwatch timer = new Stopwatch();
            timer.Start();
            // Commits whatever changes are pending on _store and returns the count.
            var result = await _store.SaveChangesAsync();
            timer.Stop();
            return result;
        }
         
        public async Task<int> UpdateFullFillQuantityRelatedMapString(RelatedProductMapString relatedProductMapString, IApplicationContext context)
        {   
            // Loads the stored row by its string id from the given context; the row must exist.
            var relatedProductMapStringdb = context.RelatedProductMapStringProps.FirstOrDefault(x =>
                x.RelatedProductMapStringId == relatedProductMapString.RelatedProductMapStringId);
            
            // Only FulfilledQuantity is copied; every other field of the argument is ignored.
            relatedProductMapStringdb.FulfilledQuantity = relatedProductMapString.FulfilledQuantity;
            
            context.UpdateEntity(relatedProductMapStringdb);
            return await context.SaveChangesAsync();
        }
        
        public async Task<int> UpdateLastUpdateDate(AttendeeList attendeeList, IApplicationContext context)
        {
            // Hands the list to UpdateEntitySpecial and saves at once.
            context.UpdateEntitySpecial(attendeeList);
            return await context.SaveChangesAsync();
        }

        public async Task<int> GetRegistrantCheckIns(IApplicationContext context)
        {
           // Loads every registrant check-in into the context, then saves pending changes; the
           // result is the save count, not the number of check-ins.
           context.RegistrantCheckInsProp.ToList();
           return await context.SaveChangesAsync();
        }

        public async Task<int> UpdateFullFillQuantityRelatedMapString(IEnumerable<RelatedProductMapString> relatedProductMapString)
        {
            // Runs one query per item against _store and copies only FulfilledQuantity; each id
            // must already exist. All the edits are then committed by a single save.
            foreach (var item in relatedProductMapString)
            {
                var itemdb = _store.RelatedProductMapStringProps.FirstOrDefault(x =>
                    x.RelatedProductMapStringId == item.RelatedProductMapStringId);
                itemdb.FulfilledQuantity = item.FulfilledQuantity;
            }

            return await _store.SaveChangesAsync();
        }

        public void UpdateRelatedMapString(IEnumerable<RelatedProductMapString> relatedProductMapStrings)
        {
            // Only stages the updates; nothing is saved until SaveChangesAsync is called on
            // _store.
            _store.UpdateSpecialEntities(relatedProductMapStrings);
        }

        public async Task<int> DeleteAllAttendeeListInfosAsync(AttendeeList al)
        {
            // ToList takes a snapshot, so staging deletions does not alter the collection while it
            // is being iterated. The AttendeeListInfos collection must be loaded and non-null.
            var attendeeListInfos = al.AttendeeListInfos.ToList();
            foreach (var attendeeListInfo in attendeeListInfos)
            {
                var resultDeleteRelatedProductMap = await DeleteAllRelatedProductMapAsync(attendeeListInfo);
                var resultDeleteRegistrantCheckIns = await DeleteAllRegistrantCheckInsAsync(attendeeListInfo);
                // An info is staged for deletion only when both child deletions returned more than
                // -1.
                if (resultDeleteRelatedProductMap > -1 && resultDeleteRegistrantCheckIns > -1)
                    _store.DeleteEntity(attendeeListInfo);
            }

            // With no infos, this returns 1 without saving.
            return attendeeListInfos.Any() ? await _store.SaveChangesAsync() : 1;
        }

        private async Task<int> DeleteAllRelatedProductMapAsync(AttendeeListInfo ali)
        {
            // A null collection counts as already empty and returns 1, which the caller reads as
            // success.
            if (ali.RelatedProductMaps == null) return 1;

            var relatedProductMaps = ali.RelatedProductMaps.ToList();
            foreach (var relatedProductMap in relatedProductMaps)
            {
                // A map is deleted only after its strings have been removed and saved.
                if (await DeleteAllRelatedProductMapStringAsync(relatedProductMap) > -1)
                    _store.DeleteEntity(relatedProductMap);
            }

            return relatedProductMaps.Any() ? await _store.SaveChangesAsync() : 1;
        }

        private async Task<int> DeleteAllRelatedProductMapStringAsync(RelatedProductMap rpm)
        {
            // Unlike the sibling helpers, this one reads RelatedProductMapStrings without a null
            // check, so the collection must be loaded.
            var relatedProductMapStrings = rpm.RelatedProductMapStrings.ToList();
            foreach (var relatedProductMapString in relatedProductMapStrings)
            {
                _store.DeleteEntity(relatedProductMapString);
            }

            return relatedProductMapStrings.Any() ? await _store.SaveChangesAsync() : 1;
        }

        private async Task<int> DeleteAllRegistrantCheckInsAsync(AttendeeListInfo ali)
        {
            // A null collection counts as success, as it does for the related product maps.
            if (ali.RegistrantCheckIns == null) return 1;

            var registrantCheckIns = ali.RegistrantCheckIns.ToList();
            foreach (var registrantCheckIn in registrantCheckIns)
            {
                // Waivers are removed and saved before their check-in is staged for deletion.
                if (await DeleteAllSignedWaiversAsync(registrantCheckIn) > -1)
                    _store.DeleteEntity(registrantCheckIn);
            }

            return registrantCheckIns.Any() ? await _store.SaveChangesAsync() : 1;
        }

        private async Task<int> DeleteAllSignedWaiversAsync(RegistrantCheckIn rci)
        {
            // A null waiver collection returns 1, so its check-in can still be deleted.
            if (rci.SignedWaivers == null) return 1;

            var signedWaivers = rci.SignedWaivers.ToList();
            foreach (var signedWaiver in signedWaivers)
            {
                _store.DeleteEntity(signedWaiver);
            }

            return signedWaivers.Any() ? await _store.SaveChangesAsync() : 1;
        }
        
        // Others

        public async Task<bool> Any<TEntity>() where TEntity : class => await _store.Any<TEntity>();

        public async Task<bool> AnyAttendeeListInfoByAttendeeListId(long id)
        {
            // True only when the list exists and holds at least one info.
            return await _store.AttendeeListsProp.AnyAsync(x => (x.AttendeeListId == id)
                                                                && (x.AttendeeListInfos != null && x.AttendeeListInfos.Any())
            );
        }
        
        public async Task<bool> AnyAttendeeListById(long id, IApplicationContext context)
        {
            // Checks only that the list exists, whether or not it has any infos.
            return await context.AttendeeListsProp.AnyAsync(x => (x.AttendeeListId == id));
        }
        
        public async Task<IEnumerable<AttendeeListInfo>> SearchAttendeeListInfo(string searchString, int countRecords = 50)
        {
            // Treats the whole string as one term and matches it, ignoring case, against email,
            // first name, last name, registration number and team name. It searches every attendee
            // list, sorts by RegistrationId and takes 50 by default. Unlike the search-aware
            // Count, it does not match bib numbers, so that count can be larger than what this
            // returns.
            return await _store.AttendeeListInfosProp.Where(ali=>ali.Email.ToLower().Contains(searchString.ToLower()) || 
                                                                          ali.FirstName.ToLower().Contains(searchString.ToLower()) ||
                                                                          ali.LastName.ToLower().Contains(searchString.ToLower()) ||
                                                                          (ali.RegistrationNumber != null && ali.RegistrationNumber.ToLower().Contains(searchString.ToLower())) ||
                                                                          (ali.TeamName != null && ali.TeamName.ToLower().Contains(searchString.ToLower())))
                .OrderBy(ali=>ali.RegistrationId)
                .Take(countRecords)
                .ToListAsync();
        }
        
        public async Task<IEnumerable<AttendeeListInfo>> SearchAttendeeListInfo(string searchString, IApplicationContext context ,int countRecords = 50)
        {
            // Same search as the overload above, run against the given context.
            return await context.AttendeeListInfosProp.Where(ali=>ali.Email.ToLower().Contains(searchString.ToLower()) || 
                                                                          ali.FirstName.ToLower().Contains(searchString.ToLower()) ||
                                                                          ali.LastName.ToLower().Contains(searchString.ToLower()) ||
                                                                          (ali.RegistrationNumber != null && ali.RegistrationNumber.ToLower().Contains(searchString.ToLower())) ||
                                                                          (ali.TeamName != null && ali.TeamName.ToLower().Contains(searchString.ToLower())))
                .OrderBy(ali=>ali.RegistrationId)
                .Take(countRecords)
                .ToListAsync();
        }

        /// <summary>
        /// Records a local check-in change and clears IsCheckinSynchronized, which lets the
        /// status-and-flag query find the row for later upload. The id must exist.
        /// </summary>
        public async Task<int> UpdateAttendeeListInfoCheckInStatus(string attendeeListInfoId, string checkInStatus, long time, IApplicationContext context)
        {
            var attendeeListInfo = await context.AttendeeListInfosProp.FirstOrDefaultAsync(ali => ali.AttendeeListInfoId == attendeeListInfoId);
            attendeeListInfo.CheckinStatusType = checkInStatus;
            attendeeListInfo.IsCheckinSynchronized = false;

            // "CHECKEDIN" stamps the check-in time. Any other status stamps the check-out time and
            // clears the bib number to "", which frees that bib for the bib checks below.
            if (checkInStatus == "CHECKEDIN")
            {
                attendeeListInfo.CheckInDate = time;
            }
            else
            {
                attendeeListInfo.CheckOutDate = time;
                attendeeListInfo.BibNumber = "";
            }

            return await context.SaveChangesAsync();
        }

        public async Task<bool> AnyAttendeeListInfoWithBibNumbByAttendeeListId(long id, string bibNumb)
        {
            // Reports whether another info in the list already uses this bib number. Null or empty
            // bib numbers never count as taken, so passing "" always gives false.
            return await _store.AttendeeListsProp.AnyAsync(x => (x.AttendeeListId == id)
                                                                && (x.AttendeeListInfos != null && x.AttendeeListInfos.Any(ali => !string.IsNullOrEmpty(ali.BibNumber) && ali.BibNumber == bibNumb))
            );
        }

        /// <summary>
        /// The attendee with exceptRegistrationId may keep their own bib number.
        /// </summary>
        public async Task<bool> AnyAttendeeListInfoWithBibNumbByAttendeeListId(long id, string bibNumb, long? exceptRegistrationId, IApplicationContext context)
        {
            // Same check, but the info whose RegistrationId equals exceptRegistrationId is
            // skipped. For example, if registration 7 holds bib "12", asking with exception 7
            // gives false, while asking with exception 8 gives true.
            return await context.AttendeeListsProp.AnyAsync(x => (x.AttendeeListId == id)
                                                                && (x.AttendeeListInfos != null && x.AttendeeListInfos.Any(ali => !string.IsNullOrEmpty(ali.BibNumber) && ali.BibNumber == bibNumb && ali.RegistrationId != exceptRegistrationId))
            );
        }

        public long GetPotencialCheckins(long attendeeListId, IApplicationContext context)
        {
            // Returns 0 when the list is missing.
            return context.AttendeeListWithoutReferenceProps.FirstOrDefault(v => v.AttendeeListId == attendeeListId)?.TotalPotentialCheckins ?? 0;
        }

        /// <summary>
        /// DateTimeOffset.MinValue means no date filter. This counts registrant check-in rows with
        /// status "CHECKEDIN", so one info with several such rows counts several times, unlike the
        /// ticket-type counts, which use each info's own status.
        /// </summary>
        public int GetCheckinsCount(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            if (dateTime == DateTimeOffset.MinValue)
            {
                return GetCheckInsCountFromEntire(attendeeListId, context);
            }

            return GetCheckInsCountFromDate(attendeeListId, dateTime, context);
        }

        private int GetCheckInsCountFromEntire(long attendeeListId, IApplicationContext context)
        {
            // Counts every checked-in check-in row across the list's infos, with no date filter.
            return context.AttendeeListInfosWithoutReferenceProps
                .Where(al => al.AttendeeListId == attendeeListId)
                .SelectMany(a => a.RegistrantCheckIns)
                .Where(ali => ali.CheckinStatus == "CHECKEDIN")
                .Count();
        }

        private int GetCheckInsCountFromDate(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            // The status filter runs in the query, but the rows are then loaded and filtered by
            // date in memory. The year, month and day of each converted check-in date are compared
            // with those of dateTime as they stand, without converting to a common offset.
            return context.AttendeeListInfosWithoutReferenceProps
                .Where(al => al.AttendeeListId == attendeeListId)
                .AsNoTracking()
                .SelectMany(a => a.RegistrantCheckIns)
                .Where(rc => rc.CheckinStatus == "CHECKEDIN")
                .ToList()
                .Where(ali =>
                {
                    return ConverterUnixTime.FromLongToDateTimeOffset(ali.CheckinDate).Year == dateTime.Year &&
                           ConverterUnixTime.FromLongToDateTimeOffset(ali.CheckinDate).Month == dateTime.Month &&
                           ConverterUnixTime.FromLongToDateTimeOffset(ali.CheckinDate).Day == dateTime.Day;
                })
                .ToList().Count;
        }

        /// <summary>
        /// Returns a dictionary from product variant name to [total infos, checked-in infos]. For
        /// example, three "VIP" infos with two checked in give "VIP": [3, 2]. MinValue means no
        /// date filter.
        /// </summary>
        public async Task<Dictionary<string, int[]>> GetTypesAndCountOfTicketAsync(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            if (dateTime == DateTimeOffset.MinValue)
            {
                return await GetTypeAndCountFromEntire(attendeeListId, context);
            }

            return await GetTypeAndCountFromDate(attendeeListId, dateTime, context);
        }

        private async Task<Dictionary<string, int[]>> GetTypeAndCountFromEntire(long attendeeListId, IApplicationContext context)
        {
            // Loads every info from every list into memory and resolves each name with one query,
            // and only then filters to the requested list.
            var list = context.AttendeeListInfosWithoutReferenceProps.ToList();
            // The resolved names are written onto the loaded entities themselves.
            // GetProductVariantName never returns null, so no grouping key is null and
            // ToDictionary accepts every key.
            list.ForEach(x => { x.ProductVariantName = GetProductVariantName(x, context); });

            return list
                .Where(ali => ali.AttendeeListId == attendeeListId)
                .GroupBy(x => x.ProductVariantName)
                .Select(g => new
                {
                    g.Key,
                    Count = new[]
                    {
                        g.Count(),
                        g.Count(x => x.CheckinStatusType == "CHECKEDIN")
                    }
                }).ToDictionary(ali => ali.Key, ali => ali.Count);
        }
        
        private async Task<Dictionary<string, int[]>> GetTypeAndCountFromDate(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            var list = context.AttendeeListInfosWithoutReferenceProps.ToList();
            list.ForEach(x => { x.ProductVariantName = GetProductVariantName(x, context); });

            // The date limits only the checked-in figure; the total still counts every info in the
            // group. For example, three "VIP" infos, two checked in and one of those on the given
            // day, give [3, 1].
            return list.Where(ali => ali.AttendeeListId == attendeeListId)
                .Select(x => new
                {
                    x.ProductVariantName,
                    x.CheckinStatusType,
                    x.CheckInDate,
                })
                .GroupBy(x => x.ProductVariantName).Select(g => new
                {
                    g.Key,
                    Count = new[]
                    {
                        g.Count(),
                        g.Count(xi =>
                            xi.CheckinStatusType == "CHECKEDIN" && xi.CheckInDate.CompareWithDate(dateTime))
                    }
                }).ToDictionary(ali => ali.Key, ali => ali.Count);
        }

        /// <summary>
        /// Returns the checked-in infos of one list, either for all dates or for one calendar day
        /// when dateTime is not MinValue.
        /// </summary>
        public IQueryable<AttendeeListInfo> GetGroupForBars(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            if (dateTime == DateTimeOffset.MinValue)
            {
                return GetGroupFromEntire(attendeeListId, context);
            }

            return GetGroupFromDate(attendeeListId, dateTime, context);
        }

        private IQueryable<AttendeeListInfo> GetGroupFromEntire(long attendeeListId, IApplicationContext context)
        {
            // Stays a deferred, untracked database query with no ordering.
            return context.AttendeeListInfosWithoutReferenceProps
                .AsNoTracking()
                .Where(x => x.CheckinStatusType == "CHECKEDIN" && x.AttendeeListId == attendeeListId);
        }

        private IQueryable<AttendeeListInfo> GetGroupFromDate(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            // Loads the checked-in rows, keeps those whose converted check-in date has the same
            // year, month and day as dateTime, and sorts them by CheckInDate. AsQueryable then
            // wraps this in-memory result, so later operators run in memory and not in the
            // database.
            return GetGroupFromEntire(attendeeListId, context).ToList()
                .Where(x =>
                {
                    return ConverterUnixTime.FromLongToDateTimeOffset(x.CheckInDate).Year == dateTime.Year &&
                           ConverterUnixTime.FromLongToDateTimeOffset(x.CheckInDate).Month == dateTime.Month &&
                           ConverterUnixTime.FromLongToDateTimeOffset(x.CheckInDate).Day == dateTime.Day;
                })
                .OrderBy(x => x.CheckInDate)
                .AsQueryable();
        }

        /// <summary>
        /// Reports whether any info in the list is checked in, optionally limited to one calendar
        /// day; MinValue means no date filter.
        /// </summary>
        public async Task<bool> AnyCheckedInAttendeeFromDate(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            if (dateTime == DateTimeOffset.MinValue)
            {
                return await AnyFromEntire(attendeeListId, context);
            }

            return await AnyFromDate(attendeeListId, dateTime, context);
        }

        /// <summary>
        /// Upserts variants keyed by productId and variant id. New variants are added exactly as
        /// given, keeping their own ProductId. Existing rows get only the name and check-in window;
        /// their open and close dates are left unchanged. The method returns true when the save
        /// count is above -1.
        /// </summary>
        public async Task<bool> SaveProductVariants(long productId, IEnumerable<ProductVariant> productVariants, IApplicationContext context)
        {
            foreach (var productVariant in productVariants)
            {
                var pvDb = await context.ProductVariantProps.FirstOrDefaultAsync(pv =>
                    (pv.ProductId == productId) && (pv.ProductVariantId == productVariant.ProductVariantId));
                
                if (pvDb is null)
                {
                    context.AddSpecialEntity(productVariant);
                    continue;
                }
                
                pvDb.Name = productVariant.Name;
                pvDb.CheckInStartDate = productVariant.CheckInStartDate;
                pvDb.CheckInEndDate = productVariant.CheckInEndDate;
                context.UpdateEntitySpecial(pvDb);
            }

            return await context.SaveChangesAsync() > -1 ? true : false;
        }

        private async Task<bool> AnyFromEntire(long attendeeListId, IApplicationContext context)
        {
            // The existence check runs as a single untracked query.
            return await context.AttendeeListInfosWithoutReferenceProps.AsNoTracking()
                .AnyAsync(x => x.CheckinStatusType == "CHECKEDIN" && x.AttendeeListId == attendeeListId);
        }

        private async Task<bool> AnyFromDate(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            // Loads the list's checked-in rows and checks in memory for one whose converted
            // check-in date falls on the same year, month and day as dateTime.
            return context.AttendeeListInfosWithoutReferenceProps.AsNoTracking()
                .Where(x => x.CheckinStatusType == "CHECKEDIN" && x.AttendeeListId == attendeeListId)
                .ToList()
                .Any(x =>
                {
                    return ConverterUnixTime.FromLongToDateTimeOffset(x.CheckInDate).Year == dateTime.Year &&
                           ConverterUnixTime.FromLongToDateTimeOffset(x.CheckInDate).Month == dateTime.Month &&
                           ConverterUnixTime.FromLongToDateTimeOffset(x.CheckInDate).Day == dateTime.Day;
                });
        }

        public int Count()
        {
            // Counts infos across every attendee list in _store.
            return _store.AttendeeListInfosWithoutReferenceProps.Count();
        }

        public int Count(long attendeeListId, IApplicationContext context)
        {
            // Counts only the given list's infos.
            return context.AttendeeListInfosWithoutReferenceProps.Count(x => x.AttendeeListId == attendeeListId);
        }

        public int Count(long attendeeListId, IApplicationContext context, string searchString)
        {
            // A blank search string falls back to the plain per-list count.
            if (string.IsNullOrWhiteSpace(searchString))
                return context.AttendeeListInfosWithoutReferenceProps.Count(x => x.AttendeeListId == attendeeListId);
            
            // The text is split on single spaces, and each word adds its own Where. A row must
            // therefore match every word, though each word may match in any of the fields. For
            // example, "ann smith" needs "ann" in some field and "smith" in some field.
            var criterions = searchString.Split(' ');
            var q = context.AttendeeListInfosWithoutReferenceProps.AsQueryable();
            
            foreach (var word in criterions)
            {
                // Each foreach iteration has its own word variable, so every Where keeps the word
                // from its own iteration. Bib numbers are searched here, unlike in
                // SearchAttendeeListInfo.
                q = q.Where(ali => ali.AttendeeListId == attendeeListId &&
                                   (ali.Email.ToLower().Contains(word.ToLower()) ||
                                    ali.FirstName.ToLower().Contains(word.ToLower()) ||
                                    ali.LastName.ToLower().Contains(word.ToLower()) ||
                                    (ali.RegistrationNumber != null &&
                                     ali.RegistrationNumber.ToLower().Contains(word.ToLower())) ||
                                    (ali.BibNumber != null && ali.BibNumber.ToLower().Contains(word.ToLower())) ||
                                    (ali.TeamName != null && ali.TeamName.ToLower().Contains(word.ToLower()))));
            }
            // The combined filters are counted in a single query.
            return  q.Count();
        }
    }
}
