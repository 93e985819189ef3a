/*
 * Each test first clears every favourite flag in the database, marks two games on the game list
 * with fav commands, and opens the Favourites page through button3. The tests then check that
 * page's entries and images, what its fav button does, and the isfav flags left in the database.
 * The expected Favourites order puts Monster Hauler first, although it is marked second.
 */
using System.Linq;
using Xunit;

namespace FuriousTruckPro.Tests
{
    /// <summary>Marking games on the game list, and the Favourites page that lists them.</summary>
    public class FavouriteTests
    {
        /// <summary>Marks Furious Drift and Monster Hauler on a list with no favourite, then opens Favourites.</summary>
        static string MarkTwoAndOpenFavourites()
        {
            // Device.Database() without empty keeps the rows; only their isfav flag is cleared, so
            // the favourites come from this helper alone.
            var database = Device.Database();
            foreach (var game in database.GetFavItemAsync().Result)
            {
                game.isfav = false;
                database.UpdateItemAsync(game).Wait();
            }
            Device.Start();
            Device.Run("tap button1");
            // Item 1 of the top list is Furious Drift and item 2 of the more-games list is Monster
            // Hauler.
            Device.Run("fav listtrendvideos 1");
            Device.Run("fav listmorevideos 2");
            // Back returns to home, and button3 opens Favourites; the helper returns that screen.
            Device.Run("back");
            return Device.Run("tap button3");
        }

        [Fact]
        public void MarkedGamesAreExactlyTheFavourites()
        {
            string screen = MarkTwoAndOpenFavourites();
            Assert.Contains("page FavPage", screen);
            Assert.Contains("1. Monster Hauler [imgfav: fav.png]", screen);
            Assert.Contains("2. Furious Drift [imgfav: fav.png]", screen);
            // No third entry means exactly the two marked games are listed.
            Assert.DoesNotContain("3. ", screen);
        }

        [Fact]
        public void TheFavouriteButtonTakesAGameOffTheListAndTheDatabase()
        {
            MarkTwoAndOpenFavourites();
            Device.Run("back");
            // On the game list, Monster Hauler is still second in its list and shows the fav
            // image.
            Assert.Contains("2. Monster Hauler [imgfav: fav.png]", Device.Run("tap button1"));
            Device.Run("back");
            Assert.Contains("1. Monster Hauler", Device.Run("tap button3"));
            // The fav button on entry 1 (Monster Hauler) unmarks it, and Furious Drift moves up to
            // entry 1.
            string screen = Device.Run("fav listtrendvideos 1");
            Assert.DoesNotContain("Monster Hauler", screen);
            Assert.Contains("1. Furious Drift [imgfav: fav.png]", screen);
            // The database must agree with the page: only Furious Drift still has isfav set.
            Assert.Equal(new[] { "Furious Drift" }, Device.Database().GetFavItemAsync().Result.Select(g => g.Title));
            Device.Run("back");
            Assert.Contains("2. Monster Hauler [imgfav: unfav.png]", Device.Run("tap button1"));
        }

        [Fact]
        public void TappingAFavouriteOpensItInPlayActivity()
        {
            MarkTwoAndOpenFavourites();
            // Entry 2 on Favourites is Furious Drift, which opens in PlayActivity.
            string screen = Device.Run("tap listtrendvideos 2");
            Assert.StartsWith("[PlayActivity]", screen);
            Assert.Contains("TextView toolbar_title \"Furious Drift\"", screen);
        }
    }
}
