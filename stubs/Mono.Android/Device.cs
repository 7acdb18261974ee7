// Stand-in for the Android platform's device services: notifications (Android.App), toasts (Android.Widget),
// location (Android.Locations) and the few graphics types they take (Android.Graphics). The device's side shows what
// is on the screen (the foreground notifications, the latest toast) and acts out the GPS receiver.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        Notification(string title) { Title = title; }

        // The device's side: what the notification shows.
        public string Title { get; }

        public class Builder : Java.Lang.Object
        {
            string title;

            public Builder(Context context) { }

            public Builder(Context context, string channelId) { }

            public Builder SetContentTitle(string title) { this.title = title; return this; }
            /// <summary>
            /// These setters drop their argument in this stub, so only the title reaches the
            /// notification; Android's builder stores each of them.
            /// </summary>
            public Builder SetContentText(string text) { return this; }
            public Builder SetContentIntent(PendingIntent intent) { return this; }
            public Builder SetSmallIcon(Icon icon) { return this; }
            public Builder SetOngoing(bool ongoing) { return this; }
            public Builder SetChannelId(string channelId) { return this; }
            public Builder SetAutoCancel(bool autoCancel) { return this; }

            public Notification Build() { return new Notification(title); }
        }
    }

    public enum NotificationImportance { Default = 3, High = 4 }

    public enum NotificationVisibility { Private = 0, Public = 1 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { }

        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
        public void SetVibrationPattern(long[] pattern) { }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<Service, Notification> foreground = new Dictionary<Service, Notification>();

        /// <summary>
        /// Does nothing here; Android registers the channel that notifications then name.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { }

        internal void Post(Service service, Notification notification) { foreground[service] = notification; }

        internal void Cancel(Service service) { foreground.Remove(service); }

        // The device's side: the notifications on the screen.
        public Notification[] GetActiveNotifications() { return foreground.Values.ToArray(); }
    }

    [Flags]
    public enum PendingIntentFlags { CancelCurrent = 0x10000000 }

    public class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // Ignores its arguments and launches nothing in this stub; Android's PendingIntent
            // starts the wrapped intent when it is sent.
            return new PendingIntent();
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        // The device's side: the text of the latest toast shown.
        public static string TextOfLatestToast { get; private set; }

        /// <summary>
        /// Context and duration are ignored in this stub; Android uses the duration for how long
        /// the toast stays.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }

        public void Show() { TextOfLatestToast = text; }
    }
}

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        readonly HashSet<string> enabled = new HashSet<string> { GpsProvider };
        readonly List<(string provider, ILocationListener listener)> listeners = new List<(string, ILocationListener)>();

        public bool IsProviderEnabled(string provider) { return enabled.Contains(provider); }

        /// <summary>
        /// minTime and minDistance are ignored here, so every fix reaches the listener; Android
        /// uses them to limit updates.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            listeners.Add((provider, listener));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            listeners.RemoveAll(l => l.listener == listener);
        }

        // The device's side: the user switches a provider on or off.
        public void SetTestProviderEnabled(string provider, bool on)
        {
            if (on) enabled.Add(provider); else enabled.Remove(provider);
        }

        // The device's side: a fix, delivered to the listeners that asked for its provider.
        public void SetTestProviderLocation(string provider, Location location)
        {
            foreach (var (p, listener) in listeners.ToArray())
            {
                if (p == provider)
                {
                    listener.OnLocationChanged(location);
                }
            }
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        Color(int argb) { this.argb = argb; }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
        }

        public static implicit operator int(Color color) { return color.argb; }
    }

    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
    }

    public class Icon : Java.Lang.Object
    {
        /// <summary>
        /// The bitmap is not kept in this stub; Android's icon draws it.
        /// </summary>
        public static Icon CreateWithBitmap(Bitmap bits) { return new Icon(); }
    }
}
