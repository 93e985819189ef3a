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
          getdata();
        }
 private void imgfav_Clicked(object sender, EventArgs e)
        {


            // The sender's BindingContext must be a Gamedetails item from the list template, or
            // this cast throws.
            Gamedetails mygames = (Gamedetails)((BindableObject)sender).BindingContext;
            mygames.isfav = true;
            var todoItemDatabase = new GameitemDatabase();
            todoItemDatabase.UpdateItemAsync(mygames);

         
        }
        public Gamemodel savejson()
        {
            string json = "torroren.json";
            Gamemodel worldv = new Gamemodel();
            var assembly = IntrospectionExtensions.GetTypeInfo(typeof(MainPage)).Assembly;
            // The manifest resource name is the assembly name, a dot, then the file name, so the
            // JSON must stay embedded at the project root under this name.
            using (var fs = new StreamReader(assembly.GetManifestResourceStream($"{assembly.GetName().Name}.{json}")))
            {
                worldv = JsonConvert.DeserializeObject<Gamemodel>(fs.ReadToEnd());
            }
            return worldv;
        }


        private async void getdata()
        {
            IsBusy = true;
            try
            {


                Gamemodel worldv;
                var todoItemDatabase = new GameitemDatabase();
                // Seeding runs only while the "top" query returns no rows, so once any top row is
                // stored the bundled JSON is never read again.
                if (todoItemDatabase.GetItemsAsync("top").Result.Count <= 0)
                {

                    worldv = savejson();
                    // Both the truck and top lists from the JSON go into the same database.
                    foreach (Gamedetails gamedetails in worldv.truck)
                    {
                        await todoItemDatabase.SaveItemAsync(gamedetails);
                    }
                    foreach (Gamedetails gamedetails in worldv.top)
                    {
                        await todoItemDatabase.SaveItemAsync(gamedetails);
                    }
                }

            }
            catch (Exception e)
            {
               


            }
            finally
            {
                // Clearing IsBusy here keeps the page from staying busy when seeding throws.
                IsBusy = false;
            }
        }
    }
}
