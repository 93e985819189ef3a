/*
 * Keeps string settings in the app's private "MyApp" SharedPreferences file, opening it through
 * the application context on each call. GetValue turns a missing key into an empty string.
 * SaveValue ignores empty values and replaces any earlier entry. DeleteValue removes a key, and
 * both writers commit before returning.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.App;
using FuriousTruckPro.Droid;
using Xamarin.Forms;
using FuriousTruckPro.Views;

namespace FuriousTruckPro.Droid
{
    public class FTPprefrence
    {
       
        public static string GetValue(string key)
        {
            string value = "";
            ISharedPreferences share = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
            string savedValue = share.GetString(key, null);
            if (savedValue == null) {
                value = "";
            }
            else
            {
                value = savedValue;
            }
            return value;
        }
        public static void SaveValue(string key,string val)
        {
            // An empty value is never stored, so passing "" leaves the old entry in place; use
            // DeleteValue to clear a key.
            if (val != "")
            {
                DeleteValue(key);
                ISharedPreferences share = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
                ISharedPreferencesEditor editor = share.Edit();
                editor.PutString(key, val);
                // Commit writes before it returns.
                editor.Commit();
            }
        }

        public static void DeleteValue(string key)
        {
            ISharedPreferences share = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
            ISharedPreferencesEditor editor = share.Edit();
            editor.Remove(key);
            editor.Commit();
        }

    }
}
