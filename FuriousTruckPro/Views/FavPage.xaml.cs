/*
 * Code-behind for a Xamarin.Forms content page whose constructor just builds its XAML-defined
 * layout.
 */
using FuriousTruckPro.Models;
using FuriousTruckPro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace FuriousTruckPro.Views
{
    public partial class FavPage : ContentPage
    {
        public FavPage()
        {
            // Loads the XAML layout; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
