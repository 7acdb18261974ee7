// Stand-in for the Android platform's application model (Android.App, Android.Content, Android.OS, Android.Net,
// Android.Database, Android.Provider, Android.Util). The host's part: StartActivity and StartService create the class
// and run its lifecycle synchronously; the app's manifest (AndroidManifest.xml beside the program) gives the package
// name and the permissions that may be granted. Members marked "device" act out what a user or another app does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Database;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        static readonly XElement manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
        static readonly Dictionary<Type, Service> runningServices = new Dictionary<Type, Service>();
        static readonly List<(IntentFilter filter, BroadcastReceiver receiver)> receivers = new List<(IntentFilter, BroadcastReceiver)>();
        static readonly Locations.LocationManager locationManager = new Locations.LocationManager();
        static readonly NotificationManager notificationManager = new NotificationManager();
        static int startId;

        internal static bool DeclaresPermission(string permission)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            return manifest.Elements("uses-permission").Any(e => (string)e.Attribute(android + "name") == permission);
        }

        public string PackageName => (string)manifest.Attribute("package");
        public Context ApplicationContext => Application.Context;
        public PackageManager PackageManager { get; } = new PackageManager();
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public Res.Resources Resources { get; } = new Res.Resources();

        public Java.Lang.Object GetSystemService(string name)
        {
            // Only "location" and "notification" give a manager in this stub and any other name
            // gives null, while Android also returns its other system services, such as
            // connectivity.
            return name == LocationService ? locationManager : name == NotificationService ? notificationManager : null;
        }

        public void StartActivity(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            // Only OnCreate runs here; Android goes on to OnStart and OnResume.
            activity.OnCreate(null);
        }

        // A service is created once; later starts only hand the intent to OnStartCommand.
        public void StartService(Intent intent)
        {
            if (!runningServices.TryGetValue(intent.Component, out Service service))
            {
                service = runningServices[intent.Component] = (Service)Activator.CreateInstance(intent.Component);
                service.OnCreate();
            }
            service.OnStartCommand(intent, 0, ++startId);
        }

        public bool StopService(Intent intent)
        {
            if (!runningServices.Remove(intent.Component, out Service service))
            {
                return false;
            }
            service.OnDestroy();
            notificationManager.Cancel(service);
            return true;
        }

        public void SendBroadcast(Intent intent)
        {
            // Receivers match on the action alone in this stub; Android's filters also check
            // categories and data.
            foreach (var (filter, receiver) in receivers.Where(r => r.filter.Action == intent.Action).ToArray())
            {
                receiver.OnReceive(this, intent);
            }
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            receivers.Add((filter, receiver));
            // Always null here; Android returns the latest sticky broadcast that matches the
            // filter, if there is one.
            return null;
        }
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; }
        public Type Component { get; }

        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        /// <summary>
        /// A stored value of another type throws InvalidCastException in this stub; Android's
        /// getIntExtra logs a warning and gives the default.
        /// </summary>
        public int GetIntExtra(string name, int defaultValue) { return extras.TryGetValue(name, out object v) ? (int)v : defaultValue; }
        public string GetStringExtra(string name) { return extras.TryGetValue(name, out object v) ? (string)v : null; }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }

        public string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ContentResolver : Java.Lang.Object
    {
        static readonly Dictionary<string, Func<Net.Uri, ICursor>> providers = new Dictionary<string, Func<Net.Uri, ICursor>>();

        // Device: another app provides content for an authority.
        public static void AddProvider(string authority, Func<Net.Uri, ICursor> query) { providers[authority] = query; }

        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Projection, selection, arguments and sort order are ignored here; Android hands them
            // to the provider.
            return providers.TryGetValue(uri.Authority, out var query) ? query(uri) : null;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum PackageInfoFlags { None = 0 }

    public class ApplicationInfo : Java.Lang.Object { }

    public class PackageManager : Java.Lang.Object
    {
        static readonly HashSet<string> refused = new HashSet<string>();

        // Device: the user refuses a permission, or grants it again.
        public void RevokeRuntimePermission(string packageName, string permissionName) { refused.Add(permissionName); }
        public void GrantRuntimePermission(string packageName, string permissionName) { refused.Remove(permissionName); }

        internal static Permission Check(string permission)
        {
            return Context.DeclaresPermission(permission) && !refused.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>
        /// Any package name gives an empty info in this stub; Android throws NameNotFoundException
        /// for a package that is not installed.
        /// </summary>
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) { return new ApplicationInfo(); }

        // The app has no art here: its icon is a blank bitmap.
        public Graphics.Drawables.Drawable GetApplicationIcon(ApplicationInfo info)
        {
            return new Graphics.Drawables.BitmapDrawable(new Graphics.Bitmap());
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
    }
}

namespace Android.App
{
    using Android.Content;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Intent Intent { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnDestroy() { }
        /// <summary>
        /// OnDestroy runs at once in this stub; Android first pauses and stops the activity and
        /// destroys it later.
        /// </summary>
        public void Finish() { OnDestroy(); }

        // The device answers at once: granted when the manifest declares it and the user has not refused it.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            OnRequestPermissionsResult(requestCode, permissions, permissions.Select(PackageManager.Check).ToArray());
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public enum StartCommandResult { Sticky = 1 }

    public enum StartCommandFlags { Redelivery = 1 }

    public abstract class Service : Context
    {
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, [Runtime.GeneratedEnum] StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        // The device shows the notification while the service runs.
        public void StartForeground(int id, Notification notification)
        {
            ((NotificationManager)GetSystemService(NotificationService)).Post(this, notification);
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }

    public enum BuildVersionCodes { O = 26 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always O (26) in this stub; on Android it is the running system's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
        }
    }

    public static class Environment
    {
        // The folder that EXTERNAL_STORAGE names, else one under the temp folder.
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
                path = string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "external-storage") : path;
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly System.Uri uri;

        Uri(string uriString) { uri = new System.Uri(uriString); }

        public static Uri Parse(string uriString) { return new Uri(uriString); }

        public string Authority => uri.Authority;
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        int GetColumnIndex(string columnName);
        bool MoveToNext();
        string GetString(int columnIndex);
        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columnNames;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames) { this.columnNames = columnNames; }

        public void AddRow(object[] columnValues) { rows.Add(columnValues); }
        public int GetColumnIndex(string columnName) { return Array.IndexOf(columnNames, columnName); }
        public bool MoveToNext() { return ++position < rows.Count; }
        public string GetString(int columnIndex) { return rows[position][columnIndex]?.ToString(); }
        public void Close() { }
    }
}

namespace Android.Provider
{
    public class Settings : Java.Lang.Object { }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Writes to standard error here rather than to Android's logcat.
        /// </summary>
        public static void Verbose(string tag, string msg) { Console.Error.WriteLine("V/" + tag + ": " + msg); }
        public static void Debug(string tag, string msg) { Console.Error.WriteLine("D/" + tag + ": " + msg); }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        // A device fact.
        public float Density => 2f;
    }
}
