/*
 * This settings API keeps nothing. StoreSetting reports true and RemoveSetting does nothing, while
 * reads return default(T) or the caller's defaultVal, so a stored value is never read back.
 */
namespace RENSATO.WP8
{
    public class StorageHelper
    {
        public static bool StoreSetting(string key, object value, bool overwrite)
        {
            return true;
        }

        public static T GetSetting<T>(string key)
        {
            return default(T);
        }

        public static T GetSetting<T>(string key, T defaultVal)
        {
            return defaultVal;
        }

        public static void RemoveSetting(string key)
        {

        }
    }
}
