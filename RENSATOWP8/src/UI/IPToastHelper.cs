/*
 * ShowToast displays nothing, ignores milliTimeShow and never calls onComplete.
 */
using System;



namespace RENSATO.WP8.UI

{
    public class IPToastHelper
    {
        public static void ShowToast(int milliTimeShow, Action onComplete)
        {
        }
    }

}
