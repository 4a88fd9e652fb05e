/*
 * Defines the ad formats, Banner or SmartBanner, that the AdView constructor accepts.
 */
namespace RENSATO.WP8.AdMob
    {
        public enum AdFormats { Banner, SmartBanner }
}
