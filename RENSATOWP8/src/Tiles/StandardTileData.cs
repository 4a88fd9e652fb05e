/*
 * Holds a tile's title, back-face text, two image addresses and an optional count as plain get/set
 * properties that store and return values unchanged, with no checks.
 */
using System;
namespace RENSATO.WP8.Tiles
{
    public class StandardTileData
    {
        private string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Leaves every property null, so callers set only the values they need.
        /// </summary>
        public StandardTileData()
        {
        }
        private Uri _backBackgroundImage;
        public Uri BackBackgroundImage
        {
            get { return _backBackgroundImage; }
            set { _backBackgroundImage = value; }
        }
        private string _backContent;
        public string BackContent 
        {
            get { return _backContent; }
            set { _backContent = value; }
        }
        /// <summary>
        /// The setter stores any Uri as given, relative or absolute, without checking it.
        /// </summary>
        private Uri _BackgroundImage;
        public Uri BackgroundImage
        {
            get { return _BackgroundImage; }
            set { _BackgroundImage = value; }
        }
        private string _backTitle;
        public string BackTitle 
        {
            get { return _backTitle; }
            set { _backTitle = value; }
        }
        /// <summary>
        /// Nullable, so an unset count (null) stays distinct from an explicit zero.
        /// </summary>
        private int? _count;
        public int? Count 
        {
            get { return _count; }
            set { _count = value; }
        }
    }

}
