/*
 * Bindable menu entry holding an image string, a font family for it, the command to run and a
 * selected flag, all set through the base SetProperty. Nothing here runs the command or changes
 * the selection; whatever binds to the item does that.
 */
using System.Windows.Input;

using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.ViewModels.Components
{
    public class MenuItemViewModel : BaseViewModel
    {
        string _image;

        string _fontFamily;

        public string FontFamily
        {
            get => _fontFamily;
            set
            {
                SetProperty(ref _fontFamily, value);
            }
        }

        public string Image
        {
            get => _image;
            set
            {
                SetProperty(ref _image, value);
            }
        }

        ICommand _command;

        public ICommand Command
        {
            get => _command;
            set
            {
                SetProperty(ref _command, value);
            }
        }

        bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }
    }
}
