/*
 * Shows a translucent green popup that closes itself about three seconds after it is created,
 * using a background task started by the constructor.
 */
using System;
using System.Threading.Tasks;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using System.Linq;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInSuccessPopup : PopupPage
    {
        public CheckInSuccessPopup()
        {
            InitializeComponent();
            // Alpha 0.6 lets the page beneath show through.
            BackgroundColor = Color.FromRgba(0.64, 0.98, 0.5, 0.6);
            // Every platform other than Android is locked to portrait.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            Task.Run(async () =>
            {
                await ClosePopup();
            });
        }
        public async Task ClosePopup()
        {
            DateTime startTime = DateTime.Now;
            // Spins on the clock instead of awaiting a delay, leaving once more than three seconds
            // have passed.
            do
            {
                TimeSpan timeDifference = DateTime.Now - startTime;
                if (timeDifference.TotalSeconds > 3)
                    break;
            } while (true);
            // Skips removal if the page has already left the popup stack.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.RemovePageAsync(this);
                }
        }
    }
}
