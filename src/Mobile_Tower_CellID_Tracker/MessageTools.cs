/*
 * Shows user messages on Android, as an OK dialog carrying a shared title or as short or long
 * toasts.
 */
using Android.App;
using Android.Widget;
using Android.Content;

namespace Mobile_Tower_CellID_Tracker
{
	static public class MessageTools
	{
		/// <summary>
		/// Static and shared by every dialog shown later, so SetTitle changes the title for all
		/// later ShowInfo calls.
		/// </summary>
		static string Title = "Example Soft";

		public static void SetTitle(string title)
		{
			Title = title;
		}

		public static void ShowInfo(Context context, string message)
		{
			var builder = new AlertDialog.Builder(context)
				.SetTitle(Title)
				.SetMessage(message)
				.SetNeutralButton("OK", (c, e) => { });
			using (builder)
			using (var dlg = builder.Create())
				dlg.Show();
		}
		public static void ShowToastShort(Context context, string text)
		{
			Toast.MakeText(context, text, ToastLength.Short).Show();
		}

		public static void ShowToastLong(Context context, string text)
		{
			Toast.MakeText(context, text, ToastLength.Long).Show();
		}
	}
}
