// Local stand-in for the NuGet package ZXing.Net.Mobile.Forms (ZXing.Net.Mobile.Forms.ZXingScannerView).
// There is no camera: a test plays the camera and hands in what it "decoded" (Scan / RaiseScanResult),
// and the view delivers it off the UI thread as the camera's analyzer thread would.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        private static readonly object Gate = new object();
        private static readonly List<ZXingScannerView> AttachedViews = new List<ZXingScannerView>();

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty ScanResultCommandProperty =
            BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView), null);

        public bool IsScanning
        {
            get { return (bool)GetValue(IsScanningProperty); }
            set { SetValue(IsScanningProperty, value); }
        }

        public bool IsAnalyzing
        {
            get { return (bool)GetValue(IsAnalyzingProperty); }
            set { SetValue(IsAnalyzingProperty, value); }
        }

        public bool IsTorchOn
        {
            get { return (bool)GetValue(IsTorchOnProperty); }
            set { SetValue(IsTorchOnProperty, value); }
        }

        public ICommand ScanResultCommand
        {
            get { return (ICommand)GetValue(ScanResultCommandProperty); }
            set { SetValue(ScanResultCommandProperty, value); }
        }

        // Scanner views currently in a visual tree (a page's scanner), newest last: a test finds the camera here.
        public static IReadOnlyList<ZXingScannerView> Attached
        {
            get
            {
                lock (Gate)
                {
                    return AttachedViews.ToArray();
                }
            }
        }

        // Delivers one decoded result as the scanner does, to ScanResultCommand, on the calling thread.
        public void RaiseScanResult(Result result)
        {
            var command = ScanResultCommand;
            if (command != null && command.CanExecute(result))
            {
                command.Execute(result);
            }
        }

        // Test hook playing the camera: a code with this text comes into view. It is delivered on a
        // thread-pool thread, and only while the view is scanning and analyzing; returns whether it was.
        public Task<bool> Scan(string text, BarcodeFormat format = BarcodeFormat.QR_CODE)
        {
            var result = new Result(text, Encoding.UTF8.GetBytes(text ?? string.Empty), new ResultPoint[0], format);
            return Task.Run(() =>
            {
                if (!IsScanning || !IsAnalyzing)
                {
                    return false;
                }
                RaiseScanResult(result);
                return true;
            });
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            lock (Gate)
            {
                AttachedViews.Remove(this);
                if (Parent != null)
                {
                    AttachedViews.Add(this);
                }
            }
        }
    }
}
