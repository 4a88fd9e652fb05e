/*
 * PickPhoto shows no picker. It at once passes the name "fakePhoto.jpg" and a new empty
 * MemoryStream to the callback, and errorCallback is never called.
 */
using System;
using System.IO;


namespace RENSATO.WP8
{
    public class PhotoHelper
    {
        public static void PickPhoto(Action<string,Stream> callback, Action<string> errorCallback=null)
        {
            // With a null callback the call does nothing.
            if (callback != null)
            {
                callback("fakePhoto.jpg", new MemoryStream());
            }
            
        }
    }
}
