/*
 * Reads and writes Org records through an IApplicationContext and builds Org entities, with their
 * Permission and ProductAccess children, from an OrgDto. It follows the cookie repository's
 * pattern: paired reads on the constructor's context or a caller's context, and writes that stage
 * a change and save at once, returning -1 or 0 when there is nothing to do. AddAsyncSpecial is the
 * exception: it only stages an add, so the caller must follow it with SaveChangesAsync. Orgs are
 * looked up by OId, except GetAsyncByOrgId, which matches OrgId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.ViewModels;
using Microsoft.EntityFrameworkCore;

namespace EventCheckIn.DAL.Models.Repositories
{
    public class OrgsRepository : IOrgsRepository
    {
        private readonly IApplicationContext _store;

        public OrgsRepository(IApplicationContext store)
        {
            _store = store;
        }

        public async Task<IEnumerable<Org>> GetAllItemsAsync()
        {
            return await _store?.OrgsProp?.ToListAsync();
        }

        public async Task<IEnumerable<Org>> GetAllItemsAsync(IApplicationContext context)
        {
            return await context?.OrgsProp?.ToListAsync();
        }

        /// <summary>
        /// Queries the caller's context, not _store, and is true when at least one org has this
        /// UserId.
        /// </summary>
        public async Task<bool> IsOrgsExist(long userId, IApplicationContext context)
        {
            return await context.OrgsProp.AnyAsync(o => o.UserId == userId);
        }

        /// <summary>
        /// Copies the scalar fields, with the DTO's Id going to OId, and creates the child lists
        /// only after the Org exists so each child can point back to it. The result is not added to
        /// any context.
        /// </summary>
        public Org Map(OrgDto orgDto)
        {
            var org = new Org
            {
                OId = orgDto.Id,
                ErrorMessage = orgDto.ErrorMessage,
                UserId = orgDto.UserId,
                Email = orgDto.Email,
                OrgId = orgDto.OrgId,
                RoleType = orgDto.RoleType,
                AllProducts = orgDto.AllProducts,
                Name = orgDto.Name,
                Favorite = orgDto.Favorite
            };
            org.Permissions = MapPermissions(org, orgDto.Permissions);
            org.ProductAccessList = MapProductAccess(org, orgDto.ProductAccessList);
            return org;
        }

        /// <summary>
        /// Each title becomes one Permission with a fresh Guid and a back-reference to org, so
        /// ["read","write"] yields two. Null or empty input returns null rather than an empty list,
        /// which leaves Org.Permissions null.
        /// </summary>
        public IEnumerable<Permission> MapPermissions(Org org, IEnumerable<string> permissionsDto)
        {
            if(permissionsDto != null && permissionsDto.Any())
            {
                return permissionsDto.Select(p => new Permission
                {
                    Id = System.Guid.NewGuid(), Title = p, Org = org
                }).ToList();
            }

            return null;
        }

        /// <summary>
        /// Follows the same rules as MapPermissions: a fresh Guid and a back-reference per title,
        /// and null for null or empty input.
        /// </summary>
        public IEnumerable<ProductAccess> MapProductAccess(Org org, IEnumerable<string> productAccessDto)
        {
            if(productAccessDto != null && productAccessDto.Any())
            {
                return productAccessDto.Select(p => new ProductAccess
                {
                    Id = System.Guid.NewGuid(), Title = p, Org = org
                }).ToList();
            }

            return null;
        }

        /// <summary>
        /// Matches OId, the value Map takes from the DTO's Id, not OrgId.
        /// </summary>
        public async Task<Org> GetAsync(long id)
        {
            return await _store.OrgsProp.Where(w => w.OId == id).FirstOrDefaultAsync();
        }

        public async Task<Org> GetAsync(long id, IApplicationContext context)
        {
            return await context.OrgsProp.Where(w => w.OId == id).FirstOrDefaultAsync();
        }

        public async Task<int> CreateAsync(Org org)
        {
            if (org != null)
            {
                _store.AddSpecialEntity(org);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> UpdateAsync(Org org)
        {
            // The existence check by OId runs on _store, so an org missing there returns -1
            // without saving.
            var orgExists = await GetAsync(org.OId);
            if (orgExists != null)
            {
                _store.UpdateEntitySpecial(org);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> DeleteAsync(Org org)
        {
            if (org != null)
            {
                _store.DeleteEntity(org);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> DeleteAsync(long id)
        {
            var org = await GetAsync(id);
            if (org != null)
            {
                _store.DeleteEntity(org);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        /// <summary>
        /// Hands the whole list to DeleteEntity in one call. When there are no orgs it returns 0
        /// rather than -1.
        /// </summary>
        public async Task<int> DeleteAllOrgsSpecialAsync()
        {
            var orgs = await GetAllItemsAsync();

            if (orgs != null && orgs.Any())
            {
                _store.DeleteEntity(orgs);
                return await _store.SaveChangesAsync();
            }

            return 0;
        }

        /// <summary>
        /// Stages the add on the thread pool without saving; nothing is written until
        /// SaveChangesAsync is called.
        /// </summary>
        public async Task AddAsyncSpecial(Org org)
        {
            await Task.Run(() => _store.AddEntity(org));
        }

        public async Task<int> SaveChangesAsync()
        {
            return await _store.SaveChangesAsync();
        }

        public async Task<Org> GetAsyncByOrgId(long orgId, IApplicationContext context)
        {
            // Matches OrgId instead of OId on the caller's context and returns null when no org
            // matches.
            return await context.OrgsProp.FirstOrDefaultAsync(x => x.OrgId == orgId);
        }
    }
}
