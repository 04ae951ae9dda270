/*
 * Content page carrying a back-button override flag (false by default), a back-button title and a
 * settable custom back action. Its constructor publishes the page through MessagingCenter under
 * "GetPage" before any subclass constructor or XAML has set these values.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.CustomElements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverrideBackButtonPage : ContentPage
    {
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
            BindableProperty.Create("EnableBackButtonOverride", typeof(bool), typeof(OverrideBackButtonPage), false);

        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.Create("BackButtonTitle", typeof(string), typeof(OverrideBackButtonPage));

        public OverrideBackButtonPage()
        {
            // Subscribers must register with sender type object and argument type
            // OverrideBackButtonPage to receive it.
            MessagingCenter.Send<object, OverrideBackButtonPage>(this, "GetPage", this);
        }

        public Action CustomBackButtonAction { get; set; }

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        public string BackButtonTitle
        {
            get { return (string)GetValue(BackButtonTitleProperty); }
            set { SetValue(BackButtonTitleProperty, value); }
        }
    }
}
