// A stand-in for the Android platform: the phone itself. It holds what the radio, the GPS switch
// and the SIM report, the granted permissions, the screens, the open dialogs, the permission
// prompt and the document picker, and it runs the UI thread's queue. The example and the tests
// drive it; the app's code reaches it only through the Android types of this assembly.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Telephony;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Phone
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public static bool GpsOn = true;
        public static SimState SimState = SimState.Ready;
        public static BuildVersionCodes Api = BuildVersionCodes.Q;
        public static List<CellInfo> Cells = new List<CellInfo>();
        public static readonly HashSet<string> Granted = new HashSet<string>();
        public static readonly List<Activity> Screens = new List<Activity>();
        public static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        /// <summary>Everything the phone printed, in order.</summary>
        public static readonly List<string> Log = new List<string>();

        static (Activity Activity, string[] Permissions, int RequestCode)? Prompt;
        static (Activity Activity, int RequestCode, string Title)? Picker;
        static readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action>();
        internal static Thread UiThread;

        public static Activity Top => Screens.LastOrDefault();

        public static void Print(string text)
        {
            Log.Add(text);
            Console.WriteLine(text);
        }

        internal static void Post(Action action) => Queue.Enqueue(action);

        public static void RunQueue()
        {
            while (Queue.TryDequeue(out var action))
                action();
        }

        /// <summary>Lets the given seconds pass, running the UI queue meanwhile.</summary>
        public static void Wait(double seconds)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            do
            {
                RunQueue();
                Thread.Sleep(10);
            } while (DateTime.Now < end);
            RunQueue();
        }

        /// <summary>Taps the app's icon: starts the activity marked MainLauncher = true.</summary>
        public static void Launch(Assembly app)
        {
            UiThread = Thread.CurrentThread;
            Start(new Intent(null, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
        }

        /// <summary>
        /// Runs the new screen's OnCreate and OnStart before StartActivity returns, unlike Android,
        /// which starts the activity after the caller's code has returned and also calls OnResume.
        /// </summary>
        internal static void Start(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            Screens.Add(activity);
            Print("screen opens: " + Title(activity));
            activity.OnCreate(null);
            activity.OnStart();
        }

        internal static void Finish(Activity activity)
        {
            var wasTop = activity == Top;
            if (!Screens.Remove(activity))
                return;
            Dialogs.RemoveAll(d => d.Owner == activity);
            Print("screen closes: " + Title(activity));
            activity.OnDestroy();
            if (Screens.Count == 0)
                Print("app closed");
            else if (wasTop)
                Top.OnStart();
        }

        static string Title(Activity activity) => activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;

        static TextView View(string name) =>
            (Top ?? throw new InvalidOperationException("no screen is open")).Views.FirstOrDefault(v => v.Name == name)
            ?? throw new ArgumentException($"the screen has no view '{name}'");

        public static void Tap(string id)
        {
            var view = View(id);
            if (view.Enabled)
                view.PerformClick();
        }

        public static void Type(string id, string text)
        {
            if (View(id) is EditText edit && edit.Enabled)
                edit.Text = text;
        }

        /// <summary>Presses the button with that label on the dialog shown last.</summary>
        public static void Press(string label)
        {
            var dialog = Dialogs.LastOrDefault() ?? throw new InvalidOperationException("no dialog is open");
            var button = dialog.Buttons.FirstOrDefault(b => b.Label == label);
            if (button.Label == null)
                throw new ArgumentException($"the dialog has no button '{label}'");
            Dialogs.Remove(dialog);
            button.Handler?.Invoke(dialog, new DialogClickEventArgs());
        }

        public static void Back()
        {
            if (Prompt != null)
                Answer(false);
            else if (Dialogs.Count > 0)
                Dialogs.RemoveAt(Dialogs.Count - 1);
            else
                Top?.OnBackPressed();
        }

        /// <summary>
        /// With nothing left to ask, the request is answered at once as a denial, so permissions
        /// already granted still come back Granted and the rest Denied. Android likewise replies
        /// without a prompt when nothing is left to ask.
        /// </summary>
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Prompt = (activity, permissions, requestCode);
            var declared = Declared();
            var asked = permissions.Where(p => declared.Contains(p) && !Granted.Contains(p)).ToList();
            if (asked.Count == 0)
                Answer(false);
            else
                Print("permission prompt: " + string.Join(", ", asked.Select(p => p.Substring(p.LastIndexOf('.') + 1))));
        }

        /// <summary>Answers the permission prompt; a permission the manifest lacks stays denied.</summary>
        public static void Answer(bool allow)
        {
            var (activity, permissions, requestCode) = Prompt ?? throw new InvalidOperationException("no permission prompt is open");
            Prompt = null;
            if (allow)
                Granted.UnionWith(permissions.Where(Declared().Contains));
            activity.OnRequestPermissionsResult(requestCode, permissions,
                permissions.Select(p => Granted.Contains(p) ? Permission.Granted : Permission.Denied).ToArray());
        }

        static HashSet<string> Declared() =>
            new HashSet<string>(XDocument.Load(AppFile("Properties", "AndroidManifest.xml"))
                .Descendants("uses-permission").Select(e => (string)e.Attribute(AndroidNs + "name")));

        internal static void OpenPicker(Activity activity, int requestCode, string title)
        {
            Picker = (activity, requestCode, title);
            Print("document picker: save as '" + title + "'");
        }

        /// <summary>Answers the document picker with that file, or cancels it when file is null.</summary>
        public static void Pick(string file)
        {
            var (activity, requestCode, _) = Picker ?? throw new InvalidOperationException("no document picker is open");
            Picker = null;
            if (file == null)
                activity.OnActivityResult(requestCode, Result.Canceled, null);
            else
                activity.OnActivityResult(requestCode, Result.Ok, new Intent(Intent.ActionCreateDocument) { Data = new Android.Net.Uri(Path.GetFullPath(file)) });
        }

        /// <summary>A cell as the radio reports it; type is gsm, wcdma, lte or nr.</summary>
        public static CellInfo Cell(string type, string mcc, string mnc, int area, long cid, int asu, bool registered)
        {
            var (info, identity) = type switch
            {
                "gsm" => ((CellInfo)new CellInfoGsm(), (CellIdentity)new CellIdentityGsm()),
                "wcdma" => (new CellInfoWcdma(), new CellIdentityWcdma()),
                "lte" => (new CellInfoLte(), new CellIdentityLte()),
                "nr" => (new CellInfoNr(), new CellIdentityNr()),
                _ => throw new ArgumentException($"unknown cell type '{type}' (gsm, wcdma, lte or nr)")
            };
            identity.MccString = mcc;
            identity.MncString = mnc;
            identity.Area = area;
            identity.Id = cid;
            info.Identity = identity;
            info.CellSignalStrength = new CellSignalStrength { AsuLevel = asu };
            info.IsRegistered = registered;
            return info;
        }

        /// <summary>The screen on top: its title, each view with its state, then what is open over it.</summary>
        public static string Describe()
        {
            var text = new StringBuilder();
            if (Top == null)
                text.AppendLine("(no screen: the app is closed)");
            else
            {
                text.AppendLine("== " + Title(Top) + " ==" + (Top.Window.Flags.HasFlag(WindowManagerFlags.KeepScreenOn) ? " (screen kept on)" : ""));
                foreach (var v in Top.Views)
                    text.AppendLine($"{v.Name}: {v.Text.TrimEnd('\n').Replace("\n", "\n    ")}" + (v.Enabled ? "" : " [disabled]") +
                        (v.TextColor is Android.Graphics.Color c ? $" [text {c}]" : "") +
                        (v.Background is Android.Graphics.Color b ? $" [background {b}]" : ""));
            }
            foreach (var dialog in Dialogs)
                text.AppendLine("dialog: " + dialog);
            if (Prompt != null)
                text.AppendLine("permission prompt open");
            if (Picker != null)
                text.AppendLine("document picker: save as '" + Picker.Value.Title + "'");
            return text.ToString();
        }

        /// <summary>A file that the app's build copies to the output folder (tests shadow-copy the assemblies).</summary>
        internal static string AppFile(params string[] parts) =>
            Path.Combine(new[] { AppDomain.CurrentDomain.BaseDirectory }.Concat(parts).ToArray());

        /// <summary>The app's Resource.KIND class, as Xamarin's build writes it.</summary>
        internal static Type Resources(Context context, string kind) =>
            context.GetType().Assembly.GetTypes().First(t => t.Name == "Resource" && t.DeclaringType == null).GetNestedType(kind);

        internal static string ResourceName(Context context, string kind, int id) =>
            Resources(context, kind)?.GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;
    }
}
