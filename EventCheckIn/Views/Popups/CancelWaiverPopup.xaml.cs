/*
 * Popup page that shows a localized cancel-waiver confirmation text and, outside Android, locks
 * the screen to portrait when constructed.
 */
namespace EventCheckIn.Views.Popups
{
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelWaiverPopup : PopupPage
    {
        public CancelWaiverPopup()
        {
            // Must run first, because it creates the XAML-named Description label used below.
            InitializeComponent();

            Description.Text = AppResources.CancelWaiverPopup_AreYouSure;

            // The platform name is lowercased so the check ignores case.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
    }
}
