/*
 * Android implementation of IGameService, registered with the Xamarin.Forms dependency service.
 * Each call is forwarded to the current GameActivity, and Gamepage may first show a Unity Ads
 * rewarded video over MainActivity.
 */
using System;
using FuriousTruckPro.Droid;
using Xamarin.Forms;
using FuriousTruckPro.Views;
using Com.Unity3d.Ads;
using Android.Content;
using Android.App;

[assembly: Dependency(typeof(GameServices))]
namespace FuriousTruckPro.Droid
{
    public class GameServices : IGameService
    {
        /// <summary>
        /// Read at each call, so it is the GameActivity that was created last.
        /// </summary>
        private GameActivity game => GameActivity.instance;
        public void Gamelistpage(string des)
        {
        }

        public void Gamepage(string url, string title)
        {
            MainActivity main = MainActivity.instance;
            // The ad plays only when MainActivity.schemaurl is empty and the placement is ready.
            // Any exception from Show is dropped, so the page still opens below.
            if (main.schemaurl == "" && UnityAds.InvokeIsReady("rewardedVideo")) 
            {
                try {UnityAds.Show(main, "rewardedVideo");} catch (Exception) {}
            }
            
            game.View(url, title);
            
        }

        public void Toastmsg()
        {
            game.Showtost("");
        }
        public void connectionpage()
        {
        }
        public void Showtost(string msg)
        {
            game.Showtost(msg);
        }
    }
}
