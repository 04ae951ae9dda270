// Stand-in for the app's REST backend (user, org, admin, product, form, invoice services), written for local runs and tests.
// Only the routes the app requests, each with the server's rules. All paths are served from one base address.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace EventCheckIn.ApiServer
{
    /// <summary>One request as a handler sees it: the state (locked), the signed-in user (0 when none), the JSON body (null when empty or not JSON).</summary>
    public class Call
    {
        public ApiState S { get; set; }
        public long UserId { get; set; }
        public JsonNode Body { get; set; }
    }

    public static class ApiServerApp
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        private static readonly JsonSerializerOptions Out = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>Builds the server with fresh state from seed.json. Honours --urls (the host is always forced to 127.0.0.1).</summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var urls = builder.Configuration["urls"];
            if (string.IsNullOrWhiteSpace(urls))
            {
                urls = DefaultUrl;
            }
            urls = Regex.Replace(urls, @"://[^:/;]+", "://127.0.0.1");
            builder.WebHost.UseUrls(urls.Split(';', StringSplitOptions.RemoveEmptyEntries));

            builder.Services.AddSingleton(ApiState.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")));

            var app = builder.Build();
            MapUser(app);
            MapOrgAdmin(app);
            MapForm(app);
            MapInvoice(app);
            MapProduct(app);
            return app;
        }

        // --- Plumbing ---

        private static IResult Ok(object value, int status = 200)
        {
            // Serialised here, inside the state lock, so the reply is a snapshot.
            return Results.Content(JsonSerializer.Serialize(value, Out), "application/json", Encoding.UTF8, status);
        }

        private static IResult Err(int status, string message)
        {
            return Ok(new { errorMessage = message }, status);
        }

        private static IResult Done()
        {
            return Ok(new { errorMessage = (string)null });
        }

        /// <summary>Reads the body (never required), locks the state, and for protected calls resolves the user from the AUTH_KEY / AUTH_TOKEN cookies or answers 401.</summary>
        private static async Task Run(HttpContext http, bool authorized, Func<Call, IResult> handler)
        {
            JsonNode body = null;
            using (var reader = new StreamReader(http.Request.Body))
            {
                var text = await reader.ReadToEndAsync();
                if (!string.IsNullOrWhiteSpace(text))
                {
                    body = JsonNode.Parse(text);
                }
            }
            var state = http.RequestServices.GetRequiredService<ApiState>();
            IResult result;
            lock (state.Sync)
            {
                var call = new Call { S = state, Body = body };
                var session = SessionFromCookies(state, http.Request);
                if (session != null)
                {
                    call.UserId = session.UserId;
                }
                result = session == null && authorized ? Err(401, "Unauthorized") : handler(call);
            }
            // The handlers write the reply themselves, so every route is a plain RequestDelegate-style Task.
            await result.ExecuteAsync(http);
        }

        /// <summary>The same cookie name may come twice (server-set and client-added); any matching pair is accepted.</summary>
        private static Session SessionFromCookies(ApiState state, HttpRequest request)
        {
            var keys = new List<string>();
            var tokens = new List<string>();
            foreach (var header in request.Headers.Cookie)
            {
                foreach (var part in (header ?? "").Split(';'))
                {
                    var i = part.IndexOf('=');
                    if (i <= 0)
                    {
                        continue;
                    }
                    var name = part.Substring(0, i).Trim();
                    var value = Uri.UnescapeDataString(part.Substring(i + 1).Trim());
                    if (name == "AUTH_KEY")
                    {
                        keys.Add(value);
                    }
                    else if (name == "AUTH_TOKEN")
                    {
                        tokens.Add(value);
                    }
                }
            }
            foreach (var k in keys)
            {
                foreach (var t in tokens)
                {
                    var s = state.FindSession(k, t);
                    if (s != null)
                    {
                        return s;
                    }
                }
            }
            return null;
        }

        private static JsonNode Get(JsonNode node, string key)
        {
            return node is JsonObject o && o.TryGetPropertyValue(key, out var v) ? v : null;
        }

        private static long? L(JsonNode node, string key)
        {
            var v = key == null ? node : Get(node, key);
            return v is JsonValue jv && jv.TryGetValue<long>(out var l) ? l : null;
        }

        private static string Str(JsonNode node, string key)
        {
            return Get(node, key) is JsonValue jv && jv.TryGetValue<string>(out var s) ? s : null;
        }

        private static bool? B(JsonNode node, string key)
        {
            return Get(node, key) is JsonValue jv && jv.TryGetValue<bool>(out var b) ? b : null;
        }

        // --- User service: sign-in, session check, sign-out, password reset, the user's orgs ---

        private static void MapUser(WebApplication app)
        {
            const string u = "/userservice/rest/v1/users";

            app.MapPost(u + "/authenticate", (HttpContext http) => Run(http, false, c =>
            {
                var email = Str(c.Body, "email");
                var password = Str(c.Body, "cleartextPassword");
                if (email == null || password == null)
                {
                    return Err(400, "email and cleartextPassword are required");
                }
                var user = c.S.FindUserByEmail(email);
                if (user == null || user.Password != password)
                {
                    return Err(401, "Invalid email or password");
                }
                if (!user.Active)
                {
                    return Err(403, "Account is disabled");
                }
                var session = c.S.CreateSession(user.Id);
                var options = new CookieOptions { Path = "/" };
                http.Response.Cookies.Append("AUTH_KEY", session.AuthKey, options);
                http.Response.Cookies.Append("AUTH_TOKEN", session.AuthToken, options);
                return Ok(Wire.User(user));
            }));

            app.MapPost(u + "/validateauth", (HttpContext http) => Run(http, false, c =>
            {
                var session = c.S.FindSession(Str(c.Body, "authKey"), Str(c.Body, "authToken"));
                if (session == null)
                {
                    return Err(401, "Unauthorized");
                }
                // A bare integer: the client reads it with Int32.TryParse.
                return Results.Content(session.UserId.ToString(), "application/json");
            }));

            app.MapPost(u + "/logout/{id}", (HttpContext http, string id) => Run(http, false, c =>
            {
                var session = SessionFromCookies(c.S, http.Request);
                while (session != null)
                {
                    c.S.Sessions.Remove(session);
                    session = SessionFromCookies(c.S, http.Request);
                }
                return Done();
            }));

            app.MapPost(u + "/forgotpassword", (HttpContext http) => Run(http, false, c =>
            {
                var email = Str(c.Body, "email");
                if (string.IsNullOrWhiteSpace(email))
                {
                    return Err(400, "email is required");
                }
                var user = c.S.FindUserByEmail(email);
                if (user == null)
                {
                    return Err(404, "Unknown email");
                }
                c.S.PasswordResetRequests.Add(user.Email);
                return Done();
            }));

            app.MapGet(u + "/orgs/{userid:long}", (HttpContext http, long userid) => Run(http, true, c =>
            {
                if (userid != c.UserId)
                {
                    return Err(403, "Forbidden");
                }
                return Ok(c.S.Memberships.Where(m => m.UserId == userid).Select(m => Wire.Membership(c.S, m)).ToList());
            }));
        }

        // --- Org and admin services: the orgs by id, the events of an org ---

        private static void MapOrgAdmin(WebApplication app)
        {
            app.MapPost("/orgservice/rest/v1/orgs/list", (HttpContext http) => Run(http, true, c =>
            {
                if (c.Body is not JsonArray ids)
                {
                    return Err(400, "A JSON array of org ids is expected");
                }
                var wanted = ids.Select(n => L(n, null)).Where(n => n != null).Distinct().ToList();
                var orgs = wanted.Select(id => c.S.Orgs.FirstOrDefault(o => o.Id == id))
                    .Where(o => o != null && c.S.MembershipOf(c.UserId, o.Id) != null)
                    .Select(Wire.Org).ToList();
                return Ok(orgs);
            }));

            app.MapGet("/adminservice/rest/v1/events/org/products/{id:long}", (HttpContext http, long id) => Run(http, true, c =>
            {
                if (c.S.MembershipOf(c.UserId, id) == null)
                {
                    return Err(403, "Not a member of this organisation");
                }
                return Ok(c.S.VisibleEvents(c.UserId, id).Select(e => Wire.Event(c.S, e)).ToList());
            }));
        }

        // --- Form service: the attendee list, an attendee's details, check-in and check-out ---

        /// <summary>A date segment in Unix ms; null when empty, bad when not a number.</summary>
        private static long? ToMs(string segment, out bool bad)
        {
            bad = false;
            if (string.IsNullOrEmpty(segment))
            {
                return null;
            }
            if (!long.TryParse(segment, out var v))
            {
                bad = true;
                return null;
            }
            return v;
        }

        private static void MapForm(WebApplication app)
        {
            const string f = "/formservice/rest/v1";

            // Either date may be an empty segment (…/301///UTC/en_US), hence the catch-all.
            app.MapGet(f + "/registrationreports/attendeelistwithtimebyproduct/withcheckins/{productId:long}/{**rest}",
                (HttpContext http, long productId, string rest) => Run(http, true, c =>
            {
                var parts = (rest ?? "").Split('/');
                var from = ToMs(parts.Length > 0 ? parts[0] : null, out var bad1);
                var to = ToMs(parts.Length > 1 ? parts[1] : null, out var bad2);
                if (bad1 || bad2)
                {
                    return Err(400, "Bad date range");
                }
                var product = c.S.FindProduct(productId);
                if (product == null)
                {
                    return Err(404, "Unknown product");
                }
                if (!c.S.CanAccessProduct(c.UserId, productId))
                {
                    return Err(403, "No access to this product");
                }
                var now = ApiState.Now();
                var rows = c.S.Registrations
                    .Where(r => r.ProductId == productId && r.Status != "CANCELLED" && (from == null || r.ChangedAt >= from) && (to == null || r.ChangedAt < to))
                    .Select(r => Wire.AttendeeRow(c.S, r)).ToList();
                return Ok(new { attendeeListInfoDtos = rows, serverTime = now, totalPotentialCheckins = c.S.PotentialCheckins(product) });
            }));

            app.MapPost(f + "/mobile/attendeedetails/{registrantId:long}", (HttpContext http, long registrantId) => Run(http, true, c =>
            {
                var r = c.S.FindRegistrant(registrantId);
                if (r == null)
                {
                    return Err(404, "Unknown registrant");
                }
                var productId = L(c.Body, "productId");
                if (productId != null && productId != r.ProductId)
                {
                    return Err(400, "Registrant is not in this product");
                }
                if (!c.S.CanAccessProduct(c.UserId, r.ProductId))
                {
                    return Err(403, "No access to this product");
                }
                var product = c.S.FindProduct(r.ProductId);
                var latest = r.Latest();
                return Ok(new
                {
                    productVariantName = product?.Variants.FirstOrDefault(v => v.ProductVariantId == r.ProductVariantId)?.Name,
                    productVariantId = r.ProductVariantId,
                    standardQuestions = Wire.QuestionMap(r),
                    customQuestions = r.CustomAnswers ?? new JsonObject(),
                    relatedProductMap = Wire.RelatedProducts(r),
                    selfieImageUrl = latest?.SelfieImageUrl,
                    bibNumber = r.BibNumber,
                    waiversList = (product?.Waivers ?? new List<Waiver>()).Where(w => w.AppliesTo(r.ProductVariantId)).Select(w => w.Text("en_US").Name).ToArray(),
                    basicInformations = Wire.QuestionMap(r),
                    waiverSignatureUrl = latest?.SignatureImageUrl
                });
            }));

            app.MapPut(f + "/registrations/checkin/registrants", (HttpContext http) => Run(http, true, CheckIns));
        }

        /// <summary>Check-ins and check-outs: validates the whole batch first, then applies it (all or nothing).</summary>
        private static IResult CheckIns(Call c)
        {
            if (Get(c.Body, "registrantCheckinDtos") is not JsonArray items)
            {
                return Err(400, "registrantCheckinDtos is required");
            }
            var work = new List<(JsonNode Item, Registration Reg, string Status)>();
            foreach (var item in items)
            {
                var r = c.S.FindRegistrant(L(item, "registrantId") ?? -1);
                if (r == null)
                {
                    return Err(404, "Unknown registrant " + L(item, "registrantId"));
                }
                var uuid = Str(item, "uuid");
                if (!string.IsNullOrEmpty(uuid) && uuid != r.Uuid)
                {
                    return Err(400, "uuid does not match registrant " + r.RegistrantId);
                }
                if (!c.S.CanAccessProduct(c.UserId, r.ProductId))
                {
                    return Err(403, "No access to this product");
                }
                var status = Str(item, "checkinStatus");
                if (status != "CHECKEDIN" && status != "CHECKEDOUT")
                {
                    return Err(400, "checkinStatus must be CHECKEDIN or CHECKEDOUT");
                }
                var bib = Str(item, "bibNumber");
                if (status == "CHECKEDIN" && !string.IsNullOrWhiteSpace(bib)
                    && c.S.Registrations.Any(o => o.ProductId == r.ProductId && o.RegistrantId != r.RegistrantId && o.BibNumber == bib.Trim()))
                {
                    return Err(409, "Bib number " + bib + " is already in use");
                }
                work.Add((item, r, status));
            }

            var now = ApiState.Now();
            foreach (var (item, r, status) in work)
            {
                var checkinDate = L(item, "checkinDate");
                if (status == "CHECKEDIN")
                {
                    var at = checkinDate ?? now;
                    var record = r.Checkins.FirstOrDefault(x => x.CheckinDate == at && x.CheckoutDate == null);
                    if (record == null)
                    {
                        record = new CheckinRecord { CheckinDate = at };
                        r.Checkins.Add(record);
                        r.Checkins = r.Checkins.OrderBy(x => x.CheckinDate ?? 0).ToList();
                    }
                    var bib = Str(item, "bibNumber");
                    if (!string.IsNullOrWhiteSpace(bib))
                    {
                        r.BibNumber = bib.Trim();
                    }
                    record.CheckinStatus = "CHECKEDIN";
                    record.DeviceId = Str(item, "deviceId") ?? record.DeviceId;
                    record.BibNumber = r.BibNumber;
                    record.SelfieImageUrl = Str(item, "selfieImageUrl") ?? record.SelfieImageUrl;
                    record.SignatureImageUrl = Str(item, "signatureImageUrl") ?? record.SignatureImageUrl;
                    record.CheckinEmailRequested = B(item, "checkinEmailRequested") ?? false;
                    if (Get(item, "signedWaivers") is JsonArray waivers)
                    {
                        var nextId = c.S.Registrations.SelectMany(x => x.Checkins).SelectMany(x => x.SignedWaivers).Select(x => x.Id ?? 0).DefaultIfEmpty(0).Max() + 1;
                        foreach (var w in waivers.Where(w => w != null))
                        {
                            record.SignedWaivers.Add(new SignedWaiver
                            {
                                Id = nextId++, RegistrantId = r.RegistrantId, WaiverId = L(w, "waiverId"), WaiverVersionId = L(w, "waiverVersionId"),
                                WaiverSigned = B(w, "waiverSigned") ?? true, DateSigned = L(w, "dateSigned") ?? now,
                                SignedDuring = Str(w, "signedDuring") ?? "CHECKIN"
                            });
                        }
                    }
                }
                else
                {
                    var open = (checkinDate == null ? null : r.Checkins.LastOrDefault(x => x.CheckinStatus == "CHECKEDIN" && x.CheckinDate == checkinDate))
                        ?? r.Checkins.LastOrDefault(x => x.CheckinStatus == "CHECKEDIN");
                    if (open == null)
                    {
                        continue;
                    }
                    open.CheckinStatus = "CHECKEDOUT";
                    open.CheckoutDate = L(item, "checkoutDate") ?? now;
                    // The client clears the bib on check-out; the server does the same so bibs can be reused.
                    r.BibNumber = null;
                }
                r.ChangedAt = now;
            }
            return Done();
        }

        // --- Invoice service: fulfilled quantities of add-ons ---

        private static IResult Fulfil(Call c, IEnumerable<JsonNode> items)
        {
            var work = new List<(OrderLine Line, Registration Owner, long Quantity)>();
            foreach (var item in items)
            {
                var line = c.S.FindOrderLine(L(item, "orderLineId") ?? -1, out var owner);
                if (line == null)
                {
                    return Err(404, "Unknown order line " + L(item, "orderLineId"));
                }
                if (!c.S.CanAccessProduct(c.UserId, owner.ProductId))
                {
                    return Err(403, "No access to this product");
                }
                var q = L(item, "fulfilledQuantity");
                if (q == null || q < 0 || q > line.Quantity)
                {
                    return Err(400, "fulfilledQuantity must be within 0.." + line.Quantity);
                }
                work.Add((line, owner, q.Value));
            }
            var now = ApiState.Now();
            foreach (var (line, owner, q) in work)
            {
                line.FulfilledQuantity = q;
                owner.ChangedAt = now;
            }
            return Done();
        }

        private static void MapInvoice(WebApplication app)
        {
            const string i = "/invoiceservice/rest/v1/mobile/orderline/fulfillment";
            app.MapPut(i + "/list", (HttpContext http) => Run(http, true, c =>
                Get(c.Body, "fulfilledQuantityList") is JsonArray list ? Fulfil(c, list) : Err(400, "fulfilledQuantityList is required")));
        }

        // --- Product service: waivers, variants, check-in settings ---

        /// <summary>Runs the handler for a known product the caller can access (404 / 403 otherwise).</summary>
        private static Task ForProduct(HttpContext http, long productId, Func<Call, Product, IResult> handler)
        {
            return Run(http, true, c =>
            {
                var product = c.S.FindProduct(productId);
                if (product == null)
                {
                    return Err(404, "Unknown product");
                }
                if (!c.S.CanAccessProduct(c.UserId, productId))
                {
                    return Err(403, "No access to this product");
                }
                return handler(c, product);
            });
        }

        private static void MapProduct(WebApplication app)
        {
            const string p = "/productservice/rest/v1";

            app.MapGet(p + "/mobile/getWaiverVersionByProductId/{productId:long}/locale/{locale}", (HttpContext http, long productId, string locale) =>
                ForProduct(http, productId, (c, product) => Ok(product.Waivers.Select(w => Wire.Waiver(w, locale)).ToList())));

            app.MapGet(p + "/products/{productId:long}", (HttpContext http, long productId) => ForProduct(http, productId, (c, product) => Ok(new
            {
                productVariants = product.Variants.Select(Wire.Variant).ToList(),
                teamSettingsLocales = product.TeamLabel == null ? null : new { en_US = new { locale = "en_US", teamLabel = product.TeamLabel } }
            })));

            app.MapGet(p + "/products/productcheckinsettings/{productid:long}", (HttpContext http, long productid) => ForProduct(http, productid, (c, product) =>
                product.CheckInSettings == null ? Err(404, "No check-in settings") : Ok(Wire.Settings(product.CheckInSettings))));

            app.MapPut(p + "/products/productcheckinsettings", (HttpContext http) => Run(http, true, SaveSettings));
        }

        /// <summary>Saves a product's check-in settings (upsert by productId); fields left out keep their stored value.</summary>
        private static IResult SaveSettings(Call c)
        {
            if (c.Body is not JsonObject)
            {
                return Err(400, "A ProductCheckInSettingsDto body is required");
            }
            var productId = L(c.Body, "productId");
            var product = productId == null ? null : c.S.FindProduct(productId.Value);
            if (product == null)
            {
                return Err(404, "Unknown product");
            }
            if (!c.S.CanManageProduct(c.UserId, product.ProductId))
            {
                return Err(403, "Only an owner or manager can change check-in settings");
            }
            var old = product.CheckInSettings;
            var s = new CheckInSettings
            {
                Id = old?.Id ?? c.S.Products.Select(x => x.CheckInSettings?.Id ?? 0).DefaultIfEmpty(0).Max() + 1,
                ProductId = product.ProductId,
                AppliesAllVariants = B(c.Body, "appliesAllVariants") ?? old?.AppliesAllVariants ?? false,
                RegistrationDetails = B(c.Body, "registrationDetails") ?? old?.RegistrationDetails ?? true,
                AssingingBibNumbers = B(c.Body, "assingingBibNumbers") ?? old?.AssingingBibNumbers ?? true,
                AttendeeSelfie = B(c.Body, "attendeeSelfie") ?? old?.AttendeeSelfie ?? false,
                WaiverSign = (B(c.Body, "waiverSign") ?? old?.WaiverSign ?? true) && product.Waivers.Count > 0,
                ProductVariantIds = old?.ProductVariantIds ?? new List<long>(),
                RegistrationDetailsIsLocked = B(c.Body, "registrationDetailsIsLocked") ?? old?.RegistrationDetailsIsLocked ?? false,
                AssingingBibNumbersIsLocked = B(c.Body, "assingingBibNumbersIsLocked") ?? old?.AssingingBibNumbersIsLocked ?? false,
                WaiverSignIsLocked = B(c.Body, "waiverSignIsLocked") ?? old?.WaiverSignIsLocked ?? false,
                ProductVariantsIsLocked = B(c.Body, "productVariantsIsLocked") ?? old?.ProductVariantsIsLocked ?? false
            };
            var csv = Str(c.Body, "productVariantIds");
            if (csv != null)
            {
                // The app's local model keeps the ids as a comma string.
                s.ProductVariantIds = csv.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => long.TryParse(x.Trim(), out var n) ? n : 0).Where(n => n != 0).ToList();
            }
            product.CheckInSettings = s;
            var ev = c.S.EventOfProduct(product.ProductId);
            if (ev != null)
            {
                ev.CheckinManagerLock = false;
            }
            return Ok(Wire.Settings(s));
        }
    }
}
