/*
 * Holds an event's name and description for one locale. EventLocalesDto groups these, but has only
 * an En_US property.
 */
namespace EventCheckIn.DAL.ViewModels.Events
{
    public class EventLocaleDto
    {
        public string ErrorMessage { get; set; }

        public string Locale { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool DefaultLocale { get; set; }
    }

    public class EventLocalesDto
    {
        public EventLocaleDto En_US { get; set; }
    }
}
