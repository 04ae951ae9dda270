using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Product;
using EventCheckIn.DAL.Models.Repositories;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.Attendees.RelatedProduct;
using EventCheckIn.DAL.ViewModels.Events;
using EventCheckIn.Models;
using Xunit;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// The local database: created through the migrations, written and read through the
    /// repositories as the app stores a download.
    /// </summary>
    public class LocalDatabaseTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), $"checkin-{Guid.NewGuid():N}.db");

        public void Dispose()
        {
            File.Delete(_path);
        }

        private static AttendeeListInfoDto Attendee(long id, string first, string variant, IEnumerable<RegistrantCheckInDto> checkIns = null) => new AttendeeListInfoDto
        {
            RegistrationId = 5000 + id,
            RegistrantId = 7000 + id,
            FirstName = first,
            LastName = "Example",
            Email = $"{first.ToLower()}@example.test",
            Uuid = $"QR-{id}",
            ProductVariantId = 3011,
            ProductVariantName = variant,
            CheckinStatusType = "AVAILABLE",
            QuestionAnswerMap = new QuestionMapDto(),
            RelatedProductMap = new Dictionary<string, IEnumerable<RelatedProductMapStringDto>>(),
            RegistrantCheckInDtos = checkIns ?? new List<RegistrantCheckInDto>()
        };

        private async Task StoreDownloadAsync(ApplicationContext context)
        {
            var orgs = new OrgsRepository(context);
            await orgs.CreateAsync(orgs.Map(new OrgDto { Id = 1, OrgId = 101, UserId = 1, Name = "Sample Running Club", RoleType = "OWNER", Permissions = new[] { "CHECKIN" }, ProductAccessList = new string[0] }));

            var events = new EventsRepository(context);
            await events.CreateAsync(events.Map(new EventDto { EventId = 201, OrgId = 101, ProductId = 301, Name = "Spring 10K" }));

            var attendees = new AttendeesRepository(context);
            var list = attendees.Map(new AttendeeListDto { ServerTime = 1700000000000, TotalPotentialCheckins = 2 }, 301);
            var infos = (await attendees.MapAttendeeListInfo(list, new[]
            {
                Attendee(1, "Ada", "General"),
                Attendee(2, "Bob", "General", new[] { new RegistrantCheckInDto { RegistrantId = 7002, CheckinStatus = "CHECKEDIN", CheckinDate = 1700000000000, Uuid = "QR-2", SignedWaivers = new List<SignedWaiversDto>() } })
            }, context)).ToList();
            await attendees.SaveAsync(list, infos, infos.Select(i => i.RelatedProductMaps), infos.Select(i => i.RelatedProductMaps.Select(m => m.RelatedProductMapStrings)),
                infos.Select(i => i.RegistrantCheckIns), infos.Select(i => i.RegistrantCheckIns?.Select(c => c.SignedWaivers)));
        }

        [Fact]
        public async Task ADownloadedEventIsStoredAndReadBack()
        {
            using (var context = new ApplicationContext(_path))
            {
                await StoreDownloadAsync(context);
            }

            using (var context = new ApplicationContext(_path))
            {
                var org = await new OrgsRepository(context).GetAsyncByOrgId(101, context);
                Assert.Equal("Sample Running Club", org.Name);
                Assert.Equal("CHECKIN", org.Permissions.Single().Title);

                var e = await new EventsRepository(context).GetAsync(201, context);
                Assert.Equal("Spring 10K", e.Name);

                var attendees = new AttendeesRepository(context);
                var bob = await attendees.GetAttendeeListInfoAsync(301, 5002L, context);
                Assert.Equal("Bob", bob.FirstName);
                Assert.Equal("CHECKEDIN", bob.RegistrantCheckIns.Single().CheckinStatus);
                Assert.Equal(2, attendees.GetPotencialCheckins(301, context));
                Assert.Equal("Ada", (await attendees.GetAttendeeListInfoAsync(301, "QR-1", context)).FirstName);
            }
        }

        [Fact]
        public async Task AVariantWithoutANameIsStored()
        {
            using (var context = new ApplicationContext(_path))
            {
                var attendees = new AttendeesRepository(context);
                await attendees.SaveProductVariants(301, new[] { new ProductVariant { ProductId = 301, ProductVariantId = 3011 } }, context);

                Assert.NotNull(await attendees.FindProductVariant(301, 3011, context));
            }
        }
    }
}
