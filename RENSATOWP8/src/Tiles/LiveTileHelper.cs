/*
 * The tile update writes one line to the debug output, and tile creation does nothing. Neither one
 * reads tiledata, forceCreate or uri, which defaults to MainPage.xaml.
 */
using System.Diagnostics;


namespace RENSATO.WP8.Tiles
{
    public class LiveTileHelper
    {
        public static void UpdateApplicationTile(FlipTileData tiledata, bool forceCreate = false, string uri = "MainPage.xaml")
        {
            Debug.WriteLine("Fake Updating Tile");
        }

        public static void CreateApplicationTile(FlipTileData tiledata, string uri = "MainPage.xaml")
        {
           
        }

       
    }
}
