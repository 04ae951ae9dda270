/*
 * Wraps a list of check-in records under the JSON key registrantCheckinDtos, so several check-ins
 * travel in one JSON body.
 */
using System.Collections.Generic;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels.CheckIns
{
    public class RegistrantCheckinsRequest
    {
        [JsonProperty(PropertyName = "registrantCheckinDtos")]
        public IEnumerable<CheckInRequest> RegistrantCheckinDtos { get; set; }
    }
}
