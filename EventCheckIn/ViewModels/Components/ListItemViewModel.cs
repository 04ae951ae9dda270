/*
 * Bindable list row with an untyped Id, a display name and a background colour, each set through
 * the base SetProperty.
 */
using EventCheckIn.ViewModels.Base;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components
{
    public class ListItemViewModel : BaseViewModel
    {
        private object _id;
        private string _name;
        private Color _backgroundColor;

        public object Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }
    }
}
