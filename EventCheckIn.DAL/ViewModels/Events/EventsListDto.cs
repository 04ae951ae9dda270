/*
 * Holds one page of events with paging figures: page number and size, rows on this page, total
 * rows and total pages.
 */
using System.Collections.Generic;

namespace EventCheckIn.DAL.ViewModels.Events
{
    public class EventsListDto
    {
        public string ErrorMessage { get; set; }

        public long PageNumber { get; set; }

        public long PageSize { get; set; }

        public long Rows { get; set; }

        public long TotalRows { get; set; }

        public long TotalPages { get; set; }

        public List<EventDto> Events { get; set; }
    }
}
