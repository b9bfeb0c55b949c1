// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the
// activity that loads the application, the renderer base classes that 002 derives from, the web
// view's renderer and the lookup of renderers. As on a phone, each view of a page that shows gets
// the renderer registered for it (ExportRenderer), once, kept with the view; the renderer keeps
// its native view. Nothing is drawn on a screen: a renderer draws on a canvas that keeps what it
// is given.
using System;
using System.Linq;
using System.Security.Cryptography;
using CyveVel.Stubs;
using Xamarin.Forms.Internals;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using Bundle = Android.OS.Bundle;
using Context = Android.Content.Context;
using CookieManager = Android.Webkit.CookieManager;
using EditText = Android.Widget.EditText;
using GradientDrawable = Android.Graphics.Drawables.GradientDrawable;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(Xamarin.Forms.Platform.Android.WebViewRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        static Context activity;

        /// <summary>The activity given to Init; renderers made without a context use it.</summary>
        internal static Context Context => activity ?? global::Android.App.Application.Context;

        public static void Init(Context activity, Bundle bundle)
        {
            Forms.activity = activity;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>Makes the application the one showing and starts it (see Phone.Load).</summary>
        protected void LoadApplication(Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            Application.Current = application;
            Phone.Load(application);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : AView, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }
    }

    /// <summary>The Entry's native view is an EditText; its focus is the Entry's IsFocused.</summary>
    public class EntryRenderer : VisualElementRenderer<Entry>
    {
        public EntryRenderer() : this(Forms.Context)
        {
        }

        public EntryRenderer(Context context) : base(context)
        {
        }

        public EditText Control { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                Control = new EditText(Context);
                Control.FocusChange += (sender, args) => Phone.SetFocus(Element, args.HasFocus);
            }
        }
    }

    /// <summary>The frame's background is its colour with its corner radius (5 unless set), drawn first.</summary>
    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer() : this(Forms.Context)
        {
        }

        public FrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            var color = e.NewElement.BackgroundColor;
            var background = new GradientDrawable();
            background.SetColor(color.IsDefault ? AColor.Transparent : AColor.ParseColor(color.ToHex()));
            background.SetCornerRadius(Context.ToPixels(e.NewElement.CornerRadius == -1 ? 5 : e.NewElement.CornerRadius));
            SetBackground(background);
        }
    }

    /// <summary>
    /// The web view loads its source, and each address it moves to: a page of a host that holds no
    /// cookie starts a session there, so the host gets a session cookie, as a browser keeps it.
    /// </summary>
    public class WebViewRenderer : VisualElementRenderer<WebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            Load((e.NewElement.Source as UrlWebViewSource)?.Url);
            e.NewElement.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == WebView.SourceProperty.PropertyName)
                    Load((Element.Source as UrlWebViewSource)?.Url);
            };
        }

        internal void Load(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) && CookieManager.Instance.GetCookie(url) == null)
                CookieManager.Instance.SetCookie(url, "session=" + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)));
        }
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context self, double dp) => (float)Math.Round(dp * self.Resources.DisplayMetrics.Density);
    }

    public static class Platform
    {
        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement element) => (IVisualElementRenderer)element.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer) => element.SetValue(RendererProperty, renderer);

        /// <summary>Makes the registered renderer of the view and of each view under it that has none; views of other pages are left to their page.</summary>
        internal static void Render(Element element)
        {
            if (element is VisualElement visual && GetRenderer(visual) == null
                && typeof(IVisualElementRenderer).IsAssignableFrom(Registrar.Registered.GetHandlerTypeForObject(visual)))
                SetRenderer(visual, CreateRendererWithContext(visual, Forms.Context));
            foreach (var child in element.LogicalChildren.Where(c => !(c is Page)))
                Render(child);
        }

        /// <summary>The renderer registered for the element's type (ExportRenderer), given the element.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var type = Registrar.Registered.GetHandlerTypeForObject(element)
                ?? throw new InvalidOperationException("No renderer is registered for " + element.GetType());
            var renderer = (IVisualElementRenderer)(type.GetConstructor(new[] { typeof(Context) }) != null
                ? Activator.CreateInstance(type, context)
                : Activator.CreateInstance(type, true));
            renderer.SetElement(element);
            return renderer;
        }
    }
}
