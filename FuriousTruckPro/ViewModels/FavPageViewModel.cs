/*
 * Shows the rows marked as favourite and lets the user open one or take it off the favourites. The
 * constructor starts getdata without awaiting it, so Moregames fills after construction returns.
 * Tapping opens the game through the platform service when online and shows a toast otherwise;
 * unfavouriting saves the row and reloads.
 */
using FuriousTruckPro.Models;
using FuriousTruckPro.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Plugin.Connectivity;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace FuriousTruckPro.ViewModels
{
    /// <summary>
    /// Lists the user's favourites; bindings are told when IsBusy or Conn change.
    /// </summary>
    public class FavPageViewModel : INotifyPropertyChanged
    {
        string _conn;
        /// <summary>
        /// Construction blocks until the table exists; the connection behind this wrapper is static
        /// and shared with other instances.
        /// </summary>
        GameitemDatabase database = new GameitemDatabase();
        public Command LoadItemsCommand { get; set; }
        public IDataStore<Gamedetails> DataStore => DependencyService.Get<IDataStore<Gamedetails>>();
        bool isBusy = false;
        public ObservableCollection<Gamedetails> Bestgames { get; set; }
        public ObservableCollection<Gamedetails> Moregames { get; set; }
        public ICommand Tapimgselect { get; set; }
        public ICommand FavClickCommand { get; set; }
        public string Conn { get => _conn; set { _conn = value; OnPropertyChanged("Conn"); } }
        public FavPageViewModel()
        {
            Bestgames = new ObservableCollection<Gamedetails>();
            Tapimgselect = new Command<Gamedetails>(OnImgTapped);
            FavClickCommand = new Command<Gamedetails>(OnFavClicked);
            Moregames = new ObservableCollection<Gamedetails>();
            getdata();
        }
        async void OnImgTapped(Gamedetails game)
        {

            if (CrossConnectivity.Current.IsConnected)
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
        /// <summary>
        /// Takes the game off the favourites, saves it, and loads the list again.
        /// </summary>
        async void OnFavClicked(Gamedetails game)
        {
            // The object is changed before the update, so UpdateItemAsync writes it by ID and the
            // reload then leaves it out of the list.
            game.isfav = false;
            await database.UpdateItemAsync(game);
            getdata();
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
            // Example: IsBusy is false and is set to false, Equals returns true, so no event is
            // raised and false is returned.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the handler to a local keeps a subscriber removed between the null check and
            // Invoke from causing a null call.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        async void getdata()
        {


            IsBusy = true;
            try
            {

                // Clearing first keeps a reload, such as after unfavouriting, from adding the same
                // rows twice.
                Moregames.Clear();


                var games = await database.GetFavItemAsync();

                foreach (var game in games)
                {
                    // GetFavItemAsync selects only rows with isfav true, so rows reaching here
                    // normally get fav.png.
                    if (game.isfav == false)
                    {
                        game.isfavicon = "unfav.png";
                    }
                    else
                    {
                        game.isfavicon = "fav.png";
                    }
                    Moregames.Add(game);
                }


            }
            catch (Exception)
            {
            }
            finally
            {
                // A failed query is swallowed by the empty catch; this still runs, so IsBusy never
                // stays true after a load.
                IsBusy = false;
            }





        }

    }
}
