using EventCheckIn.Components;
using Xamarin.Forms;

namespace EventCheckIn.Views
{
    public partial class AttendeeProfilePage : global::EventCheckIn.CustomElements.OverrideBackButtonPage
    {
        private static DataTemplate CreateAttendeeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var c = new AttendeeItem();
                c.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
                return c;
            });
        }
    }
}
