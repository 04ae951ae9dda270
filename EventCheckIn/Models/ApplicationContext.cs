/*
 * Wraps a SQLite database in an Entity Framework Core context that the app reaches through
 * IApplicationContext. Private DbSets are exposed as IQueryable properties, some of which eagerly
 * include navigation collections. Callers mark entities Added, Modified or Deleted through the
 * helper methods and then call SaveChangesAsync, which writes the changes and detaches every
 * tracked entry, so the long-lived context keeps no tracked state between saves. Both constructors
 * apply pending migrations as soon as the context is built. One explicit transaction can span
 * several saves, and attendee rows can be paged either as a plain listing or through a multi-word
 * search.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.DAL;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.Models.Product;
using System.Threading;
using EventCheckIn.Interfaces;
using Microsoft.AppCenter.Analytics;

namespace EventCheckIn.Models
{
    public sealed class ApplicationContext : DbContext, IApplicationContext
    {
        #region
        /// <summary>
        /// Sets stay private so that outside code reads only through the properties below, several
        /// of which add Include calls. RelatedProductMapStrings is the one set left public.
        /// </summary>
        private DbSet<User> Users { get; set; }
        private DbSet<Adress> Adresses { get; set; }
        private DbSet<LocalCookie> LocalCookies { get; set; }
        private DbSet<Org> Orgs { get; set; }
        private DbSet<Permission> Permissions { get; set; }
        private DbSet<Event> Events { get; set; }
        private DbSet<ProductImage> ProductImages { get; set; }
        private DbSet<ProductCheckInSettings> CheckInSettings { get; set; }
        private DbSet<AttendeeList> AttendeeLists { get; set; }
        private DbSet<AttendeeListInfo> AttendeeListInfos { get; set; }
        private DbSet<Waiver> Waivers { get; set; }
        private DbSet<SignedWaivers> SignedWaivers { get; set; }
        private DbSet<RelatedProductMap> RelatedProductMaps { get; set; }
        public DbSet<RelatedProductMapString> RelatedProductMapStrings { get; set; }
        private DbSet<QuestionMap> QuestionMaps { get; set; }
        private DbSet<ProductVariant> ProductVariants { get; set; }
        private DbSet<RegistrantCheckIn> RegistrantCheckIns { get; set; }
        #endregion
        #region Special Single DB

        public IQueryable<User> UsersProp { get { return Users.AsQueryable(); } }

        public IQueryable<Adress> AdressesProp { get { return Adresses.AsQueryable(); } }
        /// <summary>
        /// Loads every attendee list into memory and then filters on the client. The result is null
        /// when no list has the given id.
        /// </summary>
        public async Task<AttendeeList> FindAttendeeListAsync(long? id)
        {

            Analytics.TrackEvent("FindAttendeeListAsync_Started");

            return AttendeeLists.ToList().FirstOrDefault(alp => alp.AttendeeListId == id);
        }

        /// <summary>
        /// These properties choose which navigation collections come back filled. The
        /// WithoutReference variants skip them, which keeps reads cheaper when the children are not
        /// needed.
        /// </summary>
        public IQueryable<Org> OrgsProp { get { return Orgs.Include(o => o.Permissions).Include(o => o.ProductAccessList).AsQueryable(); } }
        public IQueryable<Event> EventsProp { get { return Events.Include(e => e.ProductImages).AsQueryable(); } }
        public IQueryable<ProductImage> ProductImagesProp { get { return ProductImages.AsQueryable(); } }
        public IQueryable<LocalCookie> LocalCookiesProp { get { return LocalCookies.AsQueryable(); } }
        public IQueryable<Permission> PermissionsProp { get { return Permissions.AsQueryable(); } }
        public IQueryable<ProductCheckInSettings> CheckInSettingsProp { get { return CheckInSettings.AsQueryable(); } }
        public IQueryable<AttendeeList> AttendeeListsProp { get { return AttendeeLists.Include(al => al.AttendeeListInfos).AsQueryable(); } }
        public IQueryable<AttendeeListInfo> AttendeeListInfosProp { get { return AttendeeListInfos.Include(al => al.RegistrantCheckIns).Include(ali=>ali.QuestionAnswerMap).Include(ali => ali.RelatedProductMaps).AsQueryable(); } }
        public IQueryable<AttendeeListInfo> AttendeeListInfosWithoutReferenceProps { get { return AttendeeListInfos.AsQueryable(); } }
        /// <summary>
        /// AsNoTracking matters for contexts built with an explicit path, because query tracking
        /// stays on in those.
        /// </summary>
        public IQueryable<AttendeeList> AttendeeListWithoutReferenceProps { get { return AttendeeLists.AsNoTracking(); } }
        public IQueryable<Waiver> WaiversProp { get { return Waivers.AsQueryable(); } }
        public IQueryable<RegistrantCheckIn> RegistrantCheckInsProp { get { return RegistrantCheckIns.Include(rci => rci.SignedWaivers).AsQueryable(); } }
        public IQueryable<SignedWaivers> SignedWaiversProp { get { return SignedWaivers.AsQueryable(); } }
        public IQueryable<RelatedProductMap> RelatedProductMapsProps { get { return RelatedProductMaps.Include(rp => rp.RelatedProductMapStrings).AsQueryable(); } }
        public IQueryable<RelatedProductMapString> RelatedProductMapStringProps { get { return RelatedProductMapStrings.AsQueryable(); } }
        public IQueryable<QuestionMap> QuestionMapProps { get { return QuestionMaps.AsQueryable(); } }
        public IQueryable<ProductVariant> ProductVariantProps { get { return ProductVariants.AsQueryable(); } }
        #endregion
        /// <summary>
        /// The lock below guards the state-setting helpers that take it. The other helpers change
        /// state without it.
        /// </summary>
        private static readonly AsyncLock _lock = new AsyncLock();

        private readonly string _dbPath;
        private readonly object _lockObject = new object();

        public static readonly ILoggerFactory loggerFactory;

        public ApplicationContext()
        {
            // The path must be set before Migrate, because Migrate triggers OnConfiguring, which
            // reads _dbPath.
            _dbPath = DependencyService.Get<IDbPath>().GetDatabasePath("CheckInDatabase1");

            Database.Migrate();

            // Queries return untracked objects. With automatic change detection off, edits to
            // attached entities are written only if their state is set explicitly through the
            // helpers below.
            ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
            ChangeTracker.AutoDetectChangesEnabled = false;
        }

        public ApplicationContext(string dbPath)
        {
            _dbPath = dbPath;

            Database.Migrate();
            // This path keeps the default query tracking and only turns off automatic change
            // detection.
            ChangeTracker.AutoDetectChangesEnabled = false;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The database file lives at _dbPath, and SQLite creates it on first open if it is
            // missing.
            optionsBuilder.UseSqlite($"Filename={_dbPath}");
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {


            // Declares the one-to-many link between a list and its rows, with AttendeeList as the
            // back-reference on each row.
            modelBuilder.Entity<AttendeeList>()
           .HasMany(c => c.AttendeeListInfos)
           .WithOne(e => e.AttendeeList);


            base.OnModelCreating(modelBuilder);
        }

        /// <summary>
        /// Setting Deleted attaches an untracked instance, so the save issues a delete by key.
        /// </summary>
        public void DeleteEntity<TEntity>(TEntity entity) where TEntity : class
        {
            lock (_lockObject)
            {
                Entry(entity).State = EntityState.Deleted;
            }
        }

        public void DeleteEntity<TEntity>(IEnumerable<TEntity> entities) where TEntity : class
        {
            // Takes no lock. RemoveRange marks each entity Deleted, attaching it first if it is
            // untracked.
            Set<TEntity>().RemoveRange(entities);
        }

        public async Task UpdateEntityAsync<TEntity>(TEntity entity) where TEntity : class
        {
            // The state change runs on a thread-pool thread, and the await completes once the
            // state is set.
            await Task.Run(() => Entry(entity).State = EntityState.Modified);
        }

        public async Task AddEntityAsync<TEntity>(TEntity entity) where TEntity : class
        {
            await Task.Run(() => Entry(entity).State = EntityState.Added);
        }

        public void UpdateEntity<TEntity>(TEntity entity) where TEntity : class
        {
            Entry(entity).State = EntityState.Modified;
        }

        public void AddEntity<TEntity>(TEntity entity) where TEntity : class
        {
            Entry(entity).State = EntityState.Added;
        }

        /// <summary>
        /// The caller decides between insert and update. For example, passing true for a row
        /// already in the database yields an UPDATE, while passing false yields an INSERT, which
        /// fails if the key already exists.
        /// </summary>
        public void SaveEntity<TEntity>(bool entityIsExist, TEntity entity) where TEntity : class
        {
            lock (_lockObject)
            {
                Entry(entity).State = entityIsExist ? EntityState.Modified : EntityState.Added;
            }
        }

        /// <summary>
        /// Callers get the affected row count on success, and -1 after a concurrency conflict or
        /// an InvalidOperationException, when nothing was written.
        /// </summary>
        public async Task<int> SaveChangesAsync()
        {
            try
            {
                // Passing true accepts all changes on success. ConfigureAwait(false) lets the code
                // after this await, including the detach loop, run off the calling thread.
                var result = await base.SaveChangesAsync(true, default(CancellationToken)).ConfigureAwait(false);
                // Saved entities are let go, so that a later query's copy of the same row can be
                // updated or deleted through this long-lived context.
                foreach (var entry in ChangeTracker.Entries().ToList())
                {
                    entry.State = EntityState.Detached;
                }
                return result;
            }
            catch (InvalidOperationException exception)
            {
                App.TrackEvent("InvalidOperationException", new Dictionary<string, string> {
                        {"idn what", "write here" }
                    });
            }
            catch (DbUpdateConcurrencyException exception)
            {
                App.TrackEvent("DbUpdateConcurrencyException", new Dictionary<string, string> {
                        {"idn what", "write here" }
                    });

                // Every conflicting entry is let go with its local values kept, so a later save
                // does not meet the same conflict.
                foreach (var entry in exception.Entries)
                {
                    entry.State = EntityState.Detached;
                }

                return -1;
            }
            // Control reaches this point only when the InvalidOperationException handler falls
            // through. Entries stay tracked in that case.
            App.TrackEvent("Nothign", new Dictionary<string, string> {
                        {"idn what", "write here" }
                            });
            return -1;
        }

        /// <summary>
        /// The context holds one transaction at a time. Rollback and Commit end and dispose it, and
        /// do nothing if no transaction was started.
        /// </summary>
        IDbContextTransaction _iDbContextTransaction = null;
        public void StartTransaction()
        {
            // Saves made while this transaction is open run inside it until CommitTransaction or
            // RollBackTransaction is called.
            _iDbContextTransaction = Database.BeginTransaction();
        }

        public void RollBackTransaction()
        {
            _iDbContextTransaction?.Rollback();
            _iDbContextTransaction?.Dispose();
            _iDbContextTransaction = null;
        }


        public void CommitTransaction()
        {
            _iDbContextTransaction?.Commit();
            _iDbContextTransaction?.Dispose();
            _iDbContextTransaction = null;
        }

        public void AddSpecialEntities<TEntity>(IEnumerable<TEntity> entity) where TEntity : class
        {
            // AddRange marks each entity Added, along with any untracked entities reachable from
            // it.
            Set<TEntity>().AddRange(entity);
        }

        public void AddSpecialEntity<TEntity>(TEntity entity) where TEntity : class
        {
            // Related entities reachable from the instance that are not yet tracked are also
            // marked Added.
            Set<TEntity>().Add(entity);
        }

        /// <summary>
        /// The old rows are removed and saved first, so re-added rows never meet their own keys in
        /// one save.
        /// </summary>
        public async Task ReplaceEntitiesAsync<TEntity>(List<TEntity> storedRows, List<TEntity> rows) where TEntity : class
        {
            // With no stored rows, the delete and its extra save are skipped.
            if (storedRows.Any())
            {
                DeleteEntity<TEntity>(storedRows);
                await SaveChangesAsync();
            }

            AddSpecialEntities(rows);
            // Both saves report failure only through their -1 return values, and those values are
            // not passed back to the caller.
            await SaveChangesAsync();
        }

        public void UpdateEntitySpecial<TEntity>(TEntity entity) where TEntity : class
        {
            // Update walks the graph: entities with a set key become Modified, and those with an
            // unset generated key become Added.
            Set<TEntity>().Update(entity);
        }

        public void UpdateEntitySpecialDetached<TEntity>(TEntity entity) where TEntity : class
        {
            lock (_lockObject)
            {
                // Detaching first drops any state already tracked for this instance. Setting
                // Modified then re-attaches it with every property marked changed, so the
                // whole row is written on save. A failure, such as another tracked instance with
                // the same key, reaches the caller.
                Entry(entity).State = EntityState.Detached;
                Entry(entity).State = EntityState.Modified;
            }
        }

        public void UpdateEntitySpecialDetachedAfter<TEntity>(TEntity entity) where TEntity : class
        {
            lock (_lockObject)
            {
                // Uses the same detach-then-Modified sequence as UpdateEntitySpecialDetached.
                Entry(entity).State = EntityState.Detached;
                Entry(entity).State = EntityState.Modified;
            }
        }


        public void UpdateEntitySpecial1<TEntity>(TEntity entity) where TEntity : class
        {
            lock (_lockObject)
            {
                // Uses the same detach-then-Modified sequence, under the same lock.
                Entry(entity).State = EntityState.Detached;
                Entry(entity).State = EntityState.Modified;
            }
        }

        public void UpdateSpecialEntities<TEntity>(IEnumerable<TEntity> entity) where TEntity : class
        {
            // Applies Update's key-based Added or Modified choice to every entity in the sequence.
            Set<TEntity>().UpdateRange(entity);
        }

        public void DeleteSpecialEntity<TEntity>(TEntity entity) where TEntity : class
        {
            lock (_lockObject)
            {
                // Detaching first clears any earlier state, so the save deletes the row by key
                // whatever was tracked before.
                Entry(entity).State = EntityState.Detached;
                Entry(entity).State = EntityState.Deleted;
            }
        }

        public void DisableTracking()
        {
            // Turns change detection back off, so tracked property edits are no longer picked up
            // on their own.
            ChangeTracker.AutoDetectChangesEnabled = false;
        }

        public void EnableTracking()
        {
            // With detection on, SaveChanges scans tracked entities for property edits that were
            // never marked explicitly.
            ChangeTracker.AutoDetectChangesEnabled = true;
        }

        /// <summary>
        /// Leaving out skip starts at the first row. A blank search loads check-ins, answers and
        /// related products. The word search below uses AttendeeListInfos without these includes,
        /// so those collections are not loaded there. Both page in registration order, so a row
        /// re-saved by a check-in keeps its place.
        /// </summary>
        public async Task<IList<AttendeeListInfo>> GetAttendeeListInfosProp(long id, int skip = 0, int take = int.MaxValue,string searchString="" )
        {
            // If the included query throws, the exception is swallowed and control falls through
            // to the word search below with the blank string.
            if (string.IsNullOrWhiteSpace(searchString))
            {
                try
                {
                    return await AttendeeListInfosProp.Where(ali => ali.AttendeeListId == id).OrderBy(ali => ali.RegistrationId).Skip(skip).Take(take).ToListAsync();
                }
                catch (Exception)
                {
                }
            }

            // Splitting on single spaces means a double space yields an empty word.
            var newList = searchString.Split(' ');

            // Each pass adds one more Where clause, so every word must match at least one field.
            // For example, "ann smith" finds a row with FirstName "Anna" and LastName "Smith", but
            // not a row that matches only "smith".
            IQueryable<AttendeeListInfo> attendeesLists = AttendeeListInfos.AsQueryable();

            foreach (var word in newList)
            {
                // Lowercasing both sides makes the match case-insensitive. The optional fields are
                // checked for null before they are lowercased.
                attendeesLists=  attendeesLists.Where(ali => ali.AttendeeListId == id && (ali.Email.ToLower().Contains(word.ToLower()) || ali.FirstName.ToLower().Contains(word.ToLower()) ||
                ali.LastName.ToLower().Contains(word.ToLower()) || (ali.RegistrationNumber != null && ali.RegistrationNumber.ToLower().Contains(word.ToLower())) ||
                (ali.BibNumber != null && ali.BibNumber.ToLower().Contains(word.ToLower())) || (ali.TeamName != null && ali.TeamName.ToLower().Contains(word.ToLower()))));               
            }

            // Paging comes after all word filters, so skip and take count only the matching rows.
            return  await attendeesLists.OrderBy(ali => ali.RegistrationId).Skip(skip).Take(take).ToListAsync();
        }

        public async Task<bool> Any<TEntity>() where TEntity : class
        {
            // Reports whether the table for TEntity holds at least one row.
            return await EntityFrameworkQueryableExtensions.AnyAsync(Set<TEntity>());
        }

        public IApplicationContext CreateNewContext()
        {
            // The new context uses the parameterless constructor, so it takes the path from
            // DependencyService, runs migrations and turns off query tracking.
            return new ApplicationContext();
        }

        public void Detach<TEntity>(TEntity entity) where TEntity : class
        {
            // Stops tracking only this instance. Changes it had pending are not written by a later
            // save.
            Entry(entity).State = EntityState.Detached;
        }
    }
}
