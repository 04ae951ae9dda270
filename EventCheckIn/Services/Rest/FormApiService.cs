/*
 * Calls the form service for attendee lists, registrant check-in and check-out, and attendee
 * details. Most calls send full URLs built from EnvironmentConfig.Current.FormUrl through the
 * BaseRequestRestService created in the constructor; GetAttendeeDetails uses the base class's
 * typed client instead. The list and detail methods return null on a non-200 status or an
 * exception. The check-in pair returns the HTTP status and maps exceptions to BadRequest.
 * GetAttendeeListSpecial returns an empty list object when no stream comes back.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Services.Rest.Base;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;

namespace EventCheckIn.Services.Rest
{
    public class FormApiService : BaseRestService<IFormApiRestService>, IFormApiService
    {
        private BaseRequestRestService RequestRestService { get; }

        public FormApiService() : base(EnvironmentConfig.Current.FormUrl)
        {
            RequestRestService = new BaseRequestRestService();
        }

        public async Task<AttendeeListDto> GetAttendeeList(long productId, long? dateFrom,
            long? dateTo, string locale)
        {
            try
            {
                // Null dates interpolate as empty segments. For example, productId 42, dateFrom
                // null and dateTo 5 give ".../withcheckins/42//5/UTC/en_US".
                var response = await RequestRestService.SendAsync(true, HttpMethod.Get,
                    new Uri($"{EnvironmentConfig.Current.FormUrl}/formservice/rest/v1/registrationreports/attendeelistwithtimebyproduct/withcheckins/{productId}/{dateFrom}/{dateTo}/UTC/en_US"), "", 300000); // fix crash, replace locale into hard code character
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                // The body is read as a stream and handed to the base class's deserializer rather
                // than loaded as a string.
                var stream = await response.Content.ReadAsStreamAsync();

                return DeserializeJsonFromStream<AttendeeListDto>(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<HttpStatusCode> CheckInRegistrants(RegistrantCheckinsRequest checkIns)
        {
            try
            {
                var timer = new Stopwatch();
                timer.Start();
                // Every entry is stamped with status CHECKEDIN and the current UTC time in Unix
                // milliseconds before serialization, so the server receives these values and not
                // whatever the caller set.
                checkIns.RegistrantCheckinDtos.ToList().ForEach(checkIn =>
                {
                    checkIn.CheckinStatus = "CHECKEDIN";
                    checkIn.CheckinDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                });

                // Serialization must follow the stamping loop, or the new status and time would
                // not reach the request body.
                var content = JsonConvert.SerializeObject(checkIns);

                var response = await RequestRestService.SendAsync(true, HttpMethod.Put,
                    new Uri($"{EnvironmentConfig.Current.FormUrl + "/formservice/rest/v1/registrations/checkin/registrants"}"),
                    content, 60);

                // The measured time covers stamping, serialization and the request, and is written
                // only through App.DebugWrite.
                timer.Stop();
                App.DebugWrite("Net: " + timer.ElapsedMilliseconds.ToString() + " ");

                return response.StatusCode;
            }
            catch (Exception)
            {
                // A local exception reports the same status as a server 400, so callers cannot
                // tell the two apart.
                return HttpStatusCode.BadRequest;
            }
        }

        public async Task<HttpStatusCode> CheckOutRegistrants(RegistrantCheckinsRequest checkIns)
        {
            try
            {
                // Check-out uses the same endpoint as check-in; only the CHECKEDOUT status and
                // CheckoutDate differ. CheckinDate is sent as the caller left it.
                checkIns.RegistrantCheckinDtos.ToList().ForEach(checkIn =>
                {
                    checkIn.CheckinStatus = "CHECKEDOUT";
                    checkIn.CheckoutDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                });
                var content = JsonConvert.SerializeObject(checkIns);

                var response = await RequestRestService.SendAsync(true, HttpMethod.Put,
                    new Uri($"{EnvironmentConfig.Current.FormUrl + "/formservice/rest/v1/registrations/checkin/registrants"}"),
                    content, 60);

                return response.StatusCode;
            }
            catch (Exception)
            {
                return HttpStatusCode.BadRequest;
            }
        }

        public async Task<AttendeeListDto> GetAttendeeListSpecial(long productId, long? dateFrom, long? dateTo, string locale)
        {
            try
            {
                var uriString = $"{EnvironmentConfig.Current.FormUrl}/formservice/rest/v1/registrationreports/attendeelistwithtimebyproduct/withcheckins/{productId}/{dateFrom}/{dateTo}/UTC/en_US";
                // The tracked URL replaces the fixed path with "/.../" and keeps only the base
                // URL, ids, dates and the trailing segments.
                Analytics.TrackEvent("GetAttendeeListSpecial_uriString", new System.Collections.Generic.Dictionary<string, string>
                {
                    {"uriString","" + EnvironmentConfig.Current.FormUrl + "/.../" + productId + "/" + dateFrom + "/" + dateTo + "/UTC/en_US" }
                });

                var stream = await RequestRestService.SendForStreamAsync(true, HttpMethod.Get,
                    new Uri(uriString), "", 30000);
                // A null stream yields an empty AttendeeListDto, not null, so callers see an empty
                // list. The tracking event carries an empty StatusCode value.
                if (stream == null)
                {
                    Analytics.TrackEvent("GetAttendeeListSpecial_result_IsNot200", new System.Collections.Generic.Dictionary<string, string>
                    {
                        {"StatusCode",""}
                    });
                    return new AttendeeListDto();
                }

                return DeserializeJsonFromStream<AttendeeListDto>(stream);
            }
            catch (Exception e)
            {
                // Only the exception message is tracked, and the caller gets null.
                Analytics.TrackEvent("GetAttendeeListSpecial_Exception", new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Message",e.Message}
                });
                return null;
            }
        }

        public async Task<AttendeeDetailsDto> GetAttendeeDetails(long registrantId)
        {
            try
            {
                var response = await GetService(EnvironmentConfig.Current.FormUrl).GetAttendeeDetails(registrantId);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<AttendeeDetailsDto>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<AttendeeDetailsDto> GetAttendeeDetailsSpecial(long registrantId, string jsonRequest)
        {
            try
            {
                // jsonRequest is posted as given, without being parsed or checked here.
                var response = await RequestRestService.SendAsync(true, HttpMethod.Post,
                    new Uri($"{EnvironmentConfig.Current.FormUrl}/formservice/rest/v1/mobile/attendeedetails/{registrantId}"),
                    jsonRequest, 60);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<AttendeeDetailsDto>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
