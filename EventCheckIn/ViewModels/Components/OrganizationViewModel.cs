/*
 * Backs one organization choice with a circular checkbox, a highlight colour and a shadow. Setting
 * IsChecked to a new value keeps the checkbox in step and raises CheckedOrganizationEvent.
 * CheckCommand only selects: it highlights the row, checks it and hides the organizations list on
 * the host events page.
 */
using System;
using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components.SmallComponents;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components
{
    public class OrganizationViewModel : BaseViewModel
    {
        private string _organization;

        private bool _isChecked;

        private bool _isShadow;

        public event EventHandler CheckedOrganizationEvent;

        public bool IsFavorite { get; set; }

        public CircleCheckboxViewModel CircleCheckboxViewModel
        {
            get => _circleCheckBoxViewModel;
            set => SetProperty(ref _circleCheckBoxViewModel, value);
        }

        public string Organization
        {
            get => _organization;
            set => SetProperty(ref _organization, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Repeated assignments of the same value return here, so listeners see the event
                // only on a real change.
                if (_isChecked == value)
                    return;
                SetProperty(ref _isChecked, value);
                // The checkbox is created in its field initializer, so this line has an object to
                // update unless the property is later set to null.
                CircleCheckboxViewModel.IsCheck = value;
                CheckedOrganizationEvent?.Invoke(this, null);
            }
        }

        public bool IsShadow
        {
            get => _isShadow;
            set => SetProperty(ref _isShadow, value);
        }

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public long OrgId { get; set; }
        public ICommand CheckCommand
        {
            get => new Command(CheckFunc);
        }

        private CircleCheckboxViewModel _circleCheckBoxViewModel = new CircleCheckboxViewModel();

        private Color _color = Color.White;

        private void CheckFunc()
        {
            // Has no effect on a row that is already checked, so a tap never unchecks. The colour
            // and shadow are set before IsChecked, so they are already in place when
            // CheckedOrganizationEvent fires.
            if (IsChecked == false)
            {
                Color = Color.FromHex("#ECEFF1");
                IsShadow = true;
                IsChecked = true;
                App.CurrentHostEventsViewModel.IsOrganizationsVisible = false;
            }
        }
    }
}
