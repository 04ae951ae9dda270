/*
 * Code-behind for an attendee details page. Once the XAML loads, four bindable layouts each get a
 * template that builds one item view per element and binds that view to the element. The hardware
 * back button is routed to the view model's command.
 */
using EventCheckIn.Components;
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeInformationPage : ContentPage
    {
        public AttendeeInformationPage()
        {
            InitializeComponent();
            // Field initializers run before the constructor body, so the templates already exist
            // here. InitializeComponent must come first so that the named layouts are not null.
            BindableLayout.SetItemTemplate(ItemsEvent, firstAttendeesTemplate);
            BindableLayout.SetItemTemplate(ItemsAttendee, secondAttendeesTemplate);
            BindableLayout.SetItemTemplate(AnswersAttendee, firstAnswersTemplate);
            BindableLayout.SetItemTemplate(AnswersCustom, secondAnswersTemplate);
            // The platform name is lowercased before the comparison, so portrait is locked on
            // every platform except Android.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

		protected override bool OnBackButtonPressed()
		{
            base.OnBackButtonPressed();
            var viewModel = BindingContext as AttendeeInformationViewModel;
            // Back navigation is handed to the view model's command.
            viewModel.BackButtonCommand.Execute(null);

            // Returning true marks the press as handled, which stops the page's default back
            // navigation.
            return true;
		}

        private readonly DataTemplate firstAttendeesTemplate = new DataTemplate(() =>
        {
            var item = new AttendeeItem();
            // The "." path binds the view's BindingContext to the whole collection element, not to
            // one of its properties.
            item.SetBinding(BindingContextProperty, new Binding("."));
            return item;
        });

        private readonly DataTemplate secondAttendeesTemplate = new DataTemplate(() =>
        {
            var item = new AttendeeItem();
            item.SetBinding(BindingContextProperty, new Binding("."));
            return item;
        });

        private readonly DataTemplate firstAnswersTemplate = new DataTemplate(() =>
        {
            var view = new AnswerOnQuestionsView();
            view.SetBinding(BindingContextProperty, new Binding("."));
            return view;
        });

        private readonly DataTemplate secondAnswersTemplate = new DataTemplate(() =>
        {
            var view = new AnswerOnQuestionsView();
            view.SetBinding(BindingContextProperty, new Binding("."));
            return view;
        });
	}
}
