// A stand-in for the Android platform: views, widgets, colours, HTML text and the media player,
// with only the members that the app's files call. The phone (StandIn.Phone) prints what a
// person would see or hear.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Text;
using StandIn;

namespace Android.Views
{
    public class View
    {
        internal string Name;
        internal Color? Background;

        public int Id { get; internal set; }

        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public void SetBackgroundColor(Color color) => Background = color;
    }

    public class Window
    {
        internal WindowManagerFlags Flags;

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        ShowWhenLocked = 0x80000
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        internal Color? TextColor;

        public string Text { get; set; } = "";

        public void SetText(ISpanned text, BufferType type) => Text = text.ToString();

        public void SetTextColor(Color color) => TextColor = color;

        public enum BufferType
        {
            Normal,
            Spannable
        }
    }

    public class EditText : TextView { }

    public class Button : TextView { }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        string Text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { Text = text };

        public void Show() => Phone.Print("toast: " + Text);
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public readonly byte R, G, B;

        public Color(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public static Color Red => new Color(255, 0, 0);

        public override string ToString() => $"#{R:X2}{G:X2}{B:X2}";
    }
}

namespace Android.Text
{
    public interface ISpanned { }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0
    }

    public static class Html
    {
        /// <summary>
        /// The markup as plain text: white space runs fold to one space, &lt;br&gt; becomes a new
        /// line, other tags go and entities are decoded (&amp;nbsp; to a no-break space).
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            return new Spanned(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")));
        }

        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => FromHtml(source);

        class Spanned : ISpanned
        {
            readonly string Text;

            public Spanned(string text) => Text = text;

            public override string ToString() => Text;
        }
    }
}

namespace Android.Media
{
    public class MediaPlayer
    {
        public bool IsPlaying { get; private set; }

        /// <summary>Null when the raw resource has no file, as on Android.</summary>
        public static MediaPlayer Create(Context context, int resid)
        {
            var folder = Phone.AppFile("Resources", "raw");
            var name = Phone.ResourceName(context, "Raw", resid);
            return name != null && Directory.Exists(folder) && Directory.GetFiles(folder, name + ".*").Any() ? new MediaPlayer() : null;
        }

        public void Start()
        {
            IsPlaying = true;
            Phone.Print("alarm starts");
        }

        public void Pause()
        {
            IsPlaying = false;
            Phone.Print("alarm stops");
        }

        /// <summary>Releasing stops a playing alarm.</summary>
        public void Release()
        {
            if (IsPlaying)
                Pause();
        }
    }
}
