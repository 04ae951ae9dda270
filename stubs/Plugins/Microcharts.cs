// Local stand-in for the NuGet packages Microcharts and Microcharts.Forms. Charts keep their entries
// and settings; nothing is drawn (ChartView only holds its Chart).
using System.Collections.Generic;
using SkiaSharp;
using Xamarin.Forms;

namespace Microcharts
{
    public enum LabelMode
    {
        None,
        LeftAndRight
    }

    public class ChartEntry
    {
        /// <summary>
        /// The value is dropped in this stub, while Microcharts' ChartEntry keeps it as its Value
        /// property.
        /// </summary>
        public ChartEntry(float value)
        {
        }

        public string Label { get; set; }

        public SKColor Color { get; set; } = SKColors.Black;

        public SKColor ValueLabelColor { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; } = new ChartEntry[0];

        public SKColor BackgroundColor { get; set; } = SKColors.White;
    }

    public class DonutChart : Chart
    {
        public float HoleRadius { get; set; } = 0.5f;

        public LabelMode LabelMode { get; set; } = LabelMode.LeftAndRight;
    }
}

namespace Microcharts.Forms
{
    public class ChartView : View
    {
        public static readonly BindableProperty ChartProperty =
            BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null);

        public Chart Chart
        {
            get { return (Chart)GetValue(ChartProperty); }
            set { SetValue(ChartProperty, value); }
        }
    }
}
