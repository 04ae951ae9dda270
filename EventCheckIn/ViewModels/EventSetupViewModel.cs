/*
 * Runs the event set-up screen, where check-in options are shown, edited, locked and saved for the
 * current event's product. The constructor builds four option rows with defaults. When the event
 * has a product, it starts InitAsync, which reads the user's org role, waiver presence, stored or
 * server settings and then the product variant list. Each row's PropertyChanged leads to
 * SetUpdateIsEnabled, which compares current values with a stored baseline; _isAutomaticSetup
 * silences this while code, not the user, sets values. UpdateSettingsAsync saves the edits locally
 * and to the server and then resets the baseline. StartCheckInAsync copies the stored settings
 * into App statics before navigating.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.DAL.Models.Product;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.Views;
using EventCheckIn.Views.Popups;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels {
	public class EventSetupViewModel : BaseViewModel {
		private readonly IAttendeesRepository _attendeesRepository;
		private readonly IEventsRepository _eventsRepository;

		private readonly IWaiverRepository _waiverRepository;

		private readonly IOrgsRepository _orgsRepository;

		private readonly IProductsApiService _productsApiService;

		private readonly IAdminApiService _adminApiService;

		/// <summary>
		/// Working settings record. InitValues reads it. InitCheckInSettingsAsync,
		/// UpdateSettingsAsync and StartCheckInAsync replace it, and StartCheckInAsync can leave it
		/// null when no row is stored.
		/// </summary>
		private ProductCheckInSettings _checkInSettings;

		/// <summary>
		/// True while code writes option rows, so OnSettingOptionChanged skips recomputing
		/// IsUpdateEnabled. It starts true, so the constructor's own assignments never count as
		/// edits.
		/// </summary>
		private bool _isAutomaticSetup = true;

		/// <summary>
		/// Product variant selections count as unchanged when both are null, or when both arrays
		/// are set and match element by element. StoreProductVariantsValue sorts before storing, so the same
		/// set picked in another order still compares equal.
		/// </summary>
		private bool ProductVariantsValueIsInitial =>
			(ProductVariants.InitialValue == null && ProductVariants.Value == null) ||
			(ProductVariants.Value != null && ProductVariants.InitialValue != null &&
			 ((string[])ProductVariants.Value).SequenceEqual((string[])ProductVariants.InitialValue));

		private bool _isNoWaiver;

		private string _waiverSignWarningText;

		/// <summary>
		/// Switched to None when the variants row is disabled, so the selection cannot be changed.
		/// </summary>
		private SelectionMode _productVariantsSelectionMode = SelectionMode.Multiple;

		public SettingOptionViewModel RegistrationDetails { get; set; }

		public SettingOptionViewModel AssingingBibNumbers { get; set; }

		public SettingOptionViewModel WaiverSign { get; set; }

		public SettingOptionViewModel ProductVariants { get; set; }

		public ObservableCollection<ListItemViewModel> ProductVariantsCollection { get; set; }

		public ObservableCollection<object> SelectedProductVariantsCollection { get; set; }

		public bool IsNoWaiver {
			get => _isNoWaiver;
			set => SetProperty(ref _isNoWaiver, value);
		}

		public string WaiverSignWarningText {
			get => _waiverSignWarningText;
			set => SetProperty(ref _waiverSignWarningText, value);
		}

		public  SelectionMode ProductVariantsSelectionMode {
			get => _productVariantsSelectionMode;
			set => SetProperty(ref _productVariantsSelectionMode, value);
		}

		private bool _isEditEnabled = true;

		public bool IsEditEnabled {
			get => _isEditEnabled;
			set => SetProperty(ref _isEditEnabled, value);
		}

		private bool _isUpdateEnabled;

		public bool IsUpdateEnabled {
			get => _isUpdateEnabled;
			set => SetProperty(ref _isUpdateEnabled, value);
		}

		private bool _isStartCheckInEnabled = true;

		public bool IsStartCheckInEnabled {
			get => _isStartCheckInEnabled;
			set => SetProperty(ref _isStartCheckInEnabled, value);
		}

		private  bool _isSwitchUserIsVisible;

		public bool IsSwitchUserIsVisible {
			get => _isSwitchUserIsVisible;
			set => SetProperty(ref _isSwitchUserIsVisible, value);
		}

		private  string _roleType;

		public string RoleType {
			get => _roleType;
			set => SetProperty(ref _roleType, value);
		}

		/// <summary>
		/// Case-sensitive match; a null RoleType, as before InitAsync finds the org, gives false.
		/// </summary>
		public bool RoleTypeIsManager => RoleType == "MANAGER" || RoleType == "OWNER";

		/// <summary>
		/// Each read of these command properties creates a new Command instance.
		/// </summary>
		public ICommand RegDetailsIsLockedToggleCommand => new Command(() =>
			RegistrationDetails.IsLocked = !RegistrationDetails.IsLocked);

		public ICommand AttendeeNumIsLockedToggleCommand => new Command(() =>
			AssingingBibNumbers.IsLocked = !AssingingBibNumbers.IsLocked);

		public ICommand WaiverSignIsLockedToggleCommand => new Command(() =>
			WaiverSign.IsLocked = !WaiverSign.IsLocked);

		public ICommand ProductVariantsIsLockedToggleCommand => new Command(() =>
			ProductVariants.IsLocked = !ProductVariants.IsLocked);

		public ICommand SwitchUserCommand => new Command(async () =>
			await PopupNavigation.Instance.PushAsync(new LogoutPopup()));

		public ICommand StartCheckInCommand => new Command(async () => await StartCheckInAsync());

		/// <summary>
		/// IsMenuActive is set after the save even when it failed, because UpdateSettingsAsync
		/// catches its own errors.
		/// </summary>
		public ICommand UpdateSettingsCommand => new Command(async () => {
			await UpdateSettingsAsync();
			((App)Application.Current).IsMenuActive = true;
		});

		public ICommand BackButtonCommand => new Command(BackButtonPopups);

		public void BackButtonPopups() {
			if (App.IsAfterEvent) {
				MenuPage.ViewModel.GoToHostEventsCommand.Execute(null);
			} else {
				MenuPage.ViewModel.GoToCheckInCommand.Execute(null);
			}
		}

		public EventSetupViewModel() {
			App.CurrentEventSetupViewModel = this;
			Title = "Event Set-Up";
			_attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();
			_eventsRepository = DependencyLocator.Resolve<IEventsRepository>();
			_waiverRepository = DependencyLocator.Resolve<IWaiverRepository>();
			_orgsRepository = DependencyLocator.Resolve<IOrgsRepository>();
			_productsApiService = DependencyLocator.Resolve<IProductsApiService>();
			_adminApiService = DependencyLocator.Resolve<IAdminApiService>();

			// Defaults: the three options on, nothing locked, no variants. They stand when neither
			// the server nor the local store has settings.
			_checkInSettings = new ProductCheckInSettings { RegistrationDetails = true, AssingingBibNumbers = true, WaiverSign = true };

			RegistrationDetails = new SettingOptionViewModel();
			// Value and InitialValue start equal, so no row counts as changed.
			RegistrationDetails.Value = RegistrationDetails.InitialValue = _checkInSettings.RegistrationDetails;
			RegistrationDetails.PropertyChanged += OnSettingOptionChanged;

			AssingingBibNumbers = new SettingOptionViewModel();
			AssingingBibNumbers.Value = AssingingBibNumbers.InitialValue = _checkInSettings.AssingingBibNumbers;
			AssingingBibNumbers.PropertyChanged += OnSettingOptionChanged;

			WaiverSign = new SettingOptionViewModel();
			WaiverSign.Value = WaiverSign.InitialValue = _checkInSettings.WaiverSign;
			WaiverSign.PropertyChanged += OnSettingOptionChanged;

			// Hidden until InitProductVariantsAsync finds at least one variant.
			ProductVariants = new SettingOptionViewModel {
				IsVisible = false
			};
			ProductVariants.PropertyChanged += OnSettingOptionChanged;

			ProductVariantsCollection = new ObservableCollection<ListItemViewModel>();
			SelectedProductVariantsCollection = new ObservableCollection<object>();

			MenuPage.ViewModel.CurrentItemNumb = -2;

			if (App.CurrentEventViewModel?.ProductId != null) {
				_checkInSettings.ProductId = App.CurrentEventViewModel.ProductId;
				// InitAsync runs on a pool thread and is not awaited, so the screen shows the
				// defaults until loading finishes. Its errors are caught inside it.
				Task.Run(InitAsync);
			}

			((App)Application.Current).IsMenuActive = true;
		}

		private void OnSettingOptionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if (!_isAutomaticSetup) {
				SetUpdateIsEnabled();
			}
		}

		/// <summary>
		/// Order matters: IsNoWaiver and RoleType must be known before the settings are saved and
		/// InitValues applies them. For example, with CheckinManagerLock set and role "STAFF",
		/// switch-user shows, start is disabled, editing is disabled and the method returns early,
		/// so the rows keep the constructor defaults; finally still clears IsLoad.
		/// </summary>
		private async Task InitAsync() {
			try {
				IsLoad = true;

				await WaiverViewModel.LoadWaiversAsync(App.CurrentEventViewModel.ProductId.Value);

				using (var context = new ApplicationContext()) {
					var org = await _orgsRepository.GetAsyncByOrgId(App.CurrentEventViewModel.OrgId, context);
					if (org != null) {
						RoleType = org.RoleType;
					}
					
					if (App.CurrentEventViewModel.CheckinManagerLock) {
						IsSwitchUserIsVisible = true;

						SetStartCheckInIsEnabled(false);

						if (!RoleTypeIsManager) {
							IsEditEnabled = false;
							return;
						}
					}
					else if (RoleTypeIsManager) {
						IsSwitchUserIsVisible = true;
					}

					// Set before InitCheckInSettingsAsync, because the repository create/update
					// calls and InitValues read IsNoWaiver.
					App.IsNoWaiverOnThisEvent = IsNoWaiver = !_waiverRepository.Any(
						App.CurrentEventViewModel.ProductId.Value,
						context);
				}

				await InitCheckInSettingsAsync();
				InitValues();
				
				// The missing-waiver text takes precedence; the locked text shows only when
				// waivers exist but the row is disabled.
				if (IsNoWaiver) {
					WaiverSignWarningText =
						AppResources.EventSetupPage_ThisEventDoesNotHaveWaivers;
				}
				else if (WaiverSign.IsEnabled == false) {
					WaiverSignWarningText = AppResources.EventSetupPage_LockedByManager;
				}

				await InitProductVariantsAsync();
			}
			catch (Exception e) {
				Crashes.TrackError(e);
			}
			finally {
				IsLoad = false;
			}
		}
		
		/// <summary>
		/// The check-in and stats menu entries and the start button are switched together.
		/// </summary>
		private void SetStartCheckInIsEnabled(bool isEnabled)
		{
			App.CurrentMenuViewModel.CheckInContext.IsEnabled = isEnabled;
			App.CurrentMenuViewModel.StatsContext.IsEnabled = isEnabled;
			IsStartCheckInEnabled = isEnabled;
		}

		/// <summary>
		/// The three boolean rows are compared by casting Value and InitialValue to bool; variants
		/// use ProductVariantsValueIsInitial. For example, turning WaiverSign off and on again
		/// leaves Value equal to InitialValue, so the button is disabled again unless another row
		/// differs.
		/// </summary>
		private void SetUpdateIsEnabled() {
			var regDIsValueChanged = (bool)RegistrationDetails.Value != (bool)RegistrationDetails.InitialValue;
			var regDIsLockedIsChanged = RegistrationDetails.IsLocked != RegistrationDetails.IsLockedInitialValue;
			var assingingBibNumbersIsValueChanged = (bool)AssingingBibNumbers.Value != (bool)AssingingBibNumbers.InitialValue;
			var assingingBibNumbersIsLockedIsChanged = AssingingBibNumbers.IsLocked != AssingingBibNumbers.IsLockedInitialValue;
			var waiverSignIsValueChanged = (bool)WaiverSign.Value != (bool)WaiverSign.InitialValue;
			var waiverSignIsLockedIsChanged = WaiverSign.IsLocked != WaiverSign.IsLockedInitialValue;
			var productVariantsIsLockedIsChanged = ProductVariants.IsLocked != ProductVariants.IsLockedInitialValue;

			IsUpdateEnabled = regDIsValueChanged ||
			                  regDIsLockedIsChanged ||
			                  assingingBibNumbersIsValueChanged ||
			                  assingingBibNumbersIsLockedIsChanged ||
			                  waiverSignIsValueChanged ||
			                  waiverSignIsLockedIsChanged ||
			                  !ProductVariantsValueIsInitial ||
			                  productVariantsIsLockedIsChanged;
		}

		#region Set Up option values

		private async Task InitCheckInSettingsAsync() {
			// Online, the settings the event has on the server replace the stored ones. Offline,
			// or when the server has none, the stored row or else the defaults stand.
			var serverCheckInSettings = ConnectivityHelper.Current.IsConnected
				? await _productsApiService.GetProductCheckinSettings(App.CurrentEventViewModel.ProductId.Value)
				: null;

			using (var context = new ApplicationContext()) {
				var existingCheckInSettings =
					await _eventsRepository.GetCheckInSettingsByProductIdAsync(
						App.CurrentEventViewModel.ProductId.Value, context);

				// If no local settings exist yet, the server's or else the constructor defaults
				// are saved. They then become the initial values, because InitValues reads
				// _checkInSettings.
				if (existingCheckInSettings == null) {
					// The field and the local refer to the same object, so InitValues later shows
					// exactly what was created.
					existingCheckInSettings = _checkInSettings = serverCheckInSettings ?? _checkInSettings;

					await _eventsRepository.CreateAsync(existingCheckInSettings, IsNoWaiver, context);
					// A freshly created row needs no rewrite, so UpdateCheckInSettingsAsync is
					// skipped.
					return;
				}

				_checkInSettings = serverCheckInSettings ?? existingCheckInSettings;

				await UpdateCheckInSettingsAsync(context);
			}
		}

		/// <summary>
		/// Calls the repository update, then deletes every CheckInSettingsProp row for the product
		/// and adds _checkInSettings, saving after each step, so one row per product is left. The
		/// caller owns the context. The repository result is returned; UpdateSettingsAsync treats a
		/// negative value as failure.
		/// </summary>
		private async Task<int> UpdateCheckInSettingsAsync(ApplicationContext context) {
			var result = await _eventsRepository.UpdateAsync(_checkInSettings, IsNoWaiver, context);
			
			var dbCheckInSettings = context.CheckInSettingsProp
				.Where(x => x.ProductId == _checkInSettings.ProductId);

			context.RemoveRange(dbCheckInSettings);
			await context.SaveChangesAsync();
			await context.AddAsync(_checkInSettings);
			await context.SaveChangesAsync();

			return result;
		}
		
		/// <summary>
		/// Clears the manager lock on the locally stored event and stamps the update time in Unix
		/// milliseconds (UTC). Nothing happens when the event is not found.
		/// </summary>
		private async Task UpdateCheckinManagerLockAsync(){
			using (var context = new ApplicationContext()) {
				var event_ = await _eventsRepository.GetAsync(App.CurrentEventViewModel.EventId, context);

				if (event_ != null) {
					event_.CheckinManagerLock = false;
					event_.CheckinManagerLockUpdateDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				
					await _eventsRepository.UpdateAsync(event_, context);
				}
			}
		}

		/// <summary>
		/// For managers, only the waiver row's enabled state is set here. For other roles, each row
		/// is disabled where the stored settings lock it. For example, a non-manager with
		/// WaiverSignIsLocked true on an event with waivers gets WaiverSign.IsEnabled false, and
		/// InitAsync then shows the locked-by-manager text.
		/// </summary>
		private void InitValues() {
			_isAutomaticSetup = true;
			RegistrationDetails.Value = _checkInSettings.RegistrationDetails;
			AssingingBibNumbers.Value = _checkInSettings.AssingingBibNumbers;
			// Forced false when the event has no waivers, even if the stored value is true.
			WaiverSign.Value = _checkInSettings.WaiverSign && !IsNoWaiver;

			if (RoleTypeIsManager) {
				WaiverSign.IsEnabled = !IsNoWaiver;
			}
			else {
				RegistrationDetails.IsEnabled = !_checkInSettings.RegistrationDetailsIsLocked;
				AssingingBibNumbers.IsEnabled = !_checkInSettings.AssingingBibNumbersIsLocked;
				WaiverSign.IsEnabled = !IsNoWaiver && !_checkInSettings.WaiverSignIsLocked;
				ProductVariants.IsEnabled = !_checkInSettings.ProductVariantsIsLocked;
			}

			RegistrationDetails.IsLocked = _checkInSettings.RegistrationDetailsIsLocked;
			AssingingBibNumbers.IsLocked = _checkInSettings.AssingingBibNumbersIsLocked;
			WaiverSign.IsLocked = _checkInSettings.WaiverSignIsLocked;
			ProductVariants.IsLocked = _checkInSettings.ProductVariantsIsLocked;

			RegistrationDetails.IsLockVisible = AssingingBibNumbers.IsLockVisible = RoleTypeIsManager;
			WaiverSign.IsLockVisible = RoleTypeIsManager && !IsNoWaiver;

			// StoreProductVariantsValue and StoreInitialValues each set and clear the flag
			// themselves.
			_isAutomaticSetup = false;

			// ProductVariantIds holds comma-joined ids, the form UpdateSettingsAsync writes; null
			// stays null.
			StoreProductVariantsValue(_checkInSettings.ProductVariantIds?.Split(','));
			// The baseline is taken after every value is applied, so IsUpdateEnabled starts false.
			StoreInitialValues();
		}

		/// <summary>
		/// Without variants the row stays hidden. Otherwise the list is built on the main thread,
		/// and each variant is pre-selected when its id string appears in the stored Value.
		/// </summary>
		private async Task InitProductVariantsAsync() {
			var productVariants = await GetProductVariantsAsync();

			if (productVariants == null || !productVariants.Any()) {
				return;
			}

			Device.BeginInvokeOnMainThread(() => {
				_isAutomaticSetup = true;
				ProductVariants.IsLockVisible = RoleTypeIsManager;
				ProductVariants.IsVisible = true;
				_isAutomaticSetup = false;

				foreach (var productVariant in productVariants) {
					// Ids are compared as strings, matching the string array built from
					// ProductVariantIds.
					var isSelected = ProductVariants.Value != null &&
					                 Array.IndexOf((string[])ProductVariants.Value,
						                 productVariant.ProductVariantId.ToString()) > -1;
					
					var productVariantViewModel = new ListItemViewModel {
						Id = productVariant.ProductVariantId,
						Name = productVariant.Name,
						BackgroundColor = GetProductVariantBackgroundColor(ProductVariants.IsEnabled, isSelected)
					};

					ProductVariantsCollection.Add(productVariantViewModel);

					if (isSelected) {
						SelectedProductVariantsCollection.Add(productVariantViewModel);
					}
				}

				if (ProductVariants.IsEnabled) {
					// Subscribed only after the initial selections are added, so they do not
					// rewrite Value or the button state.
					SelectedProductVariantsCollection.CollectionChanged += OnSelectedProductVariantsChanged;
				}
				else {
					ProductVariantsSelectionMode = SelectionMode.None;
				}
			});
		}

		/// <summary>
		/// Tries the server first and mirrors a non-empty result into the local database. When that
		/// fails or returns nothing, it reads the locally stored variants for the product. It can
		/// still return null or an empty list.
		/// </summary>
		private async Task<List<ProductVariant>> GetProductVariantsAsync() {
			List<ProductVariant> productVariants = null;

			try {
				var productDto = await _productsApiService.GetVariantsByProductIdSpecial(
					App.CurrentEventViewModel.ProductId.Value);

				if (productDto != null) {
					productVariants = _attendeesRepository.MapProductVariant(productDto.ProductVariants)?.ToList();

					// Check if it has records. If it has - sync the product variants in the local DB.
					if (productVariants != null && productVariants.Any()) {
						using (var context = new ApplicationContext()) {
							await _attendeesRepository.SaveProductVariants(
								App.CurrentEventViewModel.ProductId.Value, productVariants, context);
						}
					}
				}
			}
			catch (Exception e) {
				Crashes.TrackError(e);
			}

			if (productVariants == null || !productVariants.Any()) {
				try {
					using (var context = new ApplicationContext()) {
						productVariants = context.ProductVariantProps
							.Where(pv => pv.ProductId == App.CurrentEventViewModel.ProductId.Value).ToList();
					}
				}
				catch (Exception e) {
					Crashes.TrackError(e);
				}
			}

			return productVariants;
		}

		/// <summary>
		/// An empty selection becomes null, so it equals a null initial value. A non-empty array is
		/// sorted in place by string order; for example, ["7","42"] becomes ["42","7"], because "4"
		/// sorts before "7".
		/// </summary>
		private void StoreProductVariantsValue(string[] productVariantsValue) {
			_isAutomaticSetup = true;

			if (productVariantsValue != null) {
				if (productVariantsValue.Length == 0) {
					productVariantsValue = null;
				}
				else {
					Array.Sort(productVariantsValue);
				}
			}

			ProductVariants.Value = productVariantsValue;
			_isAutomaticSetup = false;
		}

		/// <summary>
		/// Copies the current values as the baseline. ProductVariants shares one array with its
		/// baseline; later selections build a new array, so the baseline is not altered.
		/// </summary>
		private void StoreInitialValues() {
			_isAutomaticSetup = true;

			RegistrationDetails.InitialValue = RegistrationDetails.Value;
			RegistrationDetails.IsLockedInitialValue = RegistrationDetails.IsLocked;

			AssingingBibNumbers.InitialValue = AssingingBibNumbers.Value;
			AssingingBibNumbers.IsLockedInitialValue = AssingingBibNumbers.IsLocked;

			WaiverSign.InitialValue = WaiverSign.Value;
			WaiverSign.IsLockedInitialValue = WaiverSign.IsLocked;

			ProductVariants.InitialValue = ProductVariants.Value;
			ProductVariants.IsLockedInitialValue = ProductVariants.IsLocked;

			_isAutomaticSetup = false;
		}

		#endregion Set Up option values

		/// <summary>
		/// Only the three on/off flags are copied; locks and variant ids are not.
		/// </summary>
		private void StoreValuesToApp() {
			App.IsRegDetail = _checkInSettings.RegistrationDetails;
			App.IsAttendyNum = _checkInSettings.AssingingBibNumbers;
			App.IsWaiverSign = _checkInSettings.WaiverSign;
		}
		
		/// <summary>
		/// Only the first added or removed item is recolored; a deselected item goes back to white.
		/// Value is then rebuilt from the whole selection, and the Update button is re-evaluated.
		/// </summary>
		private void OnSelectedProductVariantsChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (e.Action == NotifyCollectionChangedAction.Add) {
				if (e.NewItems != null && e.NewItems.Count > 0) {
					((ListItemViewModel)e.NewItems[0]).BackgroundColor = GetProductVariantBackgroundColor(ProductVariants.IsEnabled, true);
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove) {
				if (e.OldItems != null && e.OldItems.Count > 0) {
					((ListItemViewModel)e.OldItems[0]).BackgroundColor = GetProductVariantBackgroundColor(false, false);
				}
			}

			StoreProductVariantsValue(SelectedProductVariantsCollection.Cast<ListItemViewModel>().Select(x => x.Id.ToString()).ToArray());
			SetUpdateIsEnabled();
		}
		
		/// <summary>
		/// Unselected items are always white. Selected ones use the "Secondary0" or "Grey3"
		/// application resource depending on isEnabled; the indexer throws if the key is absent.
		/// </summary>
		private static Color GetProductVariantBackgroundColor(bool isEnabled, bool isSelected) {
			var result = Color.White;

			if (isSelected) {
				result = isEnabled
					? (Color)Application.Current.Resources["Secondary0"]
					: (Color)Application.Current.Resources["Grey3"];
			}

			return result;
		}

		/// <summary>
		/// Refuses to start without a connection. It rereads the stored settings; if none exist,
		/// _checkInSettings becomes null and the App flags keep their previous values.
		/// </summary>
		private async Task StartCheckInAsync() {
			if (!ConnectivityHelper.Current.IsConnected) {
				await PopupNavigation.Instance.PushAsync(new NoWifiConnectionPopup());
				return;
			}

			App.IsAfterEvent = false;

			if (App.CurrentEventViewModel.ProductId != null) {
				using (var context = new ApplicationContext()) {
					var settings = await _eventsRepository.GetCheckInSettingsByProductIdAsync(
						App.CurrentEventViewModel.ProductId.Value, context);
					_checkInSettings = settings;
				}
			}

			if (_checkInSettings != null) {
				StoreValuesToApp();
			}

			MenuPage.ViewModel.GoToCheckInCommand.Execute(null);
		}

		/// <summary>
		/// The IsLoad check stops a save while InitAsync or another save is running. The settings
		/// are rebuilt from the rows, and ProductVariantIds stays null when nothing is selected.
		/// </summary>
		private async Task UpdateSettingsAsync() {
			if (IsLoad) {
				return;
			}

			try {
				IsLoad = true;

				_checkInSettings = new ProductCheckInSettings {
					ProductId = App.CurrentEventViewModel.ProductId,
					RegistrationDetails = (bool)RegistrationDetails.Value,
					AssingingBibNumbers = (bool)AssingingBibNumbers.Value,
					WaiverSign = (bool)WaiverSign.Value,
					RegistrationDetailsIsLocked = RegistrationDetails.IsLocked,
					AssingingBibNumbersIsLocked = AssingingBibNumbers.IsLocked,
					WaiverSignIsLocked = WaiverSign.IsLocked,
					ProductVariantsIsLocked = ProductVariants.IsLocked
				};

				if (ProductVariants.Value != null) {
					// Uses the comma form that InitValues splits.
					_checkInSettings.ProductVariantIds = string.Join(',', (string[])ProductVariants.Value);
				}

				StoreValuesToApp();

				int result;

				using (var context = new ApplicationContext()) {
					result = await UpdateCheckInSettingsAsync(context);
				}

				// On a negative result the server is not called and the baseline is kept, so
				// Update stays enabled.
				if (result < 0) {
					return;
				}

				// The server keeps the settings for the event's other devices; it accepts them
				// from a manager only, and the local copy stands either way.
				await _productsApiService.UpdateProductCheckinSettings(_checkInSettings);

				StoreInitialValues();
				SetUpdateIsEnabled();

				// Only a manager's save lifts the manager lock, in memory and in the local event
				// row, and re-enables check-in.
				if (App.CurrentEventViewModel.CheckinManagerLock && RoleTypeIsManager)
				{
					App.CurrentEventViewModel.CheckinManagerLock = false;
					await UpdateCheckinManagerLockAsync();
					
					SetStartCheckInIsEnabled(true);
				}
			}
			catch (Exception e) {
				// The error is logged and the baseline kept, so the Update button stays enabled.
				App.TrackEvent(e.ToString(), new Dictionary<string, string> { { e.Message, e.Source } });
			}
			finally {
				IsLoad = false;
			}
		}
	}
}
