// Stand-in for Mono.Android's Android.Graphics, Android.Text, Android.Net, Android.Runtime,
// Java.Lang and Java.IO: only the members the app calls, under Xamarin's names.
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Java.Lang
{
    public class Object { }

    public interface ICharSequence { }

    public sealed class Class : Object
    {
        public static Class FromType(Type type) => new Class();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty here, while Xamarin's version refreshes the generated resource id values.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        /// <summary>
        /// Every color in this stub is default(Color), with all channels zero. Xamarin's Color
        /// gives the named color or the requested RGB value.
        /// </summary>
        public static Color White => default;
        public static Color MediumSeaGreen => default;
        public static Color SkyBlue => default;
        public static Color Rgb(int red, int green, int blue) => default;
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1 }

    public class Typeface : Java.Lang.Object
    {
        Typeface(TypefaceStyle style) { Style = style; }
        public TypefaceStyle Style { get; }
        public bool IsBold => Style == TypefaceStyle.Bold;
        public static Typeface DefaultFromStyle(TypefaceStyle style) => new Typeface(style);
    }
}

namespace Android.Text
{
    using Java.Lang;

    public interface ISpanned : ICharSequence { }

    [Flags]
    public enum InputTypes { ClassNumber = 2 }

    public static class Html
    {
        sealed class Spanned : Java.Lang.Object, ISpanned
        {
            readonly string text;
            public Spanned(string text) { this.text = text; }
            public override string ToString() => text;
        }

        // der Text ohne Tags, Entities aufgelöst; Leerraum wie im Browser zusammengefasst, Absätze und <br> als Zeilenumbruch
        public static ISpanned FromHtml(string source)
        {
            string s = Regex.Replace(source, @"\s+", " ");
            s = Regex.Replace(s, @"\s*(</p>|<br\s*/?>)\s*", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*(>|$)", "");
            s = Regex.Replace(s, @" *\n *", "\n");
            return new Spanned(WebUtility.HtmlDecode(s).Trim());
        }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Net
{
    public enum ConnectivityType { Wifi = 1 }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }

    // das Gerät ist immer über WLAN verbunden
    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>
        /// Xamarin's ActiveNetworkInfo is null when no network is active; in this stub it is never
        /// null.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo { IsConnected = true };
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) => new NetworkInfo { IsConnected = networkType == ConnectivityType.Wifi };
    }
}
