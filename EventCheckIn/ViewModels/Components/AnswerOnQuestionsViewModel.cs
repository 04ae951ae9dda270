using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.ViewModels.Components
{
    /// <summary>
    /// One question of the attendee's registration and the answer given, shown as "Name: Value".
    /// </summary>
    public class AnswerOnQuestionsViewModel : BaseViewModel
    {
        #region -- Private fields --
        private string _name;
        private string _value;

        #endregion
        #region -- Public properties --
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
        #endregion
    }
}
