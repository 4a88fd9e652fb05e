// The WP8 libraries' example: calls each public class of 001 and 002 once and prints what comes back.
// Both are the project's own plug-in fakes, so empty or fixed answers are what they give.
using System;
using RENSATO.WP8;
using RENSATO.WP8.AdMob;
using RENSATO.WP8.Tiles;
using RENSATO.WP8.UI;

public static class Example
{
	public static void Main()
	{
		// One request object is built once and handed to both ads below.
		var request = new AdRequest(true);
		// The lambda prints only if the library calls OnAdReceived. The summary line at the end of
		// this group prints either way.
		var banner = new AdView("banner-unit", AdFormats.SmartBanner, VerticalAlignment.Top, OnAdReceived: ad => Console.WriteLine("banner received"));
		banner.LoadAd(request);
		banner.Show();
		banner.Hide();
		var interstitial = new InterstitialAd("interstitial-unit", OnAdReceived: ad => Console.WriteLine("interstitial received"));
		interstitial.LoadAd(request);
		interstitial.Show();
		Console.WriteLine("ads: loaded and shown, no callback came back");

		AppFeedbackHelper.SetMailStrings("Feedback", "Hello", "studio@example.com");
		AppFeedbackHelper.SetRateDialogStrings("Rate", "Do you like it?", "Yes", "No");
		AppFeedbackHelper.SetEmailDialogStrings("Mail", "Write to us?", "Yes", "No");
		AppFeedbackHelper.ShowRateDialog(5, 10, true, false, (a, b) => Console.WriteLine("reviewed"));
		AppFeedbackHelper.ShowEmailFeedBackDialog();
		// Reads back the three properties after the setters above, so the printed strings show
		// what those setters left behind.
		Console.WriteLine("feedback: mail to " + AppFeedbackHelper.EmailFeedbackTo + ", rate dialog '" + AppFeedbackHelper.RateDialogTitle + "', mail dialog '" + AppFeedbackHelper.EmailDialogTitle + "'");

		AudioHelper.PauseAudioExternal();
		AudioHelper.SetVolumeAudioExternal(0.5f);
		AudioHelper.ResumeAudioExternal();
		AudioHelper.StopAudioExternal();
		// Asked after StopAudioExternal, so the printed value is the state once the stop has run.
		Console.WriteLine("external audio playing: " + AudioHelper.IsAuidoExternalPlaying());

		Console.WriteLine("app version: " + ClientHelper.GetAppVersion());

		// Only this instance is needed for the two instance calls; ExternalDataNotification and
		// NotificationsEnabled are read and written through the class.
		var notifications = new NotificationHelper();
		notifications.GetNotificationChannelUri("channel", uri => Console.WriteLine("channel uri: " + uri));
		Console.WriteLine("installation id: " + notifications.GetInstallationId());
		NotificationHelper.ExternalDataNotification = "launch data";
		// The operands of the concatenation are evaluated left to right, so the first
		// CatchExternalDataNotification call runs first. The second shows, with ?? turning a null
		// into the word "null", what a repeat read returns.
		Console.WriteLine("external data: " + notifications.CatchExternalDataNotification() + ", then: " + (notifications.CatchExternalDataNotification() ?? "null"));
		Console.WriteLine("notifications enabled: " + NotificationHelper.NotificationsEnabled);

		// stream.Length is read only if PickPhoto calls this lambda.
		PhotoHelper.PickPhoto((name, stream) => Console.WriteLine("picked photo: " + name + ", " + stream.Length + " bytes"));

		// StoreSetting runs before GetSetting because operands are evaluated left to right, so the
		// read uses the key "score" that was just stored.
		Console.WriteLine("setting stored: " + StorageHelper.StoreSetting("score", 12, true) + ", read back: " + StorageHelper.GetSetting("score", -1));

		var tile = new FlipTileData { Title = "Juggler", Count = 3, WideBackContent = "Juggle!" };
		LiveTileHelper.UpdateApplicationTile(tile);
		LiveTileHelper.CreateApplicationTile(tile);
		// Prints the local tile's own fields, not anything read back from LiveTileHelper.
		Console.WriteLine("tile: " + tile.Title + ", count " + tile.Count);

		IPToastHelper.ShowToast(1000, () => Console.WriteLine("toast done"));
		// Printed whether or not the completion lambda above has run.
		Console.WriteLine("toast: shown, no completion came back");
	}
}
