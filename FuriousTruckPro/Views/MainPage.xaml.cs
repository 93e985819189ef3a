/*
 * Xamarin.Forms page that binds a new view model and, on construction, seeds a local game database
 * from an embedded JSON resource when the "top" query finds no items. Tapping a favourite control
 * flags the tapped item as a favourite and writes it back.
 */
using FuriousTruckPro.ViewModels;
using FuriousTruckPro.Models;

using System;
using System.Linq;
using Xamarin.Forms;
using System.IO;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using System.Reflection;
using Newtonsoft.Json;
using Xamarin.Forms.PancakeView;

namespace FuriousTruckPro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        MainPageViewModel viewModel;
        public MainPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new MainPageViewModel();
          // getdata is async void and not awaited, so the constructor returns before seeding
          // completes.
          getdata();
        }
 private void imgfav_Clicked(object sender, EventArgs e)
        {


            // The tapped control's BindingContext must be a Gamedetails, or this cast throws.
            Gamedetails game = (Gamedetails)((BindableObject)sender).BindingContext;
            game.isfav = true;
            var database = new GameitemDatabase();
            database.UpdateItemAsync(game);

         
        }
        public Gamemodel loadjson()
        {
            string filename = "torroren.json";
            Gamemodel games = new Gamemodel();
            var assembly = IntrospectionExtensions.GetTypeInfo(typeof(MainPage)).Assembly;
            // The resource name is the assembly name, a dot, then the file name, for example
            // "<assembly name>.torroren.json".
            using (var fs = new StreamReader(assembly.GetManifestResourceStream($"{assembly.GetName().Name}.{filename}")))
            {
                games = JsonConvert.DeserializeObject<Gamemodel>(fs.ReadToEnd());
            }
            return games;
        }


        private async void getdata()
        {
            IsBusy = true;
            try
            {


                Gamemodel games;
                var database = new GameitemDatabase();
                // Result blocks until the query finishes; seeding happens only when it returns
                // zero items.
                if (database.GetItemsAsync("top").Result.Count <= 0)
                {

                    games = loadjson();
                    // Truck entries are saved first, then top entries.
                    foreach (Gamedetails gamedetails in games.truck)
                    {
                        await database.SaveItemAsync(gamedetails);
                    }
                    foreach (Gamedetails gamedetails in games.top)
                    {
                        await database.SaveItemAsync(gamedetails);
                    }
                }

            }
            catch (Exception e)
            {
               


            }
            finally
            {
                // Runs whether seeding succeeded or threw, since the catch discards exceptions.
                IsBusy = false;
            }
        }
    }
}
