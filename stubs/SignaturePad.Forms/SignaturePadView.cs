// Local stand-in for the NuGet package SignaturePad.Forms (SignaturePad.Forms.SignaturePadView).
// There is no touch screen: a test draws with AddStroke (one finger-down..finger-up stroke, in view
// coordinates) as the touch layer would deliver it, on the UI thread. GetImageStreamAsync renders
// the strokes into a real PNG.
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
        Png
    }

    public class SignaturePadView : Grid
    {
        // The package's default ink, which the app keeps.
        private const float StrokeWidth = 2f;
        private static readonly Color StrokeColor = Color.Black;

        private readonly List<Point[]> _strokes = new List<Point[]>();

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

        // Every point of every stroke, in drawing order.
        public IEnumerable<Point> Points
        {
            get { return _strokes.SelectMany(s => s).ToArray(); }
        }

        // Test hook playing the touch screen: one stroke from finger down to finger up.
        public void AddStroke(params Point[] points)
        {
            _strokes.Add(points.ToArray());
            Run(StrokeCompletedCommand);
        }

        // The signature cropped to its strokes; null when nothing is drawn.
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format)
        {
            if (_strokes.Count == 0)
            {
                return Task.FromResult<Stream>(null);
            }
            var strokes = _strokes.ToArray();
            var background = BackgroundColor.A > 0 ? BackgroundColor : Color.Transparent;
            byte[] png = PngWriter.Render(strokes, StrokeWidth, StrokeColor, background);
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
