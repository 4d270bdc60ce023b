/*
 * Data shapes for map markers: a list wrapper, plus string coordinates, popup HTML and a label per
 * marker.
 */
using System.Collections.Generic;

namespace PreBuildGalvevex.Models 
{
    public class MarkerList
    {
        public List<Marker> markers { get; set; }

    }

    public class Marker
    {
        public string lat { get; set; }
        public string lng { get; set; }
        public string html { get; set; }
        public string label { get; set; }
    }
}
