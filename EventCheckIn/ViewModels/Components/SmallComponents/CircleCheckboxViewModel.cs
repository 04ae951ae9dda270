/*
 * A bindable checkbox state that CheckCommand flips between checked and unchecked. The state
 * starts unchecked, and each run of the command raises one change notification.
 */
using EventCheckIn.ViewModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components.SmallComponents
{
    public class CircleCheckboxViewModel : BaseViewModel
    {
        #region -- Private fields --
        private bool _isCheck;

        #endregion
        #region -- Public properties --
        /// <summary>
        /// Each read of this property builds a new Command, so a binding that reads it twice gets
        /// two separate instances.
        /// </summary>
        public ICommand CheckCommand => new Command(ChangeCheckStatus);

        public bool IsCheck
        {
            get => _isCheck;
            set => SetProperty(ref _isCheck, value);
        }
        #endregion
        #region -- Private helpers --
        private void ChangeCheckStatus()
        {
            IsCheck = !IsCheck;
        }
        #endregion
    }
}
