/*
 * Strokes a rounded outline over every Xamarin.Forms Frame on Android; the ExportRenderer
 * attribute makes this renderer the one used for Frame. Draw lets the base renderer paint the
 * frame first and then calls DrawOutline, so the outline sits on top of the frame's own drawing.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CyveVel;
using CyveVel.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Frame), typeof(CustomFrameRenderer))]
namespace CyveVel.Droid.CustomRenderers
{
    public class CustomFrameRenderer : FrameRenderer
    {
        public override void Draw(Android.Graphics.Canvas canvas)
        {
            base.Draw(canvas);

            // The 4 is a corner radius in device-independent units, which DrawOutline turns into
            // pixels.
            DrawOutline(canvas, canvas.Width, canvas.Height, 4);
        }

        private void DrawOutline(Canvas canvas, int width, int height, float cornerRadius)
        {
            using (Paint paint = new Paint { AntiAlias = true })
            {
                using (Path path = new Path())
                {
                    using (Path.Direction direction = Path.Direction.Cw)
                    {
                        using (Paint.Style style = Paint.Style.Stroke)
                        {
                            // The rectangle covers the whole canvas, so the outline follows the
                            // frame's outer edge.
                            using (RectF r = new RectF(0, 0, width, height))
                            {
                                // ToPixels scales by screen density; at density 2 the radius of 4
                                // becomes 8 pixels.
                                float radiusX = this.Context.ToPixels(cornerRadius);
                                float radiusY = this.Context.ToPixels(cornerRadius);

                                path.AddRoundRect(r, radiusX, radiusY, direction);
                                // The stroke width is in raw pixels and is not scaled like the
                                // radius.
                                paint.StrokeWidth = 2;
                                paint.SetStyle(style);
                                paint.Color = Android.Graphics.Color.ParseColor("#A7AE22");
                                canvas.DrawPath(path, paint);
                            }
                        }
                    }

                    
                }
            }
        }
    }
}
