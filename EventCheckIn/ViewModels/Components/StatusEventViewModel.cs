/*
 * Builds the coloured badge for an event status. Each of the three known statuses gets a fixed
 * colour and an upper-case title, and any other value throws. The badge's font size comes from the
 * app's Fs17 value.
 */
using System;
using Xamarin.Forms;

using EventCheckIn.Constants;
using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.ViewModels.Components
{
    public class StatusEventViewModel : BaseViewModel
    {
        private Color _color;

        private double _fs17_2;

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public double Fs17_2
        {
            get => _fs17_2;

            // The setter stores twice what it is given: assigning 17 leaves 34 in Fs17_2.
            set => SetProperty(ref _fs17_2, value * 2);

        }

        public StatusEventViewModel()
        {
            // Runs first for every instance, so the badge size is always twice App.Current.Fs17
            // unless it is reassigned.
            Fs17_2 = App.Current.Fs17;
        }

        public StatusEventViewModel(StatusEventEnum statusEvent) : this()
        {

            switch (statusEvent)
            {
                case StatusEventEnum.Live:
                    Color = Color.FromHex("AAff2200");
                    Title = "LIVE";
                    break;
                case StatusEventEnum.Draft:
                    Color = Color.FromHex("BB00ACC1");
                    Title = "DRAFT";
                    break;
                case StatusEventEnum.Complete:
                    Color = Color.FromHex("BB7D7D7D");
                    Title = "COMPLETE";
                    break;
                default:
                    // Statuses outside Live, Draft and Complete fail fast instead of leaving the
                    // badge without colour or title.
                    throw new ArgumentOutOfRangeException(nameof(statusEvent), statusEvent, null);
            }
        }
    }
}
