/*
 * Hands the bound WaiverItemViewModel a delegate that exports the drawn signature as PNG bytes, or
 * null when the pad is empty, so the view model can fetch it on demand.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WaiverItem : Xamarin.Forms.ContentView
    {
        public WaiverItem()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = (WaiverItemViewModel)BindingContext;
            vm.SignatureFromStream = async () =>
            {
                // A pad with no points gives null rather than an image of a blank signature.
                if(SignatureView.Points.Count() > 0)
                {
                    using Stream stream = await SignatureView.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png);
                    // The using declaration disposes the stream after the bytes are read.
                    return await ImageConverter.ReadFully(stream);
                }
                else
                {
                    return await Task.FromResult<byte[]>(null);
                }
            };
        }
    }
}
