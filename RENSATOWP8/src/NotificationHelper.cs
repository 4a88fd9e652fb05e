/*
 * Exposes the push channel URI, an installation ID and the enabled state, and hands over data left
 * in a static slot. The channel and ID calls return fixed strings. The two events are declared but
 * never raised in this class.
 */
using System;
using System.Collections.Generic;


namespace RENSATO.WP8
{
    public class NotificationHelper
    {

        public delegate void ChannelEvent(string resp);
        public enum NotificationType { RAW, TOAST, TILE }

        /// <summary>
        /// Public and static, so any code may set it, and CatchExternalDataNotification reads and
        /// clears it.
        /// </summary>
        public static string ExternalDataNotification = null;

        public event Action<string, int> OnNotificationReceived;
        public event Action<IDictionary<string, string>> OnToastNotificationReceived;

        /// <summary>
        /// Calls ChannelUriUpdated synchronously, before returning, and never calls ErrorOccurred.
        /// A null ChannelUriUpdated throws NullReferenceException.
        /// </summary>
        public void GetNotificationChannelUri(string channelName, ChannelEvent ChannelUriUpdated, ChannelEvent ErrorOccurred = null)
        {
            ChannelUriUpdated("FakeURI");
        }

        public string GetInstallationId()
        {

            return "FakeID";
        }

        /// <summary>
        /// The first call after the slot is set returns its value, and later calls return null
        /// until it is set again.
        /// </summary>
        public string CatchExternalDataNotification()
        {
            var ext = ExternalDataNotification;
            ExternalDataNotification = null;

            return ext;
        }

        public void DisableNotifications()
        {

        }

        public void EnableNotifications()
        {

        }

        /// <summary>
        /// True whether or not DisableNotifications was called, since that method changes no state.
        /// </summary>
        public static bool NotificationsEnabled
        {
            get
            {
                return true;
            }
        }

    }
}
