using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.ViewModels.Attendees;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EventCheckIn.DAL.Models.Repositories
{

    /// <summary>
    /// Repository for Waiver rows. A waiver is keyed by WaiverId and grouped by ProductId. Write
    /// methods return -1 for a null input or a missing row.
    /// </summary>
    public class WaiverRepository : IWaiverRepository
    {
        private readonly IApplicationContext _store;

        public WaiverRepository(IApplicationContext store)
        {
            _store = store;
        }

        /// <summary>
        /// Gets all waivers
        /// </summary>
        /// <returns>A list of waivers</returns>
        public async Task<IEnumerable<Waiver>> GetAllItemsAsync()
        {
            return await _store.WaiversProp.ToListAsync();
        }

        /// <summary>
        /// Gets all waivers
        /// </summary>
        /// <param name="context">DB context</param>
        /// <returns>A list of all waivers</returns>
        public async Task<IEnumerable<Waiver>> GetAllItemsAsync(IApplicationContext context)
        {
            return await context.WaiversProp.ToListAsync();
        }

        /// <summary>
        /// Maps WaiverDto to Waiver object
        /// </summary>
        /// <param name="waiverDto">The waiverDto object to be mapped to Waiver</param>
        /// <param name="productId">the productId that is referencing the Waiver</param>
        /// <returns>Waiver object from WaiverDto</returns>
        public Waiver Map(WaiverDto waiverDto, long productId)
        {
            // ProductId comes from the argument, not the DTO. ProductVariantIds must not be null.
            // The ids are joined with commas, so ids 12 and 3 give "12,3", and an empty list
            // gives "".
            return new Waiver
            {
                WaiverId = waiverDto.WaiverId,
                ProductId = productId,
                ErrorMessage = waiverDto.ErrorMessage,
                Name = waiverDto.Name,
                Content = waiverDto.Content,
                WaiverVersionId = waiverDto.WaiverVersionId,
                ProductVariantIds = string.Join(",", waiverDto.ProductVariantIds),
                AllVariants = waiverDto.AllVariants
            };
        }

        /// <summary>
        /// Maps WaiverDtos to Waiver objects
        /// </summary>
        /// <param name="waiverDtos">The waiverDto objects to be mapped to Waiver</param>
        /// <param name="productId">the productId that is referencing the Waiver</param>
        /// <returns>Waiver objects from WaiverDto</returns>
        public IEnumerable<Waiver> Map(IEnumerable<WaiverDto> waiverDtos, long productId)
        {
            // Every waiver gets the same productId, in input order. An empty input gives an empty
            // list.
            List<Waiver> waivers = new List<Waiver>();
            foreach (var waiverDto in waiverDtos)
            {
                waivers.Add(Map(waiverDto, productId));
            }
            return waivers;
        }

        /// <summary>
        /// Gets a waiver at Id
        /// </summary>
        /// <param name="id">Id to locate waiver</param>
        /// <returns>The waiver that was located at id</returns>
        public async Task<Waiver> GetAsync(long id)
        {
            // Matches on WaiverId, not on ProductId.
            return await _store.WaiversProp.Where(w => w.WaiverId == id).FirstOrDefaultAsync();
        }
        
        /// <summary>
        /// Gets a waiver at Id using a different context
        /// </summary>
        /// <param name="id">Id to locate waiver</param>
        /// <param name="context">The context describing the DB</param>
        /// <returns>The waiver that was located at id</returns>
        public async Task<Waiver> GetAsync(long id, IApplicationContext context)
        {
            return await context.WaiversProp.Where(w => w.WaiverId == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Adds a new waiver
        /// </summary>
        /// <param name="waiver">Waiver to be added</param>
        /// <returns>The number of records affected by the creation</returns>
        public async Task<int> CreateAsync(Waiver waiver)
        {
            if (waiver == null)
            {
                return -1;
            }
            _store.AddSpecialEntity(waiver);
            return await _store.SaveChangesAsync();
        }
        
        /// <summary>
        /// Edits an existing waiver
        /// </summary>
        /// <param name="waiver">Waiver to be edited</param>
        /// <returns>The number of records affected by the update</returns>
        public async Task<int> UpdateAsync(Waiver waiver)
        {
            if (waiver == null)
            {
                return -1;
            }
            // The fetched row only confirms the waiver exists. The caller's object, with all of
            // its fields, is what gets handed to UpdateEntitySpecial.
            var dbWaiver = await GetAsync(waiver.WaiverId);
            if (dbWaiver == null)
            {
                return -1;
            }
            _store.UpdateEntitySpecial(waiver);
            return await _store.SaveChangesAsync();
        }

        /// <summary>
        /// Saves a range of waivers
        /// </summary>
        /// <param name="waivers">The list of waivers to save</param>
        /// <returns>Number of records saved</returns>
        public async Task<int> SaveAsync(IEnumerable<Waiver> waivers)
        {
            // The whole range is committed in one save, and the result is the number of rows
            // written.
            _store.AddSpecialEntities(waivers);
            return await _store.SaveChangesAsync();
        }

        /// <summary>
        /// Deletes an existing waiver
        /// </summary>
        /// <param name="waiver">Waiver to be deleted</param>
        /// <returns>The number of records affected by the deletion</returns>
        public async Task<int> DeleteAsync(Waiver waiver)
        {
            if (waiver == null)
            {
                return -1;
            }
            _store.DeleteEntity(waiver);
            return await _store.SaveChangesAsync();
        }

        /// <summary>
        /// Deletes an existing waiver based on an id
        /// </summary>
        /// <param name="id">Id of waiver to be deleted</param>
        /// <returns>The number of records affected by the deletion</returns>
        public async Task<int> DeleteAsync(long id)
        {
            // Returns -1 when no waiver has this id.
            var waiver = await GetAsync(id);
            if (waiver != null)
            {
                _store.DeleteEntity(waiver);
                return await _store.SaveChangesAsync();
            }
            return -1;
        }

        /// <summary>
        /// Deletes all waivers from the database
        /// </summary>
        /// <returns>An int suggesting the number of rows affected by this query</returns>
        public async Task<int> DeleteAllWaiversAsync()
        {
            var waivers = await GetAllItemsAsync();
            foreach (var waiver in waivers)
            {
                _store.DeleteEntity(waiver);
            }
            // An empty table returns 1 without saving, so the result is positive both when rows
            // were removed and when there was nothing to remove.
            return waivers.Any() ? await _store.SaveChangesAsync() : 1;
        }

        /// <summary>
        /// Gets waivers at a product id
        /// </summary>
        /// <param name="productId">The id to be located</param>
        /// <returns>A list of Waivers located at id</returns>
        public async Task<IEnumerable<Waiver>> GetWaiverByProductId(long productId)
        {
            // Returns null, not an empty list, when the product has no waivers, so callers must
            // check for null. This takes two queries, a synchronous Any and then the list fetch.
            bool doesWaiverExist = _store.WaiversProp.Any(x => x.ProductId == productId);
            if (!doesWaiverExist)
            {
                return null;
            }
            return await _store.WaiversProp.Where(x => x.ProductId == productId).ToListAsync();
        }
        
        /// <summary>
        /// Gets waivers at a product id using a different context
        /// </summary>
        /// <param name="productId">The id to be located</param>
        /// <param name="context">The context where the DB resides</param>
        /// <returns>A list of Waivers located at id</returns>
        public async Task<IEnumerable<Waiver>> GetWaiverByProductId(long productId, IApplicationContext context)
        {
            // Same as the overload above, but both queries run against the given context.
            bool doesWaiverExist = context.WaiversProp.Any(x => x.ProductId == productId);
            if (!doesWaiverExist)
            {
                return null;
            }
            return await context.WaiversProp.Where(x => x.ProductId == productId).ToListAsync();
        }

        /// <summary>
        /// Gauges if there is waivers in the database at a specific product Id
        /// </summary>
        /// <param name="productId">The id to be located</param>
        /// <returns>Whether or not the waiver at id exists</returns>
        public bool Any(long productId)
        {
            // Runs synchronously against the database.
            return _store.WaiversProp.Any(x => x.ProductId == productId);
        }

        /// <summary>
        /// Deletes waiver(s) by product ID 
        /// </summary>
        /// <param name="productId">The product ID</param>
        /// <returns>Delete status</returns>
        public async Task<int> DeleteWaiverByProductId(long productId)
        {
            // This is a deferred query, not a list. It runs once for the loop and again for Any
            // below. That second run still finds the rows because the removals are not saved yet.
            var dbWaiver = _store
                .WaiversProp
                .Where(x => x.ProductId == productId);

            foreach (var w in dbWaiver)
            {
                _store.DeleteEntity(w);
            }

            // A product with no waivers returns 1 without saving, which matches
            // DeleteAllWaiversAsync on an empty table.
            return dbWaiver.Any() ? await _store.SaveChangesAsync() : 1;
        }
        
        /// <summary>
        /// Gauges if there is waivers in the database at a specific product Id using a different context
        /// </summary>
        /// <param name="productId">The id to be located</param>
        /// <param name="context">The context describing the DB</param>
        /// <returns>Whether or not the waiver at id exists</returns>
        public bool Any(long productId, IApplicationContext context)
        {
            // Same check as Any(productId), but against the given context.
            return context.WaiversProp.Any(x => x.ProductId == productId);
        }
    }
}
