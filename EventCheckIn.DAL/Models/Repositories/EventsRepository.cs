/*
 * Reads, writes and deletes Event rows and ProductCheckInSettings rows through an
 * IApplicationContext. Most operations come in two forms: one uses the context injected at
 * construction, and the other runs against a context passed in by the caller. Write methods stage
 * a change on the context and then return the result of SaveChangesAsync, or -1 when the input or
 * the stored row is missing. Map and MapProductImages build an Event, with its image list linked
 * back to it, from an EventDto so it can be handed to the create or update methods. The check-in
 * settings update changes a loaded row but leaves saving to the caller.
 */
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.DAL.ViewModels.Events;
using EventCheckIn.DAL.ViewModels.Products;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EventCheckIn.DAL.Models.Repositories
{
    public class EventsRepository : IEventsRepository
    {
        /// <summary>
        /// Context used by every overload that has no context parameter, including the deletes and
        /// CreateAsync(Event).
        /// </summary>
        private readonly IApplicationContext _store;
        private readonly Object _lockObject = new Object();

        public EventsRepository(IApplicationContext store)
        {
            _store = store;
        }

        public async Task<IEnumerable<Event>> GetAllItemsAsync()
        {
            return await _store.EventsProp.ToListAsync();
        }

        public async Task<IEnumerable<Event>> GetAllItemsAsync(IApplicationContext context)
        {
            return await context.EventsProp.ToListAsync();
        }

        public async Task<bool> IsEventsExist(long orgId, IApplicationContext context)
        {
            return await context.EventsProp.AnyAsync(e => e.OrgId == orgId);
        }

        /// <summary>
        /// Copies the DTO field by field, except IsUploadData, which is always set to false
        /// whatever the DTO holds.
        /// </summary>
        public Event Map(EventDto eventDto)
        {
            var e = new Event
            {
                EventId = eventDto.EventId,
                ErrorMessage = eventDto.ErrorMessage,
                RecaptchaResponseToken = eventDto.RecaptchaResponseToken,
                OrgId = eventDto.OrgId,
                Name = eventDto.Name,
                Description = eventDto.Description,
                Locale = eventDto.Locale,
                EventType = eventDto.EventType,
                EventCategory1 = eventDto.EventCategory1,
                EventCategory2 = eventDto.EventCategory2,
                EventCategory3 = eventDto.EventCategory3,
                EventTypeOtherDesc = eventDto.EventTypeOtherDesc,
                EventCategoryOtherDesc1 = eventDto.EventCategoryOtherDesc1,
                EventCategoryOtherDesc2 = eventDto.EventCategoryOtherDesc2,
                EventCategoryOtherDesc3 = eventDto.EventCategoryOtherDesc3,
                ProductId = eventDto.ProductId,
                Type = eventDto.Type,
                Location = eventDto.Location,
                ShowMap = eventDto.ShowMap,
                CustomLocation = eventDto.CustomLocation,
                StartDate = eventDto.StartDate,
                EndDate = eventDto.EndDate,
                TimeZone = eventDto.TimeZone,
                TimeZoneCode = eventDto.TimeZoneCode,
                Url = eventDto.Url,
                Quantity = eventDto.Quantity,
                Unlimited = eventDto.Unlimited,
                OrgRemitAccountId = eventDto.OrgRemitAccountId,
                OrgPaymentConnectId = eventDto.OrgPaymentConnectId,
                CurrencyCode = eventDto.CurrencyCode,
                AbsorptionType = eventDto.AbsorptionType,
                Live = eventDto.Live,
                Deleted = eventDto.Deleted,
                ImagesEnabled = eventDto.ImagesEnabled,
                FacebookLink = eventDto.FacebookLink,
                TwitterLink = eventDto.TwitterLink,
                InstagramLink = eventDto.InstagramLink,
                Searchable = eventDto.Searchable,
                ExternalRegistrationUrl = eventDto.ExternalRegistrationUrl,
                OrgName = eventDto.OrgName,
                OrgPrimaryEmail = eventDto.OrgPrimaryEmail,
                EventLogoUrl = eventDto.EventLogoUrl,
                EventBackgroundUrl = eventDto.EventBackgroundUrl,
                EventBackgroundBlur = eventDto.EventBackgroundBlur,
                BalanceDueDate = eventDto.BalanceDueDate,
                IsUploadData = false,
                CheckinManagerLock = eventDto.CheckinManagerLock
            };

            // The images are mapped only after the Event exists, because each image keeps a
            // reference to e and copies its EventId.
            e.ProductImages = MapProductImages(e, eventDto.ProductImages);

            return e;
        }

        public IEnumerable<ProductImage> MapProductImages(Event e, IEnumerable<ProductImageDto> productImagesDto)
        {
            // A null or empty DTO list gives null, not an empty list. ToList builds each
            // ProductImage once; for two DTOs on an event with EventId 7, it returns two images,
            // both with EventId 7 and Event set to e.
            return productImagesDto?.Any() == true ? productImagesDto.Select(pi => new ProductImage
            {
                ErrorMessage = pi.ErrorMessage,
                Id = pi.Id,
                ProductId = pi.ProductId,
                ImageUrl = pi.ImageUrl,
                Name = pi.Name,
                Sequence = pi.Sequence,
                EventId = e.EventId,
                Event = e
            }).ToList() : null;
        }

        public async Task<Event> GetAsync(long id)
        {
            // FirstOrDefaultAsync gives null when no Event has this id, and callers test for that
            // null.
            return await _store.EventsProp.Where(w => w.EventId == id).FirstOrDefaultAsync();
        }

        public async Task<Event> GetAsync(long id, IApplicationContext context)
        {
            return await context.EventsProp.Where(w => w.EventId == id).FirstOrDefaultAsync();
        }

        public async Task<Event> GetByProductAsync(long productId, IApplicationContext context)
        {
            return await context.EventsProp.Where(w => w.ProductId == productId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// A null event returns -1 without touching the store; otherwise the result is the value
        /// returned by SaveChangesAsync.
        /// </summary>
        public async Task<int> CreateAsync(Event e)
        {
            if (e != null)
            {
                _store.AddSpecialEntity(e);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> UpdateAsync(Event e)
        {
            return await UpdateAsync(e, _store);
        }

        /// <summary>
        /// The event is first looked up by EventId on the same context; if no row exists, nothing
        /// is staged and -1 is returned.
        /// </summary>
        public async Task<int> UpdateAsync(Event e, IApplicationContext context)
        {
            var eventModel = await GetAsync(e.EventId, context);
            if (eventModel != null)
            {
                context.UpdateEntitySpecial(e);
                return await context.SaveChangesAsync();
            }

            return -1;
        }

        /// <summary>
        /// Sets IsUploadData on the first event found for the product and saves it. A null
        /// productId or no matching event returns -1 and saves nothing.
        /// </summary>
        public async Task<int> UpdateAsync(long? productId, bool isUploadData, IApplicationContext context)
        {
            if (productId != null)
            {
                var e = await GetByProductAsync(productId.Value, context);
                if (e != null)
                {
                    e.IsUploadData = isUploadData;

                    context.UpdateEntity(e);
                    return await context.SaveChangesAsync();
                }
            }

            return -1;
        }

        public async Task<int> SaveChangesAsync()
        {
            return await _store.SaveChangesAsync();
        }

        public async Task<int> DeleteAsync(Event e)
        {
            if (e != null)
            {
                _store.DeleteEntity(e);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> DeleteAsync(long id)
        {
            var e = await GetAsync(id);
            if (e != null)
            {
                _store.DeleteEntity(e);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        /// <summary>
        /// Loads every event from the injected context and stages them all for deletion. With no
        /// events it returns 1 without saving, so 1 does not mean that one row was deleted.
        /// </summary>
        public async Task<int> DeleteAllEventsAsync()
        {
            var events = await GetAllItemsAsync();
            Console.WriteLine("Delete events count " + events.Count().ToString());
            _store.DeleteEntity(events);
            Console.WriteLine("Deleted events count " + events.Count().ToString());
            return events.Any() ? await _store.SaveChangesAsync() : 1;
        }
        
        /// <summary>
        /// Only stages the insert on the injected context; nothing is saved until SaveChangesAsync
        /// is called. The method has no await, so its task completes synchronously.
        /// </summary>
        public async Task AddAsyncSpecial(Event e)
        {
            Console.WriteLine("Insert event" + e.Name);
            this._store.AddSpecialEntity<Event>(e);
        }

        /// <summary>
        /// Deletes only the events whose OrgId matches. When the organisation has none, nothing is
        /// staged and 1 is returned without saving.
        /// </summary>
        public async Task<int> DeleteEventByOrgId(long orgId)
        {
            var events = await GetEventsByOrgId(orgId);
            Console.WriteLine("Deleting " );
            if (events.Any())
            {
                _store.DeleteSpecialEntity<IEnumerable<Event>>(events);
            }
            Console.WriteLine("Deleted ");
            return events.Any() ? await _store.SaveChangesAsync() : 1;
        }

        public async Task<IEnumerable<Event>> GetEventsByOrgId(long orgId)
        {
            return await _store.EventsProp.Where(x => x.OrgId == orgId).ToListAsync();
        }

        public async Task<IEnumerable<Event>> GetEventsByOrgId(long orgId, IApplicationContext context)
        {
            return await context.EventsProp.Where(x => x.OrgId == orgId).ToListAsync();
        }

        public async Task<IEnumerable<Event>> GetEventsByOrgIds(IEnumerable<long> orgIds, IApplicationContext context)
        {
            // EF Core turns the Contains on the local id list into an IN condition; an empty
            // orgIds list matches no rows and gives an empty result.
            return await context.EventsProp.Where(x => orgIds.Contains(x.OrgId)).ToListAsync();
        }

        //CheckIn ProductCheckInSettings
        public async Task<ProductCheckInSettings> GetCheckInSettingsByProductIdAsync(long productId, IApplicationContext context)
        {
            return await context.CheckInSettingsProp.Where(s => s.ProductId == productId).FirstOrDefaultAsync();
        }

        public async Task<ProductCheckInSettings> GetCheckInSettingsAsync(long id, IApplicationContext context)
        {
            return await context.CheckInSettingsProp.Where(w => w.Id == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// With isNoWaiver set, WaiverSign is forced to false before the insert. A null settings
        /// object returns -1, and isNoWaiver then has no effect.
        /// </summary>
        public async Task<int> CreateAsync(ProductCheckInSettings checkInSettings, bool isNoWaiver, IApplicationContext context)
        {
            if (isNoWaiver && checkInSettings != null)
            {
                checkInSettings.WaiverSign = false;
            }

            if (checkInSettings != null)
            {
                context.AddSpecialEntity(checkInSettings);
                return await context.SaveChangesAsync();
            }

            return -1;
        }

        /// <summary>
        /// The stored row is found by Id when one is set. An Id of 0 means the row is looked up by
        /// ProductId instead, so ProductId must then have a value. With no stored row it returns -1.
        /// </summary>
        public async Task<int> UpdateAsync(ProductCheckInSettings checkInSettings, bool isNoWaiver, IApplicationContext context)
        {
            ProductCheckInSettings checkInSettingsModel;

            if (checkInSettings.Id != 0)
            {
                checkInSettingsModel = await GetCheckInSettingsAsync(checkInSettings.Id, context);
            }
            else
            {
                // With Id 0 and a null ProductId, reading .Value throws InvalidOperationException
                // before any query runs.
                checkInSettingsModel = await GetCheckInSettingsByProductIdAsync(checkInSettings.ProductId.Value, context);
            }

            if (checkInSettingsModel == null)
            {
                return -1;
            }

            // With isNoWaiver set, the incoming WaiverSign value is ignored and the stored one is
            // cleared.
            if (isNoWaiver)
            {
                checkInSettingsModel.WaiverSign = false;
            }
            else
            {
                checkInSettingsModel.WaiverSign = checkInSettings.WaiverSign;
            }

            // Only WaiverSign, AssingingBibNumbers and RegistrationDetails are copied; the other
            // fields of the stored row keep their values. It returns 1 without calling
            // SaveChangesAsync, so the caller must save the context for the change to be written.
            checkInSettingsModel.AssingingBibNumbers = checkInSettings.AssingingBibNumbers;
            checkInSettingsModel.RegistrationDetails = checkInSettings.RegistrationDetails;
            return 1;
        }
    }
}
