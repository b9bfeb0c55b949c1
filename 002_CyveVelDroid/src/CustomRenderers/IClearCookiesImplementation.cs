/*
 * Gives shared code an Android implementation of IClearCookies, registered for DependencyService
 * by the Dependency attribute. Clear empties the WebView cookie store, and CheckAppInfo reports
 * whether a given package is installed.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CyveVel.CustomControls;
using CyveVel.Droid.CustomRenderers;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Java.Lang;
using Android.Webkit;

[assembly: Dependency(typeof(IClearCookiesImplementation))]
namespace CyveVel.Droid.CustomRenderers
{
    public class IClearCookiesImplementation : IClearCookies
    {
        /// <summary>
        /// Taken once from the application context when the instance is created.
        /// </summary>
        Context context = Android.App.Application.Context;

        public void Clear()
        {
            CookieManager.Instance.RemoveAllCookie();
            CookieManager.Instance.RemoveSessionCookie();
            // Flush writes the cleared cookie state to storage.
            CookieManager.Instance.Flush();
        }

        public bool CheckAppInfo()
        {
            bool ret;
            try
            {
                // The returned info is discarded; the only signal is whether this call throws
                // NameNotFoundException.
                context.PackageManager.GetPackageInfo("ae.uaepass.mainapp", PackageInfoFlags.Activities);
                ret = true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                ret = false;
            }
            return ret;
        }
    }


}
