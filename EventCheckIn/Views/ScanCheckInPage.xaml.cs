using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanCheckInPage : ContentPage
    {
        /// <summary>
        /// Counts how many times the page has disappeared. OnDisappearing uses it so that
        /// App.IsStart is reset on the second disappearance and not on the first.
        /// </summary>
        private int disappearingCount;
        /// <summary>
        /// Cleared on the first OnAppearing where App.IsStart is false. After that, OnAppearing
        /// returns before reaching it.
        /// </summary>
        private bool isFirstAppearing = true;

        public ScanCheckInPage()
        {
            InitializeComponent();

            // The comparison is lower-cased, so "Android" matches and that platform keeps free
            // rotation. Every other platform is locked to portrait.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }

            // The view model must already be set by the XAML through InitializeComponent, because
            // its ScanCommand is read below.
            var viewModel = this.BindingContext as ScanChekInViewModel;

            // The scanner is built in code and starts analyzing at once. Each decoded result is
            // passed to the view model's ScanCommand.
            var scannerView = new ZXing.Net.Mobile.Forms.ZXingScannerView()
            {
                AutomationId = "zxingScannerView",
                IsAnalyzing = true,
                IsVisible = true,
                IsScanning = true,
                ScanResultCommand = viewModel.ScanCommand
            };

            scannerView.BindingContext = viewModel;
            // The torch follows the view model's IsTorch, so setting IsTorch to false in
            // OnDisappearing switches the light off.
            scannerView.SetBinding(ZXing.Net.Mobile.Forms.ZXingScannerView.IsTorchOnProperty, new Binding("IsTorch"));

            CameraGrid.Children.Add(scannerView);

            // Each of the three handlers runs at most once, because it unsubscribes itself. A
            // message from AttendeeIdViewModel rebuilds the scanner, while the other two senders
            // only remove it.
            MessagingCenter.Subscribe<AttendeeIdViewModel>(this, "ReloadCamera", (sender) =>
            {
                ReloadCamera(viewModel);
                MessagingCenter.Unsubscribe<AttendeeIdViewModel>(this, "ReloadCamera");
            });

            MessagingCenter.Subscribe<AttendeeInformationViewModel>(this, "ReloadCamera", (sender) =>
            {
                ReloadCamera(viewModel,true);
                MessagingCenter.Unsubscribe<AttendeeInformationViewModel>(this, "ReloadCamera");
            });

            MessagingCenter.Subscribe<ScanChekInViewModel>(this, "ReloadCamera", (sender) =>
            {
                ReloadCamera(viewModel, true);
                MessagingCenter.Unsubscribe<ScanChekInViewModel>(this, "ReloadCamera");
            });
        }

        /// <summary>
        /// When isDeleteCameraView is true, the grid is emptied and no scanner is added. When it is
        /// false, a new scanner with the same settings is added in both branches, so the grid ends
        /// with exactly one.
        /// </summary>
        void ReloadCamera(ScanChekInViewModel viewModel, bool isDeleteCameraView = false)
        {
            if (isDeleteCameraView)
            {
                CameraGrid.Children.Clear();
                return;
            }
            if (CameraGrid.Children.Count == 0)
            {
                var scannerView = new ZXing.Net.Mobile.Forms.ZXingScannerView()
                {
                    AutomationId = "zxingScannerView",
                    IsAnalyzing = true,
                    IsVisible = true,
                    IsScanning = true,
                    ScanResultCommand = viewModel.ScanCommand
                };

                scannerView.BindingContext = viewModel;
                scannerView.SetBinding(ZXing.Net.Mobile.Forms.ZXingScannerView.IsTorchOnProperty, new Binding("IsTorch"));

                CameraGrid.Children.Add(scannerView);
            }
            else
            {
                // Example: the grid holds one old scanner, so it is cleared first and then one new
                // scanner is added, leaving a count of 1 rather than 2.
                CameraGrid.Children.Clear();
                var scannerView = new ZXing.Net.Mobile.Forms.ZXingScannerView()
                {
                    AutomationId = "zxingScannerView",
                    IsAnalyzing = true,
                    IsVisible = true,
                    IsScanning = true,
                    ScanResultCommand = viewModel.ScanCommand
                };

                scannerView.BindingContext = viewModel;
                scannerView.SetBinding(ZXing.Net.Mobile.Forms.ZXingScannerView.IsTorchOnProperty, new Binding("IsTorch"));

                CameraGrid.Children.Add(scannerView);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (this.BindingContext as ScanChekInViewModel).IsTorch = false;
            // App.IsStart is reset only on the second disappearance, when disappearingCount is 1;
            // later ones only increment disappearingCount.
            if (disappearingCount == 1)
            {
                App.IsStart = false;
            }

            disappearingCount++;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The invalid-QR flag is reset on every appearance, before the App.IsStart check can
            // return early.
            App.IsInvalidQR = false;

            // While App.IsStart is true, isFirstAppearing stays unchanged.
            if (App.IsStart)
                return;

            if (!isFirstAppearing)
                return;
            else
                isFirstAppearing = false;
        }
    }
}
