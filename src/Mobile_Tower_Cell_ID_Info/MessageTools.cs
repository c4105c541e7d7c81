/*
 * Shows messages to the user either as a dialog with one OK button or as a short or long toast.
 * Dialogs take their title from a shared static field, and SetTitle replaces it for all later
 * dialogs.
 */
using Android.App;
using Android.Content;
using Android.Widget;

namespace Mobile_Tower_Cell_ID_Info
{
    public static class MessageTools
    {
        private static string Title = "Elrania Computers";

        public static void SetTitle(string title)
        {
            Title = title;
        }

        public static void ShowInfo(Context context, string message)
        {
            // The OK handler is empty, so tapping it only closes the dialog.
            using (var builder = new AlertDialog.Builder(context)
                    .SetTitle(Title)
                    .SetMessage(message)
                    .SetNeutralButton("OK", (c, e) => { }))
            {
                using (var alert = builder.Create())
                {
                    alert.Show();
                }
            }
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
