/*
 * Declares the attendee data operations: mapping server DTOs to local rows and back, reading and
 * paging attendee rows, counting check-ins for statistics, and writing check-in status and product
 * variants. Each method that touches storage takes the caller's IApplicationContext, while the
 * plain mappers Map, MapProductVariant and RevertMapSignedWaivers take none. In CheckInViewModel
 * the list row's id is the product id: FindItemsAsync and the AttendeeListId filters both receive
 * _productId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.Models.Product;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.DAL.ViewModels.Events.Products;

namespace EventCheckIn.DAL.Interfaces.Repositories
{
    public interface IAttendeesRepository
    {
        IEnumerable<ProductVariant> MapProductVariant(IEnumerable<ProductVariantDto> productVariantDtos);
        Task<ProductVariant> FindProductVariant(long productId, long productVariantId, IApplicationContext context);
        IEnumerable<SignedWaiversDto> RevertMapSignedWaivers(IEnumerable<SignedWaivers> signedWaivers);
        Task<AttendeeListInfo> GetAttendeeListInfoAsync(long productId, string uuid, IApplicationContext context);
        Task<AttendeeListInfo> GetAttendeeListInfoByRegistrantIdAndUuidAsync(long registrantId, string uuid, IApplicationContext context);
        Task<AttendeeListInfo> GetAttendeeListInfoAsync(long productId, long registrationId, IApplicationContext context);
        Task<List<AttendeeListInfo>> GetAttendeeListInfosAsync(string checkinStatusType, bool isCheckinSynchronized, IApplicationContext context);
        Task<int> UpdateCheckInStatusAndSynchronizedAsync(IDictionary<AttendeeListInfo, CheckInRequest> checkIns, IApplicationContext context);
        Task<AttendeeListInfo> UpdateCheckInStatusAndSynchronizedAsync(long id, long registrationId, string status, bool isInDay, bool isCheckinSynchronized, IEnumerable<CheckInRequest> checkIns, IApplicationContext context);
        Task<bool> AnyAttendeeListInfoWithBibNumbByAttendeeListId(long id, string bibNumb, long? exceptRegistrationId, IApplicationContext context);
        long GetPotencialCheckins(long attendeeListId, IApplicationContext context);
        int GetCheckinsCount(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context);
        Task<Dictionary<string, int[]>> GetTypesAndCountOfTicketAsync(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context);
        IQueryable<AttendeeListInfo> GetGroupForBars(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context);
        Task<bool> AnyCheckedInAttendeeFromDate(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context);
        Task<bool> SaveProductVariants(long productId, IEnumerable<ProductVariant> productVariants, IApplicationContext context);
        /// <summary>
        /// CheckInViewModel calls Map first and passes its result to MapAttendeeListInfo, so the
        /// attendee rows are built against that list.
        /// </summary>
        AttendeeList Map(AttendeeListDto attendeeListDto, long productId);
        Task<IEnumerable<AttendeeListInfo>> MapAttendeeListInfo(AttendeeList attendeeList, IEnumerable<AttendeeListInfoDto> attendeeListInfoDtoList, IApplicationContext context);
        /// <summary>
        /// CheckInViewModel takes a null result to mean no list is stored yet, and then downloads
        /// the whole list instead of only the changes.
        /// </summary>
        Task<AttendeeList> FindItemsAsync(long? id, IApplicationContext context);
        /// <summary>
        /// Called with skip set to the number of rows already shown and take 50, so a page shorter
        /// than 50 tells the caller the list has ended.
        /// </summary>
        Task<IList<AttendeeListInfo>> GetAttendeeListInfosAsync(long productId, int skip, int take, IApplicationContext applicationContext, string searchString = "");
        /// <summary>
        /// CheckInViewModel calls this only on later downloads, after the changed rows are
        /// replaced. The stored date becomes the starting point of the next changes-since request.
        /// </summary>
        Task<int> UpdateLastUpdateDate(AttendeeList attendeeList, IApplicationContext context);
    }
}
