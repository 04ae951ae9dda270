using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using EventCheckIn.DAL.ViewModels.Attendees.RelatedProduct;

namespace EventCheckIn.DAL.ViewModels.Attendees {
    /// <summary>
    /// Full detail for one attendee, including add-ons, waivers and answers.
    /// </summary>
    public class AttendeeDetailsDto
    {
        /// <summary>
        /// Name and id of the attendee's ticket type; the id may be null.
        /// </summary>
        public string ProductVariantName { get; set; }

        public long? ProductVariantId { get; set; }

        public QuestionMapDto StandardQuestions { get; set; }

        // Raw JSON object, so each custom question response keeps its own type (for instance, DateTimeOffset).
        public JToken CustomQuestions { get; set; }

        // "Key":Registration Number, "Value": List of Relates product object.
        public IDictionary<string, IEnumerable<RelatedProductMapStringDto>> RelatedProductMap { get; set; }

        public string SelfieImageUrl { get; set; }

        public string BibNumber { get; set; }

        /// <summary>
        /// Names or ids of the waivers that apply to this attendee.
        /// </summary>
        public string[] WaiversList { get; set; }

        // The list attendee basic informations [first/last/team name/email].
        public QuestionMapDto BasicInformations { get; set; }
        
        public string WaiverSignatureUrl { get; set; }
    }
}
