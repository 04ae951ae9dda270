using EventCheckIn.Components;
using Xamarin.Forms;

namespace EventCheckIn.Views
{
    public partial class CheckInPage
    {
        /// <summary>
        /// Each read of this property builds a new DataTemplate.
        /// </summary>
        private DataTemplate IosItemTemplate => new DataTemplate(() =>
        {
            var item = new CheckInItemForiOS();
            // An empty Binding passes the cell's whole item down as the row view's BindingContext.
            item.SetBinding(BindingContextProperty, new Binding());
            return new ViewCell { View = item };
        });

        private DataTemplate AndroidItemTemplate => new DataTemplate(() =>
        {
            var item = new CheckInItemForAndroid();
            item.SetBinding(BindingContextProperty, new Binding());
            return new ViewCell { View = item };
        });
    }
}
