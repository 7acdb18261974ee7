/*
 * On creation the activity records itself as the shared current activity, starts the music service
 * and, when GPS is switched on, the location service. Each permission helper gives its request a
 * new code and keeps the caller's callback under that code. The result handler removes the
 * callback and tells it whether every permission was granted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Shared.Other;

namespace Shared
{
    [Activity]
    public class BaseActivity : Android.App.Activity
    {
        /// <summary>
        /// Read only in OnCreate, so it must be set before the activity is created for the GPS
        /// service to start.
        /// </summary>
        public static bool IsEnnableGPS { get; set; }

        readonly Dictionary<int, Action<bool>> permissionCallbacks = new Dictionary<int, Action<bool>>();
        int requestCode;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Application.Activity = this;
            StartService(new Intent(this, typeof(MusicService)));
            if (IsEnnableGPS)
            {
                StartService(new Intent(this, typeof(GPSLocationService)));
            }
        }

        public void SetCamera(Action<bool> callback)
        {
            requestPermissions(callback, "android.permission.CAMERA", "android.permission.WRITE_EXTERNAL_STORAGE");
        }

        public void SetImagePermission(Action<bool> callback)
        {
            requestPermissions(callback, "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE");
        }

        public void SetGPSLocationPermission(Action<bool> callback)
        {
            requestPermissions(callback, "android.permission.ACCESS_FINE_LOCATION");
        }

        void requestPermissions(Action<bool> callback, params string[] permissions)
        {
            // Codes go 1, 2, 3 and so on. The callback is stored before asking, because the result
            // can arrive before RequestPermissions returns.
            permissionCallbacks[++requestCode] = callback;
            RequestPermissions(permissions, requestCode);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (permissionCallbacks.Remove(requestCode, out Action<bool> callback))
            {
                // All() over an empty result array gives true, so a request that comes back with
                // no results reports granted.
                callback?.Invoke(grantResults.All(result => result == Permission.Granted));
            }
        }
    }
}
