/*
 * Reports the app version as the constant string "1.0".
 */
namespace RENSATO.WP8
{
    public class ClientHelper
    {
        public static string GetAppVersion()
        {
            return "1.0";
        }

    }
}
