namespace RENSATO.WP8.AdMob
{
    /// <summary>
    /// Represents an AdRequest
    /// </summary>
    public class AdRequest
    {
        /// <summary>
        /// AdRequest constructor for initializing the AdRequestClass.
        /// </summary>
        /// <param name="testing"></param>
        public AdRequest(bool testing)
        {
        }
    }
}
