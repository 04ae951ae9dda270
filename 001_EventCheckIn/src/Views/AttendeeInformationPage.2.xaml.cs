using EventCheckIn.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeInformationPage : ContentPage
    {
        /// <summary>
        /// Each list gets its own template. The factory runs for each row it builds, so every row
        /// gets a new view and no view instance is shared.
        /// </summary>
        private readonly DataTemplate firstAttendeesTemplate = new DataTemplate(() =>
        {
            var item = new AttendeeItem();
            // Path "." binds the whole item, not one of its properties.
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
