/*
 * Declares what the data layer needs from a database context: one IQueryable per stored entity
 * type, a few read helpers, generic add, update and delete calls, and save and transaction
 * control. Repository methods take an instance as a parameter, so the caller owns its lifetime.
 * CheckInViewModel opens a new ApplicationContext in a using block for each unit of work and
 * passes it in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.DAL.Models.Product;

namespace EventCheckIn.DAL.Contexts
{
    /// <summary>
    /// The local database as the repositories see it; the app's ApplicationContext implements it.
    /// </summary>
    public interface IApplicationContext
    {
        IQueryable<User> UsersProp { get; }
        IQueryable<LocalCookie> LocalCookiesProp { get; }
        IQueryable<Org> OrgsProp { get; }
        IQueryable<Event> EventsProp { get; }
        IQueryable<ProductCheckInSettings> CheckInSettingsProp { get; }
        IQueryable<AttendeeList> AttendeeListsProp { get; }
        IQueryable<AttendeeList> AttendeeListWithoutReferenceProps { get; }
        IQueryable<AttendeeListInfo> AttendeeListInfosProp { get; }
        /// <summary>
        /// CheckInViewModel counts unsynced check-ins through this set. When it needs check-ins,
        /// waivers and related product maps, it uses AttendeeListInfosProp with its own Include and
        /// ThenInclude calls.
        /// </summary>
        IQueryable<AttendeeListInfo> AttendeeListInfosWithoutReferenceProps { get; }
        IQueryable<Waiver> WaiversProp { get; }
        IQueryable<RegistrantCheckIn> RegistrantCheckInsProp { get; }
        IQueryable<RelatedProductMap> RelatedProductMapsProps { get; }
        IQueryable<RelatedProductMapString> RelatedProductMapStringProps { get; }
        IQueryable<ProductVariant> ProductVariantProps { get; }

        Task<AttendeeList> FindAttendeeListAsync(long? id);
        /// <summary>
        /// Skip, take and search text are passed together, so a caller asks for one page of a
        /// list's matching rows at a time.
        /// </summary>
        Task<IList<AttendeeListInfo>> GetAttendeeListInfosProp(long id, int skip, int take, string searchString);
        Task<bool> Any<TEntity>() where TEntity : class;

        void AddEntity<TEntity>(TEntity entity) where TEntity : class;
        /// <summary>
        /// CheckInViewModel stores a freshly mapped AttendeeList with AddSpecialEntity and calls
        /// SaveChangesAsync on the same context before any attendee rows are written.
        /// </summary>
        void AddSpecialEntity<TEntity>(TEntity entity) where TEntity : class;
        void AddSpecialEntities<TEntity>(IEnumerable<TEntity> entity) where TEntity : class;
        void UpdateEntity<TEntity>(TEntity entity) where TEntity : class;
        void UpdateEntitySpecial<TEntity>(TEntity entity) where TEntity : class;
        void UpdateEntitySpecialDetached<TEntity>(TEntity entity) where TEntity : class;
        void UpdateSpecialEntities<TEntity>(IEnumerable<TEntity> entity) where TEntity : class;
        void DeleteEntity<TEntity>(TEntity entity) where TEntity : class;
        void DeleteEntity<TEntity>(IEnumerable<TEntity> entities) where TEntity : class;
        void DeleteSpecialEntity<TEntity>(TEntity entity) where TEntity : class;

        Task<int> SaveChangesAsync();
        /// <summary>
        /// The transaction calls take no parameters, so any open transaction is held on the context
        /// instance itself.
        /// </summary>
        void StartTransaction();
        void RollBackTransaction();
        void CommitTransaction();
    }
}
