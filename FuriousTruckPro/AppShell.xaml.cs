/*
 * Shell subclass whose constructor only builds the layout declared in its paired XAML.
 */
using FuriousTruckPro.ViewModels;
using FuriousTruckPro.Views;
using Xamarin.Forms;

namespace FuriousTruckPro
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
