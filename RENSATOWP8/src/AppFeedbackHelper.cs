/*
 * Keeps the text for a feedback e-mail and for a rate dialog and an e-mail dialog in public static
 * fields, each starting as an empty string. Each Set method overwrites one group of fields at
 * once. ShowRateDialog and ShowEmailFeedBackDialog have empty bodies, so they read none of these
 * fields, show nothing and never invoke onReview or onFeedBack.
 */
using System;


namespace RENSATO.WP8
{
    public class AppFeedbackHelper
    {

        /// <summary>
        /// Static, so a value set once is shared by every caller for the life of the process.
        /// </summary>
        public static string EmailFeedbackSubject = "";
        public static string EmailFeedbackBody = "";
        public static string EmailFeedbackTo = "";

        public static string RateDialogTitle = "";
        public static string RateDialogContent = "";
        public static string RateDialogOkString = "";
        public static string RateDialogNoString = "";

        public static string EmailDialogTitle = "";
        public static string EmailDialogContent = "";
        public static string EmailDialogOkString = "";
        public static string EmailDialogNoString = "";

        /// <summary>
        /// Values are assigned as given, with no null or empty check, and a later call replaces all
        /// three.
        /// </summary>
        public static void SetMailStrings(string subject, string body, string to)
        {
            EmailFeedbackSubject = subject;
            EmailFeedbackBody = body;
            EmailFeedbackTo = to;
        }

        public static void SetRateDialogStrings(string title, string content, string okString, string noString)
        {
            RateDialogTitle = title;
            RateDialogContent = content;
            RateDialogOkString = okString;
            RateDialogNoString = noString;
        }

        public static void SetEmailDialogStrings(string title, string content, string okString, string noString)
        {
            EmailDialogTitle = title;
            EmailDialogContent = content;
            EmailDialogOkString = okString;
            EmailDialogNoString = noString;
        }

        /// <summary>
        /// None of count, secondcount, showFeedback or forceRate is read here.
        /// </summary>
        public static void ShowRateDialog(int count, int secondcount, bool showFeedback, bool forceRate, Action<int,int> onReview=null, Action<int, int> onFeedBack=null)
        {
           
        }


        public static void ShowEmailFeedBackDialog()
        {
            
        }

    }
}
