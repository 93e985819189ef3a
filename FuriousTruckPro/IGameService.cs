/*
 * Resolved via DependencyService; view models pass Gamepage a game's Content and Title, and
 * Showtost a message.
 */
using FuriousTruckPro.Models;

namespace FuriousTruckPro
{
    public interface IGameService
    {
        void Gamelistpage(string des);
        void Gamepage(string url,string title);
        void connectionpage();
        void Toastmsg();
        void Showtost(string msg);
    }
}
