/*
 * Android started service that, when BaseActivity.IsEnnableGPS is set, asks the current activity
 * for location permission. If permission is granted, it registers a GPS listener and promotes
 * itself to a foreground service with a channel notification. Each fix reaches the rest of the app
 * through Application.LocationAction as longitude and latitude. The nested builder subclass
 * creates the notification channel on Android O and later and produces the notification, and
 * OnDestroy unregisters the listener that initLocation registered.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Shared
{
    [Service]
    public class GPSLocationService : Service
    {
        LocationManager locationManager;
        locationChange listener;
        /// <summary>
        /// Returns no binder, so the service can only be started, not bound.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Nothing starts while GPS use is off; permission is requested through the current
            // Activity cast to BaseActivity, and both setup steps wait for its callback.
            if (BaseActivity.IsEnnableGPS)
            {
                (Application.Activity as BaseActivity).SetGPSLocationPermission((bool result) => {
                    if (result)
                    {
                        // initLocation runs first, and notification still runs when initLocation
                        // returns early because GPS is switched off.
                        initLocation();
                        notification();
                    }
                });
            }        
        }

        /// <summary>
        /// Notification.Builder subclass used as a helper: constructing it registers the channel,
        /// and getAndroidChannelNotification returns a separate builder tied to that channel.
        /// </summary>
        class NotificationUtils : Android.App.Notification.Builder
        {
            public static string channelId = "85521566";

            public static string channelName = "RENVETOChanneName";

            private NotificationManager mManager;
            private Context context;

            [Obsolete]
            public NotificationUtils(Context context) : base(context)
            {
                this.context = context;
                createChannels();
            }

            public void createChannels()
            {
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // The channel has High importance with lights and vibration off; creating a
                    // channel whose id already exists does not add a second one, so repeated
                    // constructions leave a single channel.
                    NotificationChannel notificationChannel = new NotificationChannel(channelId, context.PackageName, NotificationImportance.High);
                    notificationChannel.EnableLights(false);
                    notificationChannel.EnableVibration(false);
                    notificationChannel.SetVibrationPattern(new long[] { 0 });
                    notificationChannel.LightColor = 0x38FF1234;
                    notificationChannel.LockscreenVisibility = NotificationVisibility.Private;
                    getManager().CreateNotificationChannel(notificationChannel);
                }
            }

            /// <summary>
            /// Looks up the NotificationManager on first use and caches it in mManager.
            /// </summary>
            private NotificationManager getManager()
            {
                if (mManager == null)
                {
                    mManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                }
                return mManager;
            }

            /// <summary>
            /// On O and later this builds an ongoing, auto-cancel notification with the given
            /// title, body and tap intent, using the application icon bitmap as the small icon;
            /// below O it returns a bare builder with no content.
            /// </summary>
            public Notification.Builder getAndroidChannelNotification(String title, String body, PendingIntent pendingIntent)
            {
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    return new Notification.Builder(context, channelId)
                            .SetContentTitle(title)
                            .SetContentText(body)
                            .SetContentIntent(pendingIntent)
                            .SetSmallIcon(Icon.CreateWithBitmap(((BitmapDrawable)context.PackageManager.GetApplicationIcon(context.PackageManager.GetApplicationInfo(context.PackageName, 0))).Bitmap))
                            .SetOngoing(true) //设置一个永久驻守前台的通知，不能被滑动关闭
                            .SetChannelId(channelId)//与渠到道进行关联
                            .SetAutoCancel(true);
                }
                return new Notification.Builder(context, channelId);
            }
        }


        [Obsolete]
        private void notification()
        {
            // Foreground promotion happens only on O and later; on older versions the service
            // shows no notification.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationUtils mNotificationUtils = new NotificationUtils(this);
                Intent intent = new Intent(this, typeof(BaseActivity));
                // CancelCurrent cancels any existing PendingIntent with request code 3 for this
                // intent before creating a new one, so a tap opens BaseActivity with a fresh
                // intent.
                PendingIntent pendingIntent = PendingIntent.GetActivity(this, 3, intent, PendingIntentFlags.CancelCurrent);
                Notification.Builder notification = mNotificationUtils.getAndroidChannelNotification(Language.CurrentLanguage == "Chinese" ? "获取定位信息" : "Get Location Information", "", pendingIntent);
                // The notification id must be nonzero for StartForeground; 1 identifies this
                // notification.
                StartForeground(1, notification.Build());
            }
        }

        private void initLocation()
        {
            locationManager = GetSystemService(Context.LocationService).JavaCast<LocationManager>();
           
            // If the GPS provider is off, a toast in the current language asks the user to turn it
            // on and no listener is registered, so listener stays null.
            if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                if(Language.CurrentLanguage == "Chinese")
                {
                    Toast.MakeText(this, "请打开GPS...", ToastLength.Long).Show();
                    return;
                }
                else
                {
                    Toast.MakeText(this, "Please open GPS...", ToastLength.Long).Show();
                    return;
                }
               
            }
            listener = new locationChange();
            // Updates are spaced by at least 60000 ms and 1000 m, the minimum-time and
            // minimum-distance arguments of RequestLocationUpdates.
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 60000, 1000, listener);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // listener is assigned only after locationManager, so a non-null listener means
            // locationManager is set too.
            if (listener != null)
            {
                locationManager.RemoveUpdates(listener);
            }
        }

        public void OnLocationChanged(Location location)
        {          
            
        }

        public void OnProviderDisabled(string provider)
        {
            
        }

        public void OnProviderEnabled(string provider)
        {
            
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
           
        }

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
          // Sticky asks the system to recreate the service after it is killed, which runs OnCreate
          // again.
          return StartCommandResult.Sticky;
        }

        /// <summary>
        /// The listener derives from Java.Lang.Object because Android location callbacks need a
        /// Java-backed object; each fix is forwarded as longitude, then latitude.
        /// </summary>
        class locationChange:Java.Lang.Object, ILocationListener
        {
            public void OnLocationChanged(Location location)
            {
                
                Application.LocationAction?.Invoke(location.Longitude,location.Latitude);

            }

            public void OnProviderDisabled(string provider)
            {
                
            }

            public void OnProviderEnabled(string provider)
            {

            }

            public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
            {
                
            }
        }
        
    }
}
