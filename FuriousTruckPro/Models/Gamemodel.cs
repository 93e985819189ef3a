/*
 * Holds two lists of game rows, under the category names queried.
 */
using System.Collections.Generic;

namespace FuriousTruckPro.Models
{
    public class Gamemodel
    {
        public List<Gamedetails> truck { get; set; }
        public List<Gamedetails> top { get; set; }


    }
}
