// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the
// activity that loads the application, the renderer base classes that 002 derives from and the
// lookup of renderers. No renderer is made for the running app: nothing is drawn. A renderer is
// made on request (Platform.CreateRendererWithContext) and keeps its native view.
using System;
using CyveVel.Stubs;
using Xamarin.Forms.Internals;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using Bundle = Android.OS.Bundle;
using Context = Android.Content.Context;
using EditText = Android.Widget.EditText;
using GradientDrawable = Android.Graphics.Drawables.GradientDrawable;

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

    /// <summary>The frame's background is its colour with its corner radius, drawn first.</summary>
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
            background.SetCornerRadius(Context.ToPixels(e.NewElement.CornerRadius));
            SetBackground(background);
        }
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context self, double dp) => (float)Math.Round(dp * self.Resources.DisplayMetrics.Density);
    }

    public static class Platform
    {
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
