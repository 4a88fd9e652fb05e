using System;


namespace RENSATO.WP8.AdMob
{
    /// <summary>
    /// The handlers passed in are never stored or invoked, so callers must not wait on them.
    /// </summary>
    public class InterstitialAd
    {
        /// <summary>
        /// Interstitial Ads Default Constructor
        /// </summary>
        /// <param name="adUnitId">The Ad units ID</param>
        /// <param name="OnAdReceived">Event Handler for receiving an Ad</param>
        /// <param name="OnFailedToReceiveAd">Event Handler for failing to receive an Ad</param>
        /// <param name="OnDismissingOverlay">Event handler for dismissing Overlay</param>
        /// <param name="ShowingOverlay">Event handler for showing Overlay</param>
        /// <param name="OnLeavingApplication">Event handler for leaving the Application</param>

        public InterstitialAd(string adUnitId, Action<object> OnAdReceived = null, Action<object> OnFailedToReceiveAd = null,
            Action<object> OnDismissingOverlay = null, Action<object> ShowingOverlay = null,
            Action<object> OnLeavingApplication = null)
        {
        }

        /// <param name="req">The <see cref="AdRequest"/></param>
        public void LoadAd(AdRequest req)
        {
        }

        /// <summary>
        /// Show has an empty body, so an unloaded ad may be shown without error.
        /// </summary>
        public void Show()
        {
        }    
    }
}
