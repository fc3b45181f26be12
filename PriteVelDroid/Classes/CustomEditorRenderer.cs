/*
 * Registered for every Xamarin.Forms Editor in the app, so each editor's native Android control is
 * drawn with a transparent background instead of the platform default.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using PriteVel.Droid.Classes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Editor), typeof(CustomEditorRenderer))]
namespace PriteVel.Droid.Classes
{
    [Obsolete]
    public class CustomEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            // Control is the native view; the null check skips the recolouring when no native view
            // exists.
            if (Control != null)
            {
                Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
            }
        }
    }
}
