// Stand-in for Mono.Android: the Android and Java types that 002 and MainActivity call. Nothing is
// drawn; each object keeps what the code sets on it so that it can be read back. The screen is a
// 1080 x 1920 pixel phone at density 3 (360 x 640 device-independent units). The device's Android
// id is made once and kept in the app's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Dispose does nothing here, unlike Mono.Android, where it releases the handle to the Java
        /// object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Library resource ids are merged into the app's at build time on a phone; here there is
        // one assembly of ids and nothing to merge.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed values for one phone; on a device they are filled in from its display.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3;
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Content
{
    using Android.Content.PM;
    using Android.Content.Res;

    public abstract class Context : Java.Lang.Object
    {
        static readonly Resources resources = new Resources();
        static readonly PackageManager packageManager = new PackageManager();
        static readonly ContentResolver contentResolver = new ContentResolver();

        public Resources Resources => resources;
        public PackageManager PackageManager => packageManager;
        public ContentResolver ContentResolver => contentResolver;
    }

    public class ContentResolver : Java.Lang.Object
    {
    }
}

namespace Android.Provider
{
    using System.IO;
    using System.Security.Cryptography;
    using Android.Content;

    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's setting; android_id is 64 random bits in hex, made at the first call and kept.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                // Every other setting name gives null here, where Android looks the name up among
                // the secure settings.
                if (name != AndroidId)
                    return null;
                var file = System.IO.Path.Combine(CyveVel.Stubs.AppStorage.DataFolder, AndroidId);
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(CyveVel.Stubs.AppStorage.DataFolder);
                    File.WriteAllText(file, Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant());
                }
                return File.ReadAllText(file);
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The packages installed on the phone (none but what a caller adds).</summary>
        public ISet<string> Installed { get; } = new HashSet<string>();

        /// <summary>
        /// The flags are ignored and only the package name is filled in, where Android would also
        /// list the package's activities for PackageInfoFlags.Activities.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (!Installed.Contains(packageName))
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName };
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        // What Android does when it starts the activity.
        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

namespace Android.Webkit
{
    /// <summary>
    /// The web views' cookies by host. A cookie without Expires or Max-Age is a session cookie.
    /// Flushed tells whether the cookies as they stand have been written to storage.
    /// </summary>
    public class CookieManager : Java.Lang.Object
    {
        readonly Dictionary<string, Dictionary<string, (string Value, bool Session)>> hosts = new Dictionary<string, Dictionary<string, (string, bool)>>(StringComparer.OrdinalIgnoreCase);

        public static CookieManager Instance { get; } = new CookieManager();

        public bool Flushed { get; private set; } = true;

        /// <summary>The hosts that hold cookies.</summary>
        internal IEnumerable<string> Hosts => hosts.Where(h => h.Value.Count > 0).Select(h => h.Key);

        /// <summary>
        /// Only the name and value are kept, by the URL's host. Domain and Path are dropped.
        /// Expires or Max-Age only mark the cookie as lasting, so a date in the past or Max-Age=0
        /// does not delete it as Android's cookie manager does.
        /// </summary>
        public void SetCookie(string url, string value)
        {
            var parts = value.Split(';').Select(p => p.Trim()).ToArray();
            var pair = parts[0].Split(new[] { '=' }, 2);
            var session = !parts.Skip(1).Any(p => p.StartsWith("expires=", StringComparison.OrdinalIgnoreCase) || p.StartsWith("max-age=", StringComparison.OrdinalIgnoreCase));
            var host = new Uri(url).Host;
            if (!hosts.TryGetValue(host, out var cookies))
                hosts[host] = cookies = new Dictionary<string, (string, bool)>();
            cookies[pair[0]] = (pair.Length > 1 ? pair[1] : "", session);
            Flushed = false;
        }

        /// <summary>
        /// Every cookie of the host comes back whatever the URL's path, where Android matches each
        /// cookie's domain and path.
        /// </summary>
        public string GetCookie(string url)
        {
            return hosts.TryGetValue(new Uri(url).Host, out var cookies) && cookies.Count > 0
                ? string.Join("; ", cookies.Select(c => c.Key + "=" + c.Value.Value))
                : null;
        }

        public void RemoveAllCookie()
        {
            hosts.Clear();
            Flushed = false;
        }

        public void RemoveSessionCookie()
        {
            foreach (var cookies in hosts.Values)
                foreach (var name in cookies.Where(c => c.Value.Session).Select(c => c.Key).ToList())
                    cookies.Remove(name);
            Flushed = false;
        }

        /// <summary>
        /// Only the flag is set and nothing is written to storage, where Android writes the cookies
        /// out.
        /// </summary>
        public void Flush() => Flushed = true;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        int Argb { get; }

        public byte A => (byte)(Argb >> 24);
        public byte R => (byte)(Argb >> 16);
        public byte G => (byte)(Argb >> 8);
        public byte B => (byte)Argb;

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));
        public static Color Transparent => new Color(0);

        public int ToArgb() => Argb;

        /// <summary>#RRGGBB or #AARRGGBB, as android.graphics.Color.parseColor.</summary>
        public static Color ParseColor(string colorString)
        {
            // Unlike Android, the '#' may be missing or repeated, and colour names such as red or
            // gray throw. Android reads a string without '#' as a colour name and knows a short
            // list of them.
            var hex = colorString.TrimStart('#');
            if (hex.Length != 6 && hex.Length != 8)
                throw new ArgumentException("Unknown color");
            var value = uint.Parse(hex, NumberStyles.HexNumber);
            return new Color(unchecked((int)(hex.Length == 6 ? value | 0xFF000000 : value)));
        }

        public override string ToString() => "#" + ((uint)Argb).ToString("X8");
    }

    public class Bitmap : Java.Lang.Object
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// No pixels are kept and the config is dropped; Android allocates the pixel memory.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap { Width = width, Height = height };

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }
    }

    public class Paint : Java.Lang.Object
    {
        Style style = Style.Fill;

        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
        public Color Color { get; set; } = Color.Black;

        public void SetStyle(Style style) => this.style = style;
        public Style GetStyle() => style;

        public sealed class Style : Java.Lang.Object
        {
            public static Style Fill { get; } = new Style();
            public static Style Stroke { get; } = new Style();
        }
    }

    public class Path : Java.Lang.Object
    {
        public List<(RectF Rect, float RadiusX, float RadiusY, Direction Direction)> RoundRects { get; } = new List<(RectF, float, float, Direction)>();

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) => RoundRects.Add((rect, rx, ry, dir));

        public sealed class Direction : Java.Lang.Object
        {
            public static Direction Cw { get; } = new Direction();
        }
    }

    /// <summary>Keeps what is drawn on it, in order: a Drawable, or a (Path, Paint) pair.</summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public int Width { get; }
        public int Height { get; }
        public List<object> Drawn { get; } = new List<object>();

        public void DrawPath(Path path, Paint paint) => Drawn.Add((path, paint));
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public virtual void Draw(Canvas canvas) => canvas.Drawn.Add(this);
    }

    public class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }

        public void SetColor(Color argb) => Color = argb;
        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
    }
}

namespace Android.Views
{
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;

    public class View : Java.Lang.Object
    {
        // The window's one focused view.
        static View focused;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Drawable Background { get; private set; }
        public bool IsFocused { get; private set; }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetBackground(Drawable background) => Background = background;

        public virtual void Draw(Canvas canvas) => Background?.Draw(canvas);

        /// <summary>
        /// This always gives true here, where Android gives false for a view that cannot take
        /// focus. The one focused view is also shared by all views rather than kept per window.
        /// </summary>
        public bool RequestFocus() => ChangeFocus(true);
        public void ClearFocus() => ChangeFocus(false);

        /// <summary>A view that takes the focus takes it from the view that had it.</summary>
        bool ChangeFocus(bool focus)
        {
            if (IsFocused != focus)
            {
                if (focus && focused != null)
                    focused.ChangeFocus(false);
                focused = focus ? this : null;
                IsFocused = focus;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(focus));
            }
            return true;
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }
}

namespace Android.Widget
{
    using Android.Content;
    using Android.Graphics;
    using Android.Text.Method;

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Null until set: the theme's colour.</summary>
        public Color? TextColor { get; private set; }
        public bool SingleLine { get; private set; }
        public bool CursorVisible { get; private set; } = true;
        public ITransformationMethod TransformationMethod { get; set; }

        public void SetTextColor(Color color) => TextColor = color;
        public void SetSingleLine() => SingleLine = true;
        public void SetCursorVisible(bool visible) => CursorVisible = visible;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }
}
