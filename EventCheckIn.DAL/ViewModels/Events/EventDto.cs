/*
 * Describes one event as a whole: identity and organization, names and locale texts, type and
 * category fields, and location with coordinates and address. It also holds the schedule, sales
 * and payment settings, branding colors and images, social links, media lists and product
 * variants. EventId carries the data-annotation Key attribute. Parts with their own structure sit
 * in nested objects (AdressDto, EventLocalesDto, ProductVariantDto, ProductImageDto,
 * ProductVideo), so a single EventDto carries an event together with its variants and media.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using EventCheckIn.DAL.ViewModels.Events.Products;
using EventCheckIn.DAL.ViewModels.Products;

namespace EventCheckIn.DAL.ViewModels.Events
{
    public class EventDto
    {
        [Key]
        public long EventId { get; set; }

        public string ErrorMessage { get; set; }

        // For server request validation (non-public API access).
        public string RecaptchaResponseToken { get; set; }

        public long OrgId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Locale { get; set; }

        /// <summary>
        /// EventLocalesDto has only an En_US property, so texts for any other locale have no place
        /// here.
        /// </summary>
        public EventLocalesDto EventLocalesDto { get; set; }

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

        /// <summary>
        /// Latitude and Longitude are nullable, so null means no coordinate, which is distinct from
        /// 0.0.
        /// </summary>
        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public AdressDto Address { get; set; }

        public bool ShowMap { get; set; }

        public bool CustomLocation { get; set; }

        /// <summary>
        /// Start and end dates are plain nullable numbers, not DateTime values, and TimeZone
        /// travels separately.
        /// </summary>
        public long? StartDate { get; set; }

        public long? EndDate { get; set; }

        public string TimeZone { get; set; }

        public string TimeZoneCode { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Quantity and Unlimited are strings, not numbers or booleans, so callers must parse them
        /// before using them.
        /// </summary>
        public string Quantity { get; set; }

        public string Unlimited { get; set; }

        public long? OrgRemitAccountId { get; set; }

        public long? OrgPaymentConnectId { get; set; }

        public string CurrencyCode { get; set; }

        public string AbsorptionType { get; set; }

        public bool Live { get; set; }

        public bool Deleted { get; set; }

        public IEnumerable<ProductImageDto> ProductImages { get; set; }

        public bool ImagesEnabled { get; set; }

        public string FacebookLink { get; set; }

        public string TwitterLink { get; set; }

        public string InstagramLink { get; set; }

        public bool Searchable { get; set; }

        public string ExternalRegistrationUrl { get; set; }

        /// <summary>
        /// Each variant carries its own open and close dates and optional check-in window.
        /// </summary>
        public IEnumerable<ProductVariantDto> ProductVariants { get; set; }

        public string InstagramAccessCode { get; set; }

        public IEnumerable<ProductVideo> ProductVideos { get; set; }

        public string PrimaryColor { get; set; }

        public string SecondaryColor { get; set; }

        public string EventPageLayout { get; set; }

        public string OrgName { get; set; }

        public string OrgPrimaryEmail { get; set; }

        public string ValidationStatus { get; set; }

        public string EventLogoUrl { get; set; }

        public string EventBackgroundUrl { get; set; }

        public bool EventBackgroundBlur { get; set; }

        public long? BalanceDueDate { get; set; }

        public string[] EventTypes { get; set; }

        public bool CheckinManagerLock { get; set; }
    }
}
