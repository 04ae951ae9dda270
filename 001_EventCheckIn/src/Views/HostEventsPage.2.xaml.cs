using AiForms.Effects;
using EventCheckIn.Components;
using EventCheckIn.Interfaces;
using Microcharts;
using Microcharts.Forms;
using Refractored.XamForms.PullToRefresh;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    public partial class HostEventsPage : ContentPage
    {
        // Item template for the host's events: an event card bound to the item itself.
        private DataTemplate CreateEventTemplate()
        {
            // The factory runs once per realized cell, so each item gets its own Event card; a
            // single shared instance would be reparented across cells.
            return new DataTemplate(() =>
            {
                var eventView = new Event();
                // Binding to "." passes the whole item, not a property, so the card reads all
                // fields from the event it displays.
                eventView.SetBinding(BindingContextProperty, new Binding("."));
                return eventView;
            });
        }

        // Item template for the host's organizations: an organization card bound to the item itself.
        private DataTemplate CreateOrganizationTemplate()
        {
            return new DataTemplate(() =>
            {
                var organizationView = new Organization();
                // Same whole-item binding as the event card; the organization card takes its data
                // from the item itself.
                organizationView.SetBinding(BindingContextProperty, new Binding("."));
                return organizationView;
            });
        }
    }
}
