/*
 * Static entry points for checking and controlling audio outside the app. IsAuidoExternalPlaying
 * always returns false, and the pause, resume, stop and volume methods do nothing and ignore their
 * argument.
 */
namespace RENSATO.WP8 {
    public static class AudioHelper
    {
        public static bool IsAuidoExternalPlaying()
        {
            return false;
        }

        public static void PauseAudioExternal()
        {
            
        }

        public static void ResumeAudioExternal()
        {
            
        }

        public static void StopAudioExternal()
        {
            
        }

        public static void SetVolumeAudioExternal(float v)
        {
            
        }
    }
}
