/*
 * Builds MainPage and MainPageViewModel directly on the main thread through Device.OnMain, and
 * checks how the page seeds the database and how the view model splits the games into lists.
 * Seeding finishes after the constructor returns, so the tests poll the row count for up to 10
 * seconds.
 */
using System.Linq;
using System.Threading;
using FuriousTruckPro.ViewModels;
using FuriousTruckPro.Views;
using Xamarin.Forms;
using Xunit;

namespace FuriousTruckPro.Tests
{
    public class GameListTests
    {
        static MainPage NewMainPage() => Device.OnMain(() =>
        {
            // Forms.Init runs on the main thread before the page is built; it is passed no context
            // or bundle.
            Forms.Init(null, null);
            return new MainPage();
        });

        [Fact]
        public void MainPageSeedsAnEmptyDatabaseAndItsViewModelListsTopAndTruckGames()
        {
            var database = Device.Database(empty: true);
            NewMainPage();
            // SpinUntil polls the count and fails the test if it has not reached 6 within 10000
            // ms.
            Assert.True(SpinWait.SpinUntil(() => database.getitemcount().Result == 6, 10000));

            var viewModel = Device.OnMain(() => new MainPageViewModel());
            Assert.Equal(new[] { "Furious Drift", "Highway Rush", "Hill Climb" }, viewModel.Bestgames.Select(g => g.Title));
            Assert.Equal(new[] { "Truck Racer", "Monster Hauler", "Desert Rally" }, viewModel.Moregames.Select(g => g.Title));
        }

        [Fact]
        public void AnotherMainPageAddsNoRowsWhileATopGameIsStored()
        {
            var database = Device.Database(empty: true);
            // The truck games from loadjson are kept so that they can be deleted now and saved
            // back at the end.
            var truck = NewMainPage().loadjson().truck;
            Assert.True(SpinWait.SpinUntil(() => database.getitemcount().Result == 6, 10000));
            foreach (var game in truck) database.DeleteItemAsync(game).Wait();

            NewMainPage();
            // The pause gives any seeding time to happen before the check, which then shows that
            // the row count stays at 3.
            Thread.Sleep(300);
            Assert.Empty(database.GetItemsAsync("truck").Result);
            Assert.Equal(3, database.getitemcount().Result);
            // The truck rows are restored so that later tests see all 6 games again.
            foreach (var game in truck) database.SaveItemAsync(game).Wait();
        }
    }
}
