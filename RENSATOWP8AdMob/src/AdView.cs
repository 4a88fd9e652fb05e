using System;
namespace RENSATO.WP8.AdMob
{
    /// <summary>
    /// Every member has an empty body, so no ad is requested, drawn or reported back.
    /// </summary>
    public class AdView
    {
        /// <summary>
        /// AdView for default constructor.
        /// </summary>
        /// <param name="adUnitId">Ad UnitsID</param>
        /// <param name="format">Ad Format</param>
        /// <param name="valign">Ad vertical alignment</param>
        /// <param name="OnAdReceived">Event handler for Ad received</param>
        /// <param name="OnFailedToReceiveAd">Event handler for lost to receive Ad</param>
        /// <param name="OnDismissingOverlay">Event handler for dismissing overlay</param>
        /// <param name="ShowingOverlay">Event handler for showing overlay</param>
        /// <param name="OnLeavingApplication">Event handler for leaving the application</param>
        public AdView(string adUnitId, AdFormats format, VerticalAlignment valign,            
            Action<object> OnAdReceived = null, Action<object> OnFailedToReceiveAd = null,
            Action<object> OnDismissingOverlay = null, Action<object> ShowingOverlay = null,
            Action<object> OnLeavingApplication = null)
        {
        }

        /// <param name="req">The <see cref="AdRequest"/></param>
        public void LoadAd(AdRequest req)
        {
        }

        /// <summary>
        /// Show does nothing, so calling it before LoadAd is allowed and has no effect.
        /// </summary>
        public void Show()
        {
        }

        /// <summary>
        /// Hide does nothing and may be called any number of times, even before Show.
        /// </summary>
        public void Hide()
        {
        }        
    }
}
