/*
 * Data for a flip tile, adding a small background image, wide front and back images and wide back
 * text to StandardTileData. The constructor leaves all four added properties null.
 */
using System;

namespace RENSATO.WP8.Tiles
{
    public class FlipTileData : StandardTileData
    {
        public Uri SmallBackgroundImage { get; set; }
        public Uri WideBackBackgroundImage { get; set; }
        public string WideBackContent { get; set; }
        public Uri WideBackgroundImage { get; set; }

        /// <summary>
        /// Member object for Flip Tile.
        /// </summary>
        public FlipTileData()
        {

        }
    }
}
