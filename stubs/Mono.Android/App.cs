// A stand-in for the Android platform: activities, intents, dialogs, permissions and the few
// OS types the app names. Only the members that the app's files call, plus what the phone
// (StandIn.Phone) needs to drive them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Util.Concurrent;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Activity : Context
    {
        internal readonly List<TextView> Views = new List<TextView>();

        public Window Window { get; } = new Window();

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }

        protected internal virtual void OnStart() { }

        protected internal virtual void OnDestroy() { }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public virtual void OnBackPressed() => Finish();

        /// <summary>Builds a view for each element of the layout's XML that has an android:id.</summary>
        public void SetContentView(int layoutResID)
        {
            var ids = Phone.Resources(this, "Id");
            Views.Clear();
            foreach (var e in XDocument.Load(Phone.AppFile("Resources", "layout", Phone.ResourceName(this, "Layout", layoutResID) + ".xml")).Descendants())
            {
                var id = (string)e.Attribute(Phone.AndroidNs + "id");
                if (id == null)
                    continue;
                var view = e.Name.LocalName == "Button" ? new Button() : e.Name.LocalName == "EditText" ? new EditText() : new TextView();
                view.Name = id.Substring(id.IndexOf('/') + 1);
                view.Id = (int)ids.GetField(view.Name).GetValue(null);
                view.Text = (string)e.Attribute(Phone.AndroidNs + "text") ?? "";
                view.Enabled = (string)e.Attribute(Phone.AndroidNs + "enabled") != "false";
                Views.Add(view);
            }
        }

        public T FindViewById<T>(int id) where T : View => Views.FirstOrDefault(v => v.Id == id) as T;

        public void Finish() => Phone.Finish(this);

        /// <summary>
        /// Moves nothing and always returns true, unlike Android, which sends the task to the back
        /// and returns whether it did.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) => true;

        public void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == Phone.UiThread)
                action();
            else
                Phone.Post(action);
        }

        /// <summary>Only the document picker (ACTION_CREATE_DOCUMENT) is started for a result.</summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.Action != Intent.ActionCreateDocument)
                throw new NotSupportedException("the stand-in starts only the document picker for a result");
            intent.Extras.TryGetValue(Intent.ExtraTitle, out var title);
            Phone.OpenPicker(this, requestCode, title);
        }

        /// <summary>
        /// Ignores type and always gives the files folder, unlike Android, which gives a subfolder
        /// named for a non-null type.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(Phone.AppFile("files"));
    }

    public class AlertDialog : IDisposable
    {
        internal Context Owner;
        internal string Title, Message;
        internal readonly List<(string Label, EventHandler<DialogClickEventArgs> Handler)> Buttons =
            new List<(string Label, EventHandler<DialogClickEventArgs> Handler)>();

        public void Show()
        {
            Phone.Dialogs.Add(this);
            Phone.Print("dialog: " + this);
        }

        public override string ToString() => $"{Title} / {Message} " + string.Join(" ", Buttons.Select(b => "[" + b.Label + "]"));

        /// <summary>Disposing does not close the dialog: the app disposes it right after Show.</summary>
        public void Dispose() { }

        public class Builder : IDisposable
        {
            readonly AlertDialog Dialog = new AlertDialog();

            public Builder(Context context) => Dialog.Owner = context;

            public Builder SetTitle(string title)
            {
                Dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                Dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler);

            Builder AddButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                Dialog.Buttons.Add((text, handler));
                return this;
            }

            public AlertDialog Create() => Dialog;

            public void Dispose() { }
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string TelephonyService = "phone", LocationService = "location";

        public object GetSystemService(string name) =>
            name == TelephonyService ? new Android.Telephony.TelephonyManager()
            : name == LocationService ? new Android.Locations.LocationManager()
            : (object)null;

        /// <summary>Queues the work for the UI thread.</summary>
        public IExecutor MainExecutor { get; } = new UiExecutor();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public void StartActivity(Intent intent) => Phone.Start(intent);

        class UiExecutor : IExecutor
        {
            public void Execute(Action command) => Phone.Post(command);
        }
    }

    public class ContentResolver
    {
        public Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(uri.FilePath);
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class DialogClickEventArgs : EventArgs { }

    public class Intent
    {
        public const string
            ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT",
            CategoryOpenable = "android.intent.category.OPENABLE",
            ExtraTitle = "android.intent.extra.TITLE";

        internal readonly Type Component;
        internal readonly string Action;
        internal readonly Dictionary<string, string> Extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type) => Component = type;

        public Intent(string action) => Action = action;

        public Android.Net.Uri Data { get; internal set; }

        /// <summary>
        /// Ignores the flags, unlike Android, which adds them to the intent.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) => this;

        /// <summary>
        /// Ignores the category, unlike Android, which adds it to the intent's categories.
        /// </summary>
        public Intent AddCategory(string category) => this;

        /// <summary>
        /// Ignores the MIME type, unlike Android, which stores it on the intent.
        /// </summary>
        public Intent SetType(string type) => this;

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string
                ReadPhoneState = "android.permission.READ_PHONE_STATE",
                AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE",
                AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION",
                AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) =>
            Phone.RequestPermissions(activity, permissions, requestCode);
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            Phone.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Read from a value the phone can change at run time, unlike Android, where the SDK
            /// level is fixed for the device.
            /// </summary>
            public static BuildVersionCodes SdkInt => Phone.Api;
        }
    }

    public enum BuildVersionCodes
    {
        N = 24,
        P = 28,
        Q = 29
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Net
{
    public class Uri
    {
        internal readonly string FilePath;

        internal Uri(string filePath) => FilePath = filePath;

        public override string ToString() => "file://" + FilePath;
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) => AbsolutePath = path;

        public string AbsolutePath { get; }
    }
}
