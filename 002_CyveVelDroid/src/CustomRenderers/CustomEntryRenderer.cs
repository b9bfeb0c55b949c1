using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using CyveVel.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(CustomEntryRenderer))]
namespace CyveVel.Droid.CustomRenderers
{
    class CustomEntryRenderer : EntryRenderer
    {
        EditText nativeEditText;
        System.EventHandler<FocusEventArgs> focused, unfocused;
        /// <summary>
        /// Runs each time the renderer gets an Entry, or loses it (a null new element). It restyles
        /// the native EditText as a single line with black text, a transparent fill and a 2-pixel
        /// border.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // The focus handlers of the entry this renderer leaves go with it.
            if (e.OldElement != null)
            {
                e.OldElement.Focused -= focused;
                e.OldElement.Unfocused -= unfocused;
            }
            if (e.NewElement == null)
            {
                return;
            }
            nativeEditText = Control;
            nativeEditText.SetSingleLine();
            nativeEditText.SetTextColor(Android.Graphics.Color.Black);
            // One drawable is kept per control so the focus handlers below can recolour its stroke
            // in place without building a new background.
            GradientDrawable customBG = new GradientDrawable();
            // set the color of the background
            customBG.SetColor(Android.Graphics.Color.Transparent);
            // set the border radius 
            customBG.SetCornerRadius(3);
            // set thw border width
            int borderWidth = 2;
            customBG.SetStroke(borderWidth, Android.Graphics.Color.LightGray);

            Control.SetBackground(customBG);
            Control.SetCursorVisible(true);

            // Focus turns the border orange. Losing focus sets plain gray, not the light gray used
            // at first, and restores black text.
            focused = (object sender, Xamarin.Forms.FocusEventArgs args) => customBG.SetStroke(borderWidth, Android.Graphics.Color.ParseColor("#F5874A"));
            unfocused = (object sender, FocusEventArgs args) => {
                customBG.SetStroke(borderWidth, Android.Graphics.Color.Gray);
                nativeEditText.SetTextColor(Android.Graphics.Color.Black);
            };
            Element.Focused += focused;
            Element.Unfocused += unfocused;
            // Only password entries are masked; other entries keep their default transformation.
            if (e.NewElement.IsPassword)
            {
                Control.TransformationMethod = new PasswordTransformationMethod();
            }
            

        }

    }
}
