/*
 * Sends check-in and check-out requests to the form API, mirrors the result in the local store,
 * and reports a DataLoadStatus: OK when the server answered 200, Local when only the local write
 * worked, and Error when the local write failed. The single-attendee overloads read the current
 * event and item from App, update the stored status through the attendees repository, reload the
 * stored attendee graph and swap it for the updated one through ReplaceAttendeeListInfos. That
 * swap deletes rows in the reverse of the order it saves them. The remaining helpers decide
 * whether an attendee counts as checked in today and name the local time zone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels;
using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.Helpers
{
    public class CheckInHelper
    {
        /// <summary>
        /// Wraps one stored graph and its replacement in one-element lists so the single-attendee
        /// paths reuse the batch swap.
        /// </summary>
        private static async Task ReplaceAttendeeListInfo(AttendeeListInfo from, AttendeeListInfo to)
        {
            await ReplaceAttendeeListInfos(new List<AttendeeListInfo> { from }, new List<AttendeeListInfo> { to }).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the stored graphs in "from", then saves the graphs in "to" in one batch per table,
        /// as a downloaded attendee list needs. "from" must hold the stored rows with all their
        /// children loaded.
        /// </summary>
        public static async Task ReplaceAttendeeListInfos(IEnumerable<AttendeeListInfo> from, IEnumerable<AttendeeListInfo> to)
        {
            // One repository instance serves every delete and save below.
            var sqlRepo = new SqliteRepository();
            // Every delete finishes before any save starts, so a row present in both "from" and
            // "to" is removed and then written again.
            foreach (var attendeeListInfo in from)
            {
                await DeleteAttendeeListInfo(attendeeListInfo, sqlRepo).ConfigureAwait(false);
            }

            var toAttendeeListInfos = to.ToList();
            // Question maps go in first, with null ones skipped, and the attendee rows follow
            // them.
            await sqlRepo.SaveSomeAsync(toAttendeeListInfos.Select(ali => ali.QuestionAnswerMap).Where(q => q != null).ToList()).ConfigureAwait(false);
            await sqlRepo.SaveSomeAsync(toAttendeeListInfos).ConfigureAwait(false);
            // A null RelatedProductMaps or RegistrantCheckIns collection counts as empty, so an
            // attendee without children adds nothing to these batches.
            var relatedProductMap = toAttendeeListInfos.SelectMany(ali => ali.RelatedProductMaps ?? new List<RelatedProductMap>()).ToList();
            var relatedProductMapStrings = relatedProductMap.SelectMany(p => p.RelatedProductMapStrings).ToList();
            var registrantCheckIns = toAttendeeListInfos.SelectMany(ali => ali.RegistrantCheckIns ?? new List<RegistrantCheckIn>()).ToList();
            var signedWaivers = registrantCheckIns.SelectMany(c => c.SignedWaivers ?? new List<SignedWaivers>())?.ToList();
            // Product maps are saved before their strings, and check-ins before their waivers.
            await sqlRepo.SaveSomeAsync(relatedProductMap).ConfigureAwait(false);
            await sqlRepo.SaveSomeAsync(relatedProductMapStrings).ConfigureAwait(false);
            await sqlRepo.SaveSomeAsync(registrantCheckIns).ConfigureAwait(false);
            await sqlRepo.SaveSomeAsync(signedWaivers).ConfigureAwait(false);
        }

        /// <summary>
        /// Removes one attendee graph in the reverse of the save order: waivers, check-ins, product
        /// map strings, product maps, the attendee row and then its question map. Each child set is
        /// deleted only when it is non-null and non-empty, but the attendee row is always deleted.
        /// </summary>
        public static async Task DeleteAttendeeListInfo(AttendeeListInfo attendeeListInfo, SqliteRepository sqlRepo)
        {
            var registrantCheckIns = attendeeListInfo.RegistrantCheckIns;
            var signedWaivers = registrantCheckIns?.SelectMany(r => r.SignedWaivers ?? new List<SignedWaivers>())?.ToList();

            if (signedWaivers != null && signedWaivers.Any())
            {
                await sqlRepo.DeleteSomeAsync(signedWaivers).ConfigureAwait(false);
            }

            if (registrantCheckIns?.Any() == true)
            {
                await sqlRepo.DeleteSomeAsync(registrantCheckIns).ConfigureAwait(false);
            }

            var relatedProductMapStrings = attendeeListInfo.RelatedProductMaps?.SelectMany(p => p.RelatedProductMapStrings)?.ToList();
            if (relatedProductMapStrings != null && relatedProductMapStrings.Any())
            {
                await sqlRepo.DeleteSomeAsync(relatedProductMapStrings).ConfigureAwait(false);
            }

            if (attendeeListInfo.RelatedProductMaps?.Any() == true)
            {
                await sqlRepo.DeleteSomeAsync(attendeeListInfo.RelatedProductMaps).ConfigureAwait(false);
            }

            await sqlRepo.DeleteSomeAsync(new List<AttendeeListInfo> { attendeeListInfo }).ConfigureAwait(false);
            if (attendeeListInfo.QuestionAnswerMap != null)
            {
                await sqlRepo.DeleteSomeAsync(new List<QuestionMap> { attendeeListInfo.QuestionAnswerMap }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The server counts as synchronized only on HTTP 200. Any other code still allows a local
        /// CHECKEDIN write, which is then flagged as unsynchronized.
        /// </summary>
        public static async Task<DataLoadStatus> SendCheckIn(IEnumerable<CheckInRequest> checkIns)
        {
            var formApiService = DependencyLocator.Resolve<IFormApiService>();
            var attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();

            var statusCode = await formApiService.CheckInRegistrants(new RegistrantCheckinsRequest { RegistrantCheckinDtos = checkIns }).ConfigureAwait(false);
            var isCheckInSynchronized =
                statusCode == HttpStatusCode.OK;

            AttendeeListInfo updateResult = null;
            // With no current item the API call has already been made, but nothing is written
            // locally, updateResult stays null and the result is Error.
            if (App.CurrentCheckInItemViewModel != null)
            {
                using (var context = new ApplicationContext())
                {
                    updateResult = await attendeesRepository.UpdateCheckInStatusAndSynchronizedAsync(App.CurrentEventViewModel.ProductId.Value, App.CurrentCheckInItemViewModel.RegistrationId, "CHECKEDIN", true,
                                isCheckInSynchronized, checkIns, context)
                            .ConfigureAwait(false);
                }
            }

            DataLoadStatus result;
            // A null return from the repository means the local update failed.
            if (updateResult == null)
            {
                result = DataLoadStatus.Error;
            }
            else
            {
                AttendeeListInfo attendeeListInfo;
                // The stored graph is read back in a fresh context and then replaced with the
                // updated graph, so the local rows match updateResult.
                using (var context = new ApplicationContext())
                {
                    attendeeListInfo = await attendeesRepository
                        .GetAttendeeListInfoAsync(App.CurrentCheckInItemViewModel.ProductId,
                            App.CurrentCheckInItemViewModel.RegistrationId, context).ConfigureAwait(false);
                }

                await ReplaceAttendeeListInfo(attendeeListInfo, updateResult).ConfigureAwait(false);

                if (isCheckInSynchronized)
                {
                    result = DataLoadStatus.OK;
                }
                else
                {
                    // Each check-in kept only locally adds one to the app-wide unsynced counter.
                    result = DataLoadStatus.Local;
                    App.CountOfUnsyncedCheckIns++;
                }
            }

            if (result != DataLoadStatus.Error)
            {
                // The matching row in the current search results is found by both Uuid and
                // RegistrantId and told about the check-in. If no row matches, or the list is
                // absent, this step is skipped.
                var userCheckInViewModel = App.CurrentCheckInViewModel?.SearchCheckIn?.FirstOrDefault(ci =>
                        ci.Uuid == App.CurrentCheckInItemViewModel.Uuid && ci.RegistrantId == App.CurrentCheckInItemViewModel.RegistrantId);

                userCheckInViewModel?.AfterCheckIn();
            }

            return result;
        }

        public static async Task<DataLoadStatus> SendCheckOut(IEnumerable<CheckInRequest> checkOuts)
        {
            var formApiService = DependencyLocator.Resolve<IFormApiService>();
            var attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();

            var statusCode = await formApiService.CheckOutRegistrants(new RegistrantCheckinsRequest { RegistrantCheckinDtos = checkOuts });
            var isCheckInSynchronized = statusCode == HttpStatusCode.OK;

            AttendeeListInfo updateResult = null;
            // A 200 or a 408 stores CHECKEDOUT, and any other code stores AVAILABLE. For example,
            // a 500 stores AVAILABLE and returns Local, while a 408 stores CHECKEDOUT and also
            // returns Local because only 200 counts as synchronized.
            var checkStatus = statusCode == HttpStatusCode.OK || statusCode == HttpStatusCode.RequestTimeout ? "CHECKEDOUT" : "AVAILABLE";
            if (App.CurrentCheckInItemViewModel != null)
            {
                using (var context = new ApplicationContext())
                {
                    updateResult = await attendeesRepository.UpdateCheckInStatusAndSynchronizedAsync(App.CurrentEventViewModel.ProductId.Value, App.CurrentCheckInItemViewModel.RegistrationId,
                            checkStatus, true, isCheckInSynchronized, checkOuts, context);
                }
            }

            DataLoadStatus result;
            if (updateResult == null)
            {
                result = DataLoadStatus.Error;
            }
            else
            {
                AttendeeListInfo attendeeListInfo;
                using (var context = new ApplicationContext())
                {
                    attendeeListInfo = await attendeesRepository
                        .GetAttendeeListInfoAsync(App.CurrentCheckInItemViewModel.ProductId,
                            App.CurrentCheckInItemViewModel.RegistrationId, context);
                }

                await ReplaceAttendeeListInfo(attendeeListInfo, updateResult);

                if (isCheckInSynchronized)
                {
                    result = DataLoadStatus.OK;
                }
                else
                {
                    result = DataLoadStatus.Local;
                    App.CountOfUnsyncedCheckIns++;
                }
            }

            // Unlike SendCheckIn, no search-result row is notified here.
            return result;
        }

        /// <summary>
        /// Batch form: one API call for every request in the dictionary, followed by a single
        /// repository update. The repository sets the local status from the dictionary, and the
        /// unsynced counter is not changed.
        /// </summary>
        public static async Task<DataLoadStatus> SendCheckIn(IDictionary<AttendeeListInfo, CheckInRequest> checkIns)
        {
            var formApiService = DependencyLocator.Resolve<IFormApiService>();
            var attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();

            var dictCheckIns = checkIns.Select(x => x.Value).ToList();
            var statusCode = await formApiService.CheckInRegistrants(new RegistrantCheckinsRequest { RegistrantCheckinDtos = dictCheckIns });

            // The repository reporting -1 is the only case treated as a local failure.
            var resDb = -1;

            using (var context = new ApplicationContext())
            {
                resDb = await attendeesRepository.UpdateCheckInStatusAndSynchronizedAsync(checkIns, context);
            }

            // The local result is checked first: -1 gives Error whatever the server said.
            // Otherwise a 200 gives OK, and any other code, such as 503, gives Local.
            return resDb == -1
                ? DataLoadStatus.Error
                : statusCode == HttpStatusCode.OK ? DataLoadStatus.OK : DataLoadStatus.Local;
        }

        /// <summary>
        /// Mirrors the batch check-in but calls CheckOutRegistrants. The stored status comes from
        /// the repository, not from a 200 or 408 rule.
        /// </summary>
        public static async Task<DataLoadStatus> SendCheckOut(IDictionary<AttendeeListInfo, CheckInRequest> checkOuts)
        {
            var formApiService = DependencyLocator.Resolve<IFormApiService>();
            var attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();

            var dictCheckOuts = checkOuts.Select(x => x.Value).ToList();
            var statusCode = await formApiService.CheckOutRegistrants(new RegistrantCheckinsRequest { RegistrantCheckinDtos = dictCheckOuts });

            var resDb = -1;

            using (var context = new ApplicationContext())
            {
                resDb = await attendeesRepository.UpdateCheckInStatusAndSynchronizedAsync(checkOuts, context);
            }

            return resDb == -1
                ? DataLoadStatus.Error
                : statusCode == HttpStatusCode.OK ? DataLoadStatus.OK : DataLoadStatus.Local;
        }

        /// <summary>
        /// The parameter is Unix time in milliseconds. Both sides are compared as local calendar
        /// days.
        /// </summary>
        public static bool IsCheckInInThisDay(long checkInDate)
        {
            // Both moments are taken in local time before their calendar fields are compared. A
            // check-in at 23:30 local yesterday is therefore not today, even if it falls within 24
            // hours.
            var checkInDateTime = System.DateTimeOffset.FromUnixTimeMilliseconds(checkInDate).ToLocalTime();
            var dateTimeNow = System.DateTimeOffset.Now;

            return dateTimeNow.Year == checkInDateTime.Year && dateTimeNow.Month == checkInDateTime.Month && dateTimeNow.Day == checkInDateTime.Day;
        }

        /// <summary>
        /// The local time zone's name in force at the given Unix time in milliseconds: its
        /// daylight name during daylight saving, else its standard name.
        /// </summary>
        public static string LocalTimeZoneName(long unixTimeMilliseconds)
        {
            var local = System.TimeZoneInfo.Local;
            // The DateTimeOffset is judged in the local zone's rules for that instant, so a past
            // date gets the name that was in force at that date.
            return local.IsDaylightSavingTime(System.DateTimeOffset.FromUnixTimeMilliseconds(unixTimeMilliseconds)) ? local.DaylightName : local.StandardName;
        }

        public static bool IsCheckedIn(AttendeeListInfo attendeeListInfo)
        {
            // The attendee's variant is looked up in the product on the current check-in screen.
            // When any link in that chain is null, the variant is not found and isVariantInUTC
            // stays false.
            var productVariant = App.CurrentCheckInViewModel?.Product?.ProductVariants?
                .FirstOrDefault(pv => pv.ProductVariantId == attendeeListInfo.ProductVariantId);
            var isVariantInUTC = false;
            if (productVariant != null)
            {
                // True when the variant has no check-in window, meaning both start and end are
                // null or 0.
                isVariantInUTC = (productVariant.CheckInStartDate == null || productVariant.CheckInStartDate == 0)
                    && (productVariant.CheckInEndDate == null || productVariant.CheckInEndDate == 0);
            }

            // Needs status CHECKEDIN and a CheckInDate, plus one of three conditions: the variant
            // name is "SingleDay", the check-in happened today, or the variant has no window. For
            // example, a CHECKEDIN row from yesterday on a variant that has a window and a name
            // other than "SingleDay" returns false.
            return attendeeListInfo.CheckinStatusType == "CHECKEDIN"
               && attendeeListInfo.CheckInDate != null
                  && ((attendeeListInfo.ProductVariantName == "SingleDay" || IsCheckInInThisDay(attendeeListInfo.CheckInDate.Value))
                  || isVariantInUTC);

        }

        /// <summary>
        /// Each input item is matched to its stored row by RelatedProductMapStringId, and the
        /// stored row takes the item's FulfilledQuantity. All matched rows are saved together, and
        /// the count returned by SaveChangesAsync is passed back. Fields other than
        /// FulfilledQuantity keep their stored values.
        /// </summary>
        public static async Task<int> UpdateFullFillQuantityRelatedMapString(IEnumerable<RelatedProductMapString> relatedProductMapString)
        {
            using (var context = new ApplicationContext())
            {
                var relatedProductMapStringList = new List<RelatedProductMapString>();
                foreach (var item in relatedProductMapString)
                {
                    var rpms = context.RelatedProductMapStringProps.FirstOrDefault(x => x.RelatedProductMapStringId == item.RelatedProductMapStringId);
                    rpms.FulfilledQuantity = item.FulfilledQuantity;
                    relatedProductMapStringList.Add(rpms);
                }

                context.UpdateRange(relatedProductMapStringList);
                return await context.SaveChangesAsync();
            }
        }
    }
}
