/*
 * Holds the details of one event, including organization, location, schedule, payment and display
 * settings, with no SQLite table attributes. Images come as a ProductImage collection that the
 * constructor starts empty.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace EventCheckIn.DAL.Models.Events
{
    public class Event
    {
        public Event()
        {
            // Starting empty keeps ProductImages non-null for a new instance, so callers can
            // enumerate it without a null check.
            ProductImages = new List<ProductImage>();
        }

        /// <summary>
        /// The Key attribute comes from DataAnnotations; no SQLite primary key is declared on this
        /// class.
        /// </summary>
        [Key]
        public long EventId { get; set; }
        /// <summary>
        /// ErrorMessage sits beside the data fields, so the same type can carry a failure text.
        /// </summary>
        public string ErrorMessage { get; set; }
        public string RecaptchaResponseToken { get; set; }
        public long OrgId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Locale { get; set; }
        public string EventType { get; set; }
        public string EventCategory1 { get; set; }
        public string EventCategory2 { get; set; }
        public string EventCategory3 { get; set; }
        public string EventTypeOtherDesc { get; set; }
        public string EventCategoryOtherDesc1 { get; set; }
        public string EventCategoryOtherDesc2 { get; set; }
        public string EventCategoryOtherDesc3 { get; set; }
        public long? ProductId { get; set; }
        public string Type { get; set; }
        public string Location { get; set; }
        public bool ShowMap { get; set; }
        public bool CustomLocation { get; set; }
        /// <summary>
        /// Both dates are nullable, so an event may have either or neither set.
        /// </summary>
        public long? StartDate { get; set; }
        public long? EndDate { get; set; }
        public string TimeZone { get; set; }
        public string TimeZoneCode { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Quantity and Unlimited are strings rather than a number and a boolean, so callers must
        /// parse them.
        /// </summary>
        public string Quantity { get; set; }
        public string Unlimited { get; set; }
        public long? OrgRemitAccountId { get; set; }
        public long? OrgPaymentConnectId { get; set; }
        public string CurrencyCode { get; set; }
        public string AbsorptionType { get; set; }
        public bool Live { get; set; }
        public bool Deleted { get; set; }
        public IEnumerable<ProductImage> ProductImages { get; set; }
        public bool ImagesEnabled { get; set; }
        public string FacebookLink { get; set; }
        public string TwitterLink { get; set; }
        public string InstagramLink { get; set; }
        public bool Searchable { get; set; }
        public string ExternalRegistrationUrl { get; set; }
        public string OrgName { get; set; }
        public string OrgPrimaryEmail { get; set; }
        public string EventLogoUrl { get; set; }
        public string EventBackgroundUrl { get; set; }
        public bool EventBackgroundBlur { get; set; }
        public long? BalanceDueDate { get; set; }
        public bool IsUploadData { get; set; }
        /// <summary>
        /// The explicit false matches the bool default; CheckinManagerLockUpdateDate is nullable
        /// and stays null until a value is set.
        /// </summary>
        public bool CheckinManagerLock { get; set; } = false;
        public long? CheckinManagerLockUpdateDate { get; set; }
    }
}
