/*
 * Exercises the local store directly, without the UI: each test writes entities through
 * ApplicationContext, AttendeesRepository, EventsRepository, SqliteRepository or CheckInHelper,
 * then reads them back or checks the count a save reported. Most tests open contexts on a
 * temporary file named by _path, often in several using blocks in turn, so that a later context
 * sees only what an earlier one committed. The first test instead uses the default
 * ApplicationContext and a repository resolved from DependencyLocator, as the running app stores a
 * download. Dispose removes the temporary file after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.DAL.Models.Product;
using EventCheckIn.DAL.Models.Repositories;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.Attendees.RelatedProduct;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.ViewModels.Base;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Xunit;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// The local database: created through the migrations, written and read through the
    /// repositories and helpers as the app stores a download and reads it back.
    /// </summary>
    [Collection("App")]
    public class LocalDatabaseTests : IDisposable
    {
        /// <summary>
        /// A new file name per instance; xUnit builds one instance per test, so tests never share
        /// rows written through this path.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), $"checkin-{Guid.NewGuid():N}.db");

        /// <summary>
        /// The fixture parameter is not stored; taking it ties these tests to the App collection's
        /// fixture.
        /// </summary>
        public LocalDatabaseTests(AppFixture app)
        {
        }

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, so tests that never open _path
            // still dispose without error.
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

        [Fact]
        public async Task ADownloadedAttendeeListIsStoredAndReadBackAsTheListReadsIt()
        {
            // As the check-in list stores a first download: the list row, then its attendees.
            var attendees = DependencyLocator.Resolve<IAttendeesRepository>();
            // Bob comes before Ada in the download, so the Ada, Bob order asserted below does not
            // come from insertion order.
            var dto = new AttendeeListDto
            {
                ServerTime = 1700000000000,
                TotalPotentialCheckins = 2,
                AttendeeListInfoDtos = new[]
                {
                    Attendee(2, "Bob", "General", new[] { new RegistrantCheckInDto { RegistrantId = 7002, CheckinStatus = "CHECKEDIN", CheckinDate = 1700000000000, Uuid = "QR-2", SignedWaivers = new List<SignedWaiversDto>() } }),
                    Attendee(1, "Ada", "General")
                }
            };
            // Builds the list row for id 399, the key that every read below uses.
            var list = attendees.Map(dto, 399);
            List<AttendeeListInfo> infos;
            using (var context = new ApplicationContext())
            {
                // The mapped attendee rows are kept in infos for ReplaceAttendeeListInfos below;
                // only the list row is added to this context.
                infos = (await attendees.MapAttendeeListInfo(list, dto.AttendeeListInfoDtos, context)).ToList();
                context.AddSpecialEntity(list);
                await context.SaveChangesAsync();
            }
            // The old set passed in is empty, as on a first download.
            await CheckInHelper.ReplaceAttendeeListInfos(new List<AttendeeListInfo>(), infos);

            using (var context = new ApplicationContext())
            {
                var rows = await attendees.GetAttendeeListInfosAsync(399, 0, 50, context);
                // Ada first, so rows[1] below is Bob.
                Assert.Equal(new[] { "Ada", "Bob" }, rows.Select(r => r.FirstName));
                // Bob is the only attendee given a check-in, with status CHECKEDIN.
                Assert.Equal("CHECKEDIN", rows[1].RegistrantCheckIns.Single().CheckinStatus);
                // The search text spans first and last name and matches only Bob, even though both
                // attendees share the last name Example.
                Assert.Equal("Bob", (await attendees.GetAttendeeListInfosAsync(399, 0, 50, context, "bob example")).Single().FirstName);
                // The download set TotalPotentialCheckins to 2 for this list.
                Assert.Equal(2, attendees.GetPotencialCheckins(399, context));
            }
        }

        [Fact]
        public async Task AVariantWithoutANameIsStored()
        {
            using (var context = new ApplicationContext(_path))
            {
                var attendees = new AttendeesRepository(context);
                // The variant has ids but no name; the test passes if it can be found again by
                // those ids.
                await attendees.SaveProductVariants(301, new[] { new ProductVariant { ProductId = 301, ProductVariantId = 3011 } }, context);

                Assert.NotNull(await attendees.FindProductVariant(301, 3011, context));
            }
        }

        [Fact]
        public async Task SavesReportWhatTheyWrote()
        {
            // A batch through sqlite-net reports its one commit, and so does its delete.
            var sqlRepo = new SqliteRepository();
            // A new Guid as Id, so this row cannot collide with one already stored.
            var map = new QuestionMap { Id = Guid.NewGuid().ToString() };
            // Save and delete each report true for their batch.
            Assert.True(await sqlRepo.SaveSomeAsync(new List<QuestionMap> { map }));
            Assert.True(await sqlRepo.DeleteSomeAsync(new[] { map }));

            using (var context = new ApplicationContext(_path))
            {
                context.AddSpecialEntity(new AttendeeList { AttendeeListId = 404 });
                context.AddSpecialEntity(new AttendeeListInfo { AttendeeListInfoId = "a-1", AttendeeListId = 404, RegistrationId = 1 });
                // Two entities were added, so the save reports 2 rows written.
                Assert.Equal(2, await context.SaveChangesAsync());

                // Read with no skip given, the list starts at its first row.
                Assert.Equal("a-1", (await context.GetAttendeeListInfosProp(404)).Single().AttendeeListInfoId);

                // An update of a row that is not stored writes nothing and says so.
                context.UpdateEntity(new AttendeeList { AttendeeListId = 405 });
                // AttendeeListId 405 was never stored, and this save reports -1 rather than 0.
                Assert.Equal(-1, await context.SaveChangesAsync());
            }
        }

        [Fact]
        public void TheModelSnapshotBuilds()
        {
            using (var context = new ApplicationContext(_path))
            {
                // Reads the model recorded in the migrations' snapshot, not the context's live
                // model, so the snapshot itself must build.
                var model = context.GetService<IMigrationsAssembly>().ModelSnapshot.Model;
                Assert.NotNull(model.FindEntityType("EventCheckIn.DAL.Models.Attendees.AttendeeList").FindPrimaryKey());
            }
        }

        [Fact]
        public async Task AnEventAndAnAttendeeListAreDeletedByTheirIds()
        {
            using (var context = new ApplicationContext(_path))
            {
                // Written in one context, deleted in a second and checked in a third, so each step
                // sees only committed data.
                context.AddSpecialEntity(new Event { EventId = 41, Name = "Run" });
                context.AddSpecialEntity(new AttendeeList { AttendeeListId = 401 });
                await context.SaveChangesAsync();
            }

            using (var context = new ApplicationContext(_path))
            {
                // Each DeleteAsync takes the id as a long and reports one row removed.
                Assert.Equal(1, await new EventsRepository(context).DeleteAsync(41L));
                Assert.Equal(1, await new AttendeesRepository(context).DeleteAsync(401L));
            }

            using (var context = new ApplicationContext(_path))
            {
                Assert.False(context.EventsProp.Any());
                Assert.False(context.AttendeeListsProp.Any());
            }
        }

        [Fact]
        public async Task SaveAsyncSpecialSavesTheGivenContext()
        {
            // Two contexts on one file: the repository is built on store, while the entity is
            // tracked by context.
            using (var store = new ApplicationContext(_path))
            using (var context = new ApplicationContext(_path))
            {
                var list = new AttendeeList { AttendeeListId = 402 };
                context.AddSpecialEntity(list);

                // SaveAsyncSpecial saves the context passed to it; store then finds the row,
                // showing it reached the file.
                Assert.Equal(1, await new AttendeesRepository(store).SaveAsyncSpecial(list, context));
                Assert.True(store.AttendeeListsProp.Any(al => al.AttendeeListId == 402));
            }
        }

        [Fact]
        public async Task RollBackTransactionUndoesWhatTheTransactionSaved()
        {
            using (var context = new ApplicationContext(_path))
            {
                var attendees = new AttendeesRepository(context);
                // The transaction is started through the repository built on this same context, so
                // the save below runs inside it.
                attendees.StartTransaction();
                context.AddSpecialEntity(new AttendeeList { AttendeeListId = 403 });
                await context.SaveChangesAsync();
                attendees.RollBackTransaction();
            }

            using (var context = new ApplicationContext(_path))
            {
                // A new context finds no list row, so the rollback undid a save that had already
                // returned.
                Assert.False(context.AttendeeListsProp.Any());
            }
        }

        [Fact]
        public async Task SettingsWithNoStoredRowAreNotUpdated()
        {
            using (var context = new ApplicationContext(_path))
            {
                var settings = new ProductCheckInSettings { ProductId = 399, WaiverSign = true };

                // No settings row with ProductId 399 is stored, so the update reports -1.
                Assert.Equal(-1, await new EventsRepository(context).UpdateAsync(settings, false, context));
            }
        }

        [Fact]
        public void TheThirdAddressLineIsNoFixedText()
        {
            // The repository gets a null context, and mapping this input must still succeed.
            var map = new AttendeesRepository(null).MapQuestionMap("399", new QuestionMapDto { AddressLine1 = "2 Oak St", AddressLine2 = "Flat 3" }, 5001);

            Assert.Equal("2 Oak St", map.AddressLine1);
            // No third line was given, and the mapped value stays null.
            Assert.Null(map.AddressLine3);
        }
    }
}
