/*
 * Row type for the SQLite table of games. ID is a primary key without auto-increment, so the
 * caller supplies it; isfav is the flag favourites are queried by, and isfavicon holds an icon
 * file name set by view models.
 */
using System;
using SQLite;
namespace FuriousTruckPro.Models
{
    public class Gamedetails
    {
       


        [PrimaryKey]
        public int ID { get; set; }

        public string Content { get; set; }
        public string Thumbnail { get; set; }
        public string Thumbnail_Large { get; set; }
        public string Title { get; set; }
        public string isPremium { get; set; }
        public string Description { get; set; }
        public string Regdate { get; set; }
        public string PlayCount { get; set; }
        public string isfavicon { get; set; }
        public string isFavorite { get; set; }
        public string avrate { get; set; }
        public string ownrate { get; set; }
        public string Type { get; set; }
        public string Category { get; set; }
        public bool isfav { get; set; }


    }
}
