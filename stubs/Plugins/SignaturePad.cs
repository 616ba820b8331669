// Stand-in for SignaturePad.Forms (Xamarin.Controls.SignaturePad.Forms, not served here): strokes the host draws, rendered to PNG with SkiaSharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat { Png }

    public class SignaturePadView : Grid
    {
        readonly List<PointF[]> strokes = new();
        public Color StrokeColor { get; set; } = Color.Black;
        public float StrokeWidth { get; set; } = 2;
        /// <summary>
        /// Strokes is read-only here, while in SignaturePad.Forms it can also be set to replace the
        /// drawing.
        /// </summary>
        public IEnumerable<IEnumerable<PointF>> Strokes => strokes.ToList();

        // Host: a finger draws one stroke through these points, given as x0, y0, x1, y1, ...
        public void SendStroke(params float[] xy)
        {
            if (xy.Length < 2 || xy.Length % 2 != 0) throw new ArgumentException("SendStroke takes x, y pairs");
            strokes.Add(Enumerable.Range(0, xy.Length / 2).Select(i => new PointF(xy[2 * i], xy[2 * i + 1])).ToArray());
        }

        // The strokes drawn in StrokeColor/StrokeWidth on BackgroundColor, as a PNG; cropped to the strokes, or from (0, 0); null when nothing is drawn.
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            var all = strokes.SelectMany(s => s).ToList();
            if (all.Count == 0) return Task.FromResult<Stream>(null);
            float pad = Math.Max(StrokeWidth, 1);
            var r = new SKRect(all.Min(p => p.X) - pad, all.Min(p => p.Y) - pad, all.Max(p => p.X) + pad, all.Max(p => p.Y) + pad);
            if (!shouldCrop) r = new SKRect(0, 0, Math.Max(r.Right, (float)WidthRequest), Math.Max(r.Bottom, (float)HeightRequest));
            using var bitmap = new SKBitmap((int)Math.Ceiling(r.Width), (int)Math.Ceiling(r.Height));
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { Color = Sk(StrokeColor, SKColors.Black), StrokeWidth = StrokeWidth, Style = SKPaintStyle.Stroke,
                       StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round, IsAntialias = true })
            {
                canvas.Clear(Sk(BackgroundColor, SKColors.Transparent));
                canvas.Translate(-r.Left, -r.Top);
                foreach (var s in strokes)
                    canvas.DrawPoints(s.Length == 1 ? SKPointMode.Points : SKPointMode.Polygon, s.Select(p => new SKPoint(p.X, p.Y)).ToArray(), paint);
            }
            using var image = SKImage.FromBitmap(bitmap);
            using var data = image.Encode(SKEncodedImageFormat.Png, 100);
            return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
        }

        static SKColor Sk(Color c, SKColor fallback) =>
            c.IsDefault ? fallback : new SKColor((byte)(c.R * 255), (byte)(c.G * 255), (byte)(c.B * 255), (byte)(c.A * 255));
    }
}

namespace SkiaSharp.Views.Forms { internal static class Placeholder { } }
namespace XamForms.Controls { internal static class Placeholder { } }
