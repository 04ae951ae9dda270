/*
 * A base view model that raises change notifications for bound properties. Each instance copies
 * sizing values from App.Current once, when it is built, and resolves the navigation service from
 * DependencyLocator. That means the locator's container must already be built before any derived
 * view model is created. Derived classes route their own setters through SetProperty, so a setter
 * raises PropertyChanged only when the stored value really changes.
 */
using EventCheckIn.Services.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EventCheckIn.ViewModels.Base
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region -- Private fields --
        /// <summary>
        /// Starts empty rather than null, so a bound title shows nothing until it is set.
        /// </summary>
        private string _title = string.Empty;
        private bool _isBusy;
        private bool _isEnabled = true;
        private bool _isVisible = true;

        private bool _isLoad;

        /// <summary>
        /// These values are copied in the constructor and are not kept in sync afterwards; a later
        /// change on App.Current reaches an existing view model only if the property is assigned
        /// again.
        /// </summary>
        private double _fs12;
        private double _fs14;
        private double _fs15;
        private double _fs17;
        private double _fs20;
        private double _fs25;

        private double _fss15;
        private double _fss17;
        private double _fss20;

        private double _buttonHeight;

        #endregion
        #region -- Protected fields --
        /// <summary>
        /// Set once in the constructor from the shared container, so every view model gets the same
        /// singleton instance.
        /// </summary>
        protected INavigationService NavigationService { get; set; }

        #endregion
        #region -- Public properties --

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public virtual bool IsLoad
        {
            get => _isLoad;
            set => SetProperty(ref _isLoad, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }


        /// <summary>
        /// Fixed glyph strings that views bind to directly; they never change, so they raise no
        /// notifications.
        /// </summary>
        public string SearchIco => "\uF002";

        public string ClearIco => "\uF00D";

        public string QRSquad => "\uF029";

        public double Fs12 
        { 
            get => _fs12; 
            set => SetProperty(ref _fs12, value); 
        }

        public double Fs14 
        { 
            get => _fs14; 
            set => SetProperty(ref _fs14, value); 
        }

        public double Fs15 
        { 
            get => _fs15;
            set => SetProperty(ref _fs15, value); 
        }

        public double Fs17 
        { 
            get => _fs17;
            set => SetProperty(ref _fs17, value); 
        }

        public double Fs20 
        {
            get => _fs20; 
            set => SetProperty(ref _fs20, value); 
        }

        public double Fs25
        {
            get => _fs25; 
            set => SetProperty(ref _fs25, value); 
        }


        public double Fss15 
        { 
            get => _fss15; 
            set => SetProperty(ref _fss15, value); 
        }

        public double Fss17 
        { 
            get => _fss17; 
            set => SetProperty(ref _fss17, value); 
        }

        public double Fss20 
        { 
            get => _fss20; 
            set => SetProperty(ref _fss20, value); 
        }

        public double ButtonHeight 
        { 
            get => _buttonHeight;
            set => SetProperty(ref _buttonHeight, value); 
        }

        #endregion
        #region -- Constructor --

        /// <summary>
        /// Each assignment goes through SetProperty, but no handler can be attached yet, so nothing
        /// is raised here.
        /// </summary>
        public BaseViewModel()
        {
            Fs12 = App.Current.Fs12;
            Fs14 = App.Current.Fs14;
            Fs15 = App.Current.Fs15;
            Fs17 = App.Current.Fs17;
            Fs20 = App.Current.Fs20;
            Fs25 = App.Current.Fs25;

            Fss15 = App.Current.Fss15;
            Fss17 = App.Current.Fss17;
            Fss20 = App.Current.Fss20;

            ButtonHeight = App.Current.ButtonHeight;

            // Resolving reads DependencyLocator.Container, which the DependencyLocator constructor
            // fills, so that constructor has to run first.
            NavigationService = DependencyLocator.Resolve<INavigationService>();
        }

        #endregion
        #region -- INotifyPropertyChanged implementation --

        /// <summary>
        /// Uses the default equality comparer, so a value equal to the stored one (for example 14.0
        /// over 14.0) returns false and raises nothing. Otherwise the value is stored, onChanged
        /// runs, and only then is the event raised, so listeners see the new value and whatever
        /// onChanged updated.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            System.Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
