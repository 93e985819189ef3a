/*
 * Fills two lists for the main screen: Bestgames with rows whose Category is "top" and Moregames
 * with rows of category "truck", each given an icon name from its isfav flag. The constructor
 * starts both loads without awaiting them, so both set IsBusy true and whichever finishes first
 * sets it back to false. Tapping a game opens it through the platform service when online,
 * otherwise a toast is shown.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FuriousTruckPro.Views;
using FuriousTruckPro.Models;
using FuriousTruckPro.Services;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Plugin.Connectivity;

namespace FuriousTruckPro.ViewModels
{
    public class MainPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Constructing this blocks until the Gamedetails table is ready, since GameitemDatabase
        /// waits on its setup.
        /// </summary>
        GameitemDatabase database = new GameitemDatabase();
        public Command LoadItemsCommand { get; set; }
        public IDataStore<Gamedetails> DataStore => DependencyService.Get<IDataStore<Gamedetails>>();
        bool isBusy = false;
        public ObservableCollection<Gamedetails> Bestgames { get; set; }
        public ObservableCollection<Gamedetails> Moregames { get; set; }
        public ICommand Tapimgselect { get; set; }
        string _conn;

        public string Conn { get => _conn; set { _conn = value; OnPropertyChanged("Conn"); } }
        public MainPageViewModel()
        {
            Bestgames = new ObservableCollection<Gamedetails>();
            Tapimgselect = new Command<Gamedetails>(OnImgTapped);
            Moregames = new ObservableCollection<Gamedetails>();

            Bestgame();
            Moregame();


          

        }
        async void OnImgTapped(Gamedetails game)
        {
            
        

            // When the device reports a connection, the game's Content and Title go to Gamepage;
            // otherwise only a toast appears.
            if(CrossConnectivity.Current.IsConnected)
            {

                isBusy = true;
                DependencyService.Get<IGameService>().Gamepage(game.Content, game.Title);
               
                isBusy = false;

            }
            else
            {
                DependencyService.Get<IGameService>().Showtost("Internet not available, Cross check your internet connectivity and try again");

            }



            

        }

        public event PropertyChangedEventHandler PropertyChanged;


        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        protected bool SetProperty<T>(ref T backingStore, T value,
    [CallerMemberName] string propertyName = "",
    Action onChanged = null)
        {
            // Example: setting IsBusy to true while it is true returns false and raises no
            // PropertyChanged.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The local copy keeps a handler removed after the null check from causing a null
            // call.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        async void Moregame()
        {
         

            IsBusy = true;
            try
            {

                // Cleared before the query, so a repeat call doesn't duplicate rows; if the query
                // throws, the list stays empty.
                Moregames.Clear();
           

            var games = await database.GetItemsAsync("truck");

                foreach (var game in games)
                {

                    // Example: a row with isfav true gets fav.png, one with false gets unfav.png.
                    game.isfavicon = game.isfav ? "fav.png" : "unfav.png";
                    Moregames.Add(game);
                }
          

            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even after the catch swallows a query error, so IsBusy is reset either way.
                IsBusy = false;
            }
            

        

        }

        async void Bestgame()
        {
         

            IsBusy = true;
            try
            {
          


            Bestgames.Clear();
         

            var games = await database.GetItemsAsync("top");

                foreach (var game in games)
                {

                    game.isfavicon = game.isfav ? "fav.png" : "unfav.png";
                    Bestgames.Add(game);
                }
          
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
            

        }
    }
}
