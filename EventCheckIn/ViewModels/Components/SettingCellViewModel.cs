/*
 * Describes one row in a settings list: its text, colour, whether it shows an arrow and a border,
 * a target page and an action. Tapping runs GoOnPageCommand, which invokes Action; GoOnPage
 * separately pushes the target page with no source page and normal mode.
 */
using System.Windows.Input;

using EventCheckIn.Constants;
using EventCheckIn.Services;
using EventCheckIn.ViewModels.Base;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components
{
    public class SettingCellViewModel : BaseViewModel
    {
        /// <summary>
        /// Defaults give black text with the arrow and border shown until a caller changes them.
        /// </summary>
        private Color _color = Color.Black;
        private bool _isArrow = true;
        private bool _isBorder = true;
        private string _text;
        private PageConstants.Pages _page;
        private System.Action _action;

        /// <summary>
        /// A null Action makes the tap a no-op; the command runs Action, not GoOnPage, so Page
        /// alone does not navigate.
        /// </summary>
        public ICommand GoOnPageCommand => new Command(() => { Action?.Invoke(); });

        public bool IsBorder
        {
            get => _isBorder;
            set => SetProperty(ref _isBorder, value);
        }

        public bool IsArrow
        {
            get => _isArrow;
            set => SetProperty(ref _isArrow, value);
        }

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public PageConstants.Pages Page
        {
            get => _page;
            set => SetProperty(ref _page, value);
        }

        public System.Action Action
        {
            get => _action;
            set => SetProperty(ref _action, value);
        }

        private async System.Threading.Tasks.Task GoOnPage()
        {
            await NavigationService.PushAsync(new NavigationPushInfo
            {
                From = PageConstants.Pages.None,
                To = Page,
                Mode = NavigationMode.Normal,
            });
        }
    }
}
