// Local stand-in for the NuGet package SignaturePad.Forms (SignaturePad.Forms.SignaturePadView).
// There is no touch screen: a test draws with AddStroke (one finger-down..finger-up stroke, in view
// coordinates) as the touch layer would deliver it, on the UI thread. GetImageStreamAsync renders
// the strokes into a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png,
        Jpeg
    }

    public class SignaturePadView : Grid
    {
        private readonly List<Point[]> _strokes = new List<Point[]>();

        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f);

        public static readonly BindableProperty SignatureLineColorProperty =
            BindableProperty.Create(nameof(SignatureLineColor), typeof(Color), typeof(SignaturePadView), Color.Gray);

        public static readonly BindableProperty CaptionTextProperty =
            BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView), string.Empty);

        public static readonly BindableProperty PromptTextProperty =
            BindableProperty.Create(nameof(PromptText), typeof(string), typeof(SignaturePadView), string.Empty);

        public static readonly BindableProperty StrokeCompletedCommandProperty =
            BindableProperty.Create(nameof(StrokeCompletedCommand), typeof(ICommand), typeof(SignaturePadView), null);

        public static readonly BindableProperty ClearedCommandProperty =
            BindableProperty.Create(nameof(ClearedCommand), typeof(ICommand), typeof(SignaturePadView), null);

        public event EventHandler StrokeCompleted;

        public event EventHandler Cleared;

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public float StrokeWidth
        {
            get { return (float)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }

        public Color SignatureLineColor
        {
            get { return (Color)GetValue(SignatureLineColorProperty); }
            set { SetValue(SignatureLineColorProperty, value); }
        }

        public string CaptionText
        {
            get { return (string)GetValue(CaptionTextProperty); }
            set { SetValue(CaptionTextProperty, value); }
        }

        public string PromptText
        {
            get { return (string)GetValue(PromptTextProperty); }
            set { SetValue(PromptTextProperty, value); }
        }

        public ICommand StrokeCompletedCommand
        {
            get { return (ICommand)GetValue(StrokeCompletedCommandProperty); }
            set { SetValue(StrokeCompletedCommandProperty, value); }
        }

        public ICommand ClearedCommand
        {
            get { return (ICommand)GetValue(ClearedCommandProperty); }
            set { SetValue(ClearedCommandProperty, value); }
        }

        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get { return _strokes.Select(s => (IEnumerable<Point>)s.ToArray()).ToArray(); }
        }

        // Every point of every stroke, in drawing order.
        public IEnumerable<Point> Points
        {
            get { return _strokes.SelectMany(s => s).ToArray(); }
        }

        public bool IsBlank
        {
            get { return _strokes.Count == 0; }
        }

        // Test hook playing the touch screen: one stroke from finger down to finger up.
        public void AddStroke(IEnumerable<Point> points)
        {
            var stroke = (points ?? Enumerable.Empty<Point>()).ToArray();
            if (stroke.Length == 0)
            {
                return;
            }
            _strokes.Add(stroke);
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
            Run(StrokeCompletedCommand);
        }

        public void AddStroke(params Point[] points)
        {
            AddStroke((IEnumerable<Point>)points);
        }

        // Also what the pad's own clear button does.
        public void Clear()
        {
            _strokes.Clear();
            Cleared?.Invoke(this, EventArgs.Empty);
            Run(ClearedCommand);
        }

        // The signature cropped to its strokes; null when nothing is drawn.
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format)
        {
            if (format != SignatureImageFormat.Png)
            {
                throw new NotSupportedException("This stand-in renders PNG only");
            }
            if (IsBlank)
            {
                return Task.FromResult<Stream>(null);
            }
            var strokes = _strokes.ToArray();
            var background = BackgroundColor.A > 0 ? BackgroundColor : Color.Transparent;
            byte[] png = PngWriter.Render(strokes, Math.Max(1f, StrokeWidth), StrokeColor, background);
            return Task.FromResult<Stream>(new MemoryStream(png));
        }

        private static void Run(ICommand command)
        {
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
