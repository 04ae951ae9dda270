/*
 * Holds one setting as an untyped current value next to the value it started with, and a lock flag
 * next to the lock's starting state. IsLockVisible controls whether the lock is shown. The class
 * only stores these values; any comparison or reset against the initial values has to be done by
 * the code that uses it.
 */
using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.ViewModels.Components
{
    public class SettingOptionViewModel : BaseViewModel
    {
        private object _value;
        private object _initialValue;
        private bool _isLocked;
        private bool _isLockedInitialValue;
        private bool _isLockVisible;

        public object Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public object InitialValue
        {
            get => this._initialValue;
            set => SetProperty(ref _initialValue, value);
        }

        public bool IsLocked
        {
            get => _isLocked;
            set => SetProperty(ref _isLocked, value);
        }

        public bool IsLockedInitialValue
        {
            get => _isLockedInitialValue;
            set => SetProperty(ref _isLockedInitialValue, value);
        }

        public bool IsLockVisible
        {
            get => _isLockVisible;
            set => SetProperty(ref _isLockVisible, value);
        }
    }
}
