/*
 * Checks the Android custom renderers and the cookie service by driving the app through Phone.
 * Each renderer test opens the login page from Home, fetches the renderer the platform made for a
 * named view, and asserts on the native control or the canvas it drew. OpenLogin must run before
 * Rendered, because renderers exist only for the page that is showing. The cookie test changes the
 * process-wide CookieManager and the stub package list, and removes what it adds.
 */
using Android.Graphics;
using Color = Android.Graphics.Color;
using Android.Graphics.Drawables;
using Android.Text.Method;
using Android.Webkit;
using CyveVel.Helpers;
using CyveVel.Stubs;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace CyveVel.Tests
{
    /// <summary>
    /// The renderers and the cookie service reach the app only through Forms.Init's registration;
    /// the renderers are the ones the platform made for the views of the page that shows.
    /// </summary>
    public class AndroidPartTests : AppTest
    {
        /// <summary>
        /// Starts the app and taps the Home tile billHistoryViewEn, which sends a guest to
        /// LoginPage. Returns that page so its entries can be found by name.
        /// </summary>
        static LoginPage OpenLogin()
        {
            Start();
            Phone.Tap("billHistoryViewEn");
            return Assert.IsType<LoginPage>(Current);
        }

        /// <summary>
        /// Checks the renderer's runtime type by its full name, so the test needs no reference to
        /// the Droid renderer types. The cast to T then fails if that renderer does not derive from
        /// T.
        /// </summary>
        static T Rendered<T>(VisualElement element, string renderer)
        {
            var made = Platform.GetRenderer(element);
            Assert.Equal("CyveVel.Droid.CustomRenderers." + renderer, made.GetType().FullName);
            return (T)made;
        }

        [Fact]
        public void EntryRendererGivesASingleLineBorderedEditTextThatTurnsOrangeOnFocusAndMasksPasswords()
        {
            var login = OpenLogin();
            var user = Rendered<EntryRenderer>(login.FindByName<Entry>("userNameEntry"), "CustomEntryRenderer").Control;
            var password = Rendered<EntryRenderer>(login.FindByName<Entry>("passwordEntry"), "CustomEntryRenderer").Control;
            // The border drawable is read once and kept. The focus taps below change this same
            // object, so its StrokeColor shows the current focus state.
            var border = (GradientDrawable)password.Background;

            Assert.True(password.SingleLine);
            Assert.Equal(Color.Black, password.TextColor);
            // The unfocused border has a transparent fill, corner radius 3 and a light gray stroke
            // of width 2.
            Assert.Equal((Color.Transparent, 3f, 2, Color.LightGray), (border.Color, border.CornerRadius, border.StrokeWidth, border.StrokeColor));
            Assert.IsType<PasswordTransformationMethod>(password.TransformationMethod);
            Assert.Null(user.TransformationMethod);

            // Focus on the password makes its border orange. When focus moves to the user name,
            // the password border turns gray (not back to light gray) and the user name border
            // turns orange.
            Phone.Tap("passwordEntry");
            Assert.Equal(Color.ParseColor("#F5874A"), border.StrokeColor);
            Phone.Tap("userNameEntry");
            Assert.Equal(Color.Gray, border.StrokeColor);
            Assert.Equal(Color.ParseColor("#F5874A"), ((GradientDrawable)user.Background).StrokeColor);

            // The platform detaches a renderer with a null element.
            var renderer = (IVisualElementRenderer)Platform.GetRenderer(login.FindByName<Entry>("passwordEntry"));
            // Runs on the UI thread. The test passes only if detaching does not throw.
            Phone.Run(() => renderer.SetElement(null));
        }

        [Fact]
        public void FrameRendererDrawsTheFrameThenARoundedOutlineOfTheCanvas()
        {
            var renderer = Rendered<FrameRenderer>(OpenLogin().FindByName<Frame>("ActivityFrame"), "CustomFrameRenderer");
            var canvas = new Canvas(Bitmap.CreateBitmap(300, 240, Bitmap.Config.Argb8888));

            // The stub Canvas records, in order, each drawable drawn and each path/paint pair.
            Phone.Run(() => renderer.Draw(canvas));

            Assert.Equal(2, canvas.Drawn.Count);
            var background = Assert.IsType<GradientDrawable>(canvas.Drawn[0]);
            Assert.Equal((Color.Black, 15f), (background.Color, background.CornerRadius));
            var (path, paint) = ((Path, Paint))canvas.Drawn[1];
            // The outline is one rounded rectangle covering the whole 300×240 bitmap with radius
            // 12, while the background under it is rounded at 15.
            var (rect, radiusX, radiusY, _) = Assert.Single(path.RoundRects);
            Assert.Equal((0f, 0f, 300f, 240f), (rect.Left, rect.Top, rect.Right, rect.Bottom));
            Assert.Equal((12f, 12f), (radiusX, radiusY));
            Assert.Equal((2f, Color.ParseColor("#A7AE22")), (paint.StrokeWidth, paint.Color));
            Assert.Same(Paint.Style.Stroke, paint.GetStyle());
        }

        [Fact]
        public void CookieServiceClearsTheCookiesForAnFaqAnswerAndSendsUaePassSignInToTheWebUnlessItsAppIsInstalled()
        {
            // Taken before Start so that the same instance is checked on both pages.
            var cookies = CookieManager.Instance;
            OpenLogin();
            Phone.Tap("uaepassLogin");
            Assert.IsType<UAEPassWebview>(Current);
            // With no sign-in app installed, the mode is Website and the web view leaves a cookie
            // for the sign-in site.
            Assert.Equal("Website", ClsCommon.Uaepass_Mode);
            Assert.NotNull(cookies.GetCookie("https://id.uaepass.ae/"));

            PickMenu("FAQ");
            Phone.Tap("How can I pay my bill?");
            Assert.IsType<FaqDeatilsPage>(Current);
            // Opening an FAQ answer removes that cookie and flushes the manager.
            Assert.Null(cookies.GetCookie("https://id.uaepass.ae/"));
            Assert.True(cookies.Flushed);

            // The installed set is shared by every test, so the added package is removed in
            // finally even if an assert fails.
            var installed = Android.App.Application.Context.PackageManager.Installed;
            installed.Add("ae.uaepass.mainapp");
            try
            {
                OpenLogin();
                Phone.Tap("uaepassLogin");
                Assert.Equal("Mobile", ClsCommon.Uaepass_Mode);
            }
            finally
            {
                installed.Remove("ae.uaepass.mainapp");
            }
        }
    }
}
