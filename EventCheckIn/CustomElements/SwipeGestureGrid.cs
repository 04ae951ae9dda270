/*
 * Turns a horizontal pan on a grid row into one of two commands. Each running pan update stores
 * the distance, shifts the row by that distance through SwipeMargin, and shows the strip for that
 * direction. When the pan completes or is cancelled, the stored distance is compared with the
 * threshold, at most one command runs, and the row snaps back. Taps go through a separate
 * recognizer to TapCommand.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace EventCheckIn.CustomElements
{
    /// <summary>
    /// A row that follows a horizontal pan: past the threshold a swipe right runs
    /// SwipeRightCommand, a swipe left SwipeLeftCommand; a tap runs TapCommand. The strips behind
    /// the row show through IsVisibleLeft / IsVisibleRight while it is moved by SwipeMargin.
    /// </summary>
    public class SwipeGestureGrid : Grid
    {
        /// <summary>
        /// In device-independent units. The comparison is strict, so a pan of exactly 100 either
        /// way runs no command.
        /// </summary>
        private const double Threshold = 100;
        /// <summary>
        /// The last horizontal distance from a running update. The end branch reads this value
        /// instead of the end event's own distance, then sets it back to 0.
        /// </summary>
        private double _totalX;

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SwipeGestureGrid));
        public static readonly BindableProperty SwipeRightCommandProperty =
            BindableProperty.Create(nameof(SwipeRightCommand), typeof(ICommand), typeof(SwipeGestureGrid));
        public static readonly BindableProperty SwipeLeftCommandProperty =
            BindableProperty.Create(nameof(SwipeLeftCommand), typeof(ICommand), typeof(SwipeGestureGrid));
        /// <summary>
        /// Defaults to true. When false, OnPanUpdated ignores every update, so there is no shift,
        /// no strip and no command.
        /// </summary>
        public static readonly BindableProperty IsSwipeEnabledProperty =
            BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(SwipeGestureGrid), true);
        public static readonly BindableProperty IsVisibleLeftProperty =
            BindableProperty.Create(nameof(IsVisibleLeft), typeof(bool), typeof(SwipeGestureGrid), false);
        public static readonly BindableProperty IsVisibleRightProperty =
            BindableProperty.Create(nameof(IsVisibleRight), typeof(bool), typeof(SwipeGestureGrid), false);
        /// <summary>
        /// A zero Thickness, the default, leaves the row in place.
        /// </summary>
        public static readonly BindableProperty SwipeMarginProperty =
            BindableProperty.Create(nameof(SwipeMargin), typeof(Thickness), typeof(SwipeGestureGrid), default(Thickness));

        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public ICommand SwipeRightCommand { get => (ICommand)GetValue(SwipeRightCommandProperty); set => SetValue(SwipeRightCommandProperty, value); }
        public ICommand SwipeLeftCommand { get => (ICommand)GetValue(SwipeLeftCommandProperty); set => SetValue(SwipeLeftCommandProperty, value); }
        public bool IsSwipeEnabled { get => (bool)GetValue(IsSwipeEnabledProperty); set => SetValue(IsSwipeEnabledProperty, value); }
        public bool IsVisibleLeft { get => (bool)GetValue(IsVisibleLeftProperty); set => SetValue(IsVisibleLeftProperty, value); }
        public bool IsVisibleRight { get => (bool)GetValue(IsVisibleRightProperty); set => SetValue(IsVisibleRightProperty, value); }
        public Thickness SwipeMargin { get => (Thickness)GetValue(SwipeMarginProperty); set => SetValue(SwipeMarginProperty, value); }

        public SwipeGestureGrid()
        {
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
            // The lambda reads TapCommand at tap time, so a command bound later still runs, and a
            // null one does nothing.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => TapCommand?.Execute(null)) });
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (!IsSwipeEnabled)
                return;

            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    _totalX = e.TotalX;
                    IsVisibleRight = _totalX > 0;
                    IsVisibleLeft = _totalX < 0;
                    // A left margin of +x and a right margin of -x move the row sideways without
                    // changing its width. At TotalX 150 the margin is (150, 0, -150, 0), the row
                    // sits 150 to the right, and IsVisibleRight is true.
                    SwipeMargin = new Thickness(_totalX, 0, -_totalX, 0);
                    break;
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    // Canceled is handled like Completed, so a cancelled pan past the threshold
                    // still runs its command. With _totalX at -150, -150 < -100 and
                    // SwipeLeftCommand runs.
                    if (_totalX > Threshold)
                        SwipeRightCommand?.Execute(null);
                    else if (_totalX < -Threshold)
                        SwipeLeftCommand?.Execute(null);
                    // Reset at every end, whether or not a command ran, so the next pan starts
                    // from zero with both strips hidden and the row back in place.
                    _totalX = 0;
                    IsVisibleLeft = IsVisibleRight = false;
                    SwipeMargin = default(Thickness);
                    break;
            }
        }
    }
}
