/*
 * Tests the GPS location service that BaseActivity starts when IsEnnableGPS is set. The location
 * test provider feeds fixes, and the test checks that they reach Application.LocationAction, along
 * with the notification's title in the current language. With GPS off or the permission refused,
 * no listener should be added. The constructor and Dispose save and restore the language, the
 * provider, the permission, the service and the flag, because this state is static and shared by
 * the tests that follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Widget;
using Xunit;

namespace Shared.Tests
{
    public class GpsTests : IDisposable
    {
        const string FineLocation = "android.permission.ACCESS_FINE_LOCATION";
        /// <summary>
        /// Each fix is stored as a (longitude, latitude) pair in the order it arrives.
        /// </summary>
        readonly List<(double, double)> fixes = new List<(double, double)>();
        /// <summary>
        /// Field initialisers run before the constructor body, so this keeps the language from
        /// before the switch to English.
        /// </summary>
        readonly string language = Language.CurrentLanguage;

        static LocationManager Gps => (LocationManager)App.Context.GetSystemService(Context.LocationService);

        static IEnumerable<string> NotificationTitles =>
            ((NotificationManager)App.Context.GetSystemService(Context.NotificationService)).GetActiveNotifications().Select(n => n.Title);

        public GpsTests()
        {
            Language.CurrentLanguage = "English";
            Application.LocationAction = (longitude, latitude) => fixes.Add((longitude, latitude));
        }

        public void Dispose()
        {
            App.Context.StopService(new Intent(App.Context, typeof(GPSLocationService)));
            BaseActivity.IsEnnableGPS = false;
            Language.CurrentLanguage = language;
            // The provider and the permission are set back even when a test fails midway, so the
            // next test starts with GPS usable.
            Gps.SetTestProviderEnabled(LocationManager.GpsProvider, true);
            App.Context.PackageManager.GrantRuntimePermission(App.Context.PackageName, FineLocation);
        }

        // The app starts with GPS enabled, so BaseActivity starts the service anew.
        static void startWithGps()
        {
            App.Context.StopService(new Intent(App.Context, typeof(GPSLocationService)));
            BaseActivity.IsEnnableGPS = true;
            App.Launch();
        }

        /// <summary>
        /// The returned count is the number of listeners times the number of locations, since fixes
        /// are expected to arrive while each location is set.
        /// </summary>
        List<(double, double)> report(params (double longitude, double latitude)[] locations)
        {
            fixes.Clear();
            foreach (var (longitude, latitude) in locations)
            {
                Gps.SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Longitude = longitude, Latitude = latitude });
            }
            return fixes.ToList();
        }

        [Fact]
        public void ReportsFixesUnderANotificationInTheCurrentLanguage()
        {
            startWithGps();
            // Two locations give two fixes, in order, so exactly one listener is expected.
            Assert.Equal(new[] { (116.39, 39.91), (121.47, 31.23) }, report((116.39, 39.91), (121.47, 31.23)));
            Assert.Equal(new[] { "Get Location Information" }, NotificationTitles);

            Language.CurrentLanguage = "Chinese";
            // Restarting under Chinese is expected to leave one notification, now with the Chinese
            // title.
            startWithGps();
            Assert.Equal(new[] { "获取定位信息" }, NotificationTitles);
            // The stopped service's listener is gone: a fix is reported once.
            Assert.Single(report((0, 0)));
        }

        // A fix reaches LocationAction once for each listener: no new listener, no new report.
        [Fact]
        public void NoUpdatesWithGpsOffOrThePermissionRefused()
        {
            // A baseline from before any start: a start that adds no listener leaves this count
            // unchanged.
            int listeners = report((0, 0)).Count;

            // With the provider disabled, the start is expected to show a toast and register
            // nothing, and enabling the provider afterwards adds nothing either.
            Gps.SetTestProviderEnabled(LocationManager.GpsProvider, false);
            startWithGps();
            Assert.Equal("Please open GPS...", Toast.TextOfLatestToast);
            Gps.SetTestProviderEnabled(LocationManager.GpsProvider, true);
            Assert.Equal(listeners, report((0, 0)).Count);

            // With the permission refused, no listener and no notification are expected.
            App.Context.PackageManager.RevokeRuntimePermission(App.Context.PackageName, FineLocation);
            startWithGps();
            Assert.Equal(listeners, report((0, 0)).Count);
            Assert.Empty(NotificationTitles);
        }
    }
}
