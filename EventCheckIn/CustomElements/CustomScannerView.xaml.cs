/*
 * Subclass of the ZXing Forms scanner view with compiled XAML; its constructor does no setup of
 * its own.
 */
using System.Threading;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace EventCheckIn.CustomElements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomScannerView : ZXingScannerView
    {
        private static SemaphoreSlim semaphore;

        public CustomScannerView()
        {
        }
    }
}
