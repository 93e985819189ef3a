/*
 * Page with a web view whose source is set to the string passed to the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FuriousTruckPro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayPage : ContentPage
    {
        public string content;

        public PlayPage(string content)
        {
            InitializeComponent();

            this.content = content;

            webView.Source = content;
        }
    }
}
