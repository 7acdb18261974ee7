using System;

namespace Shared
{
    public static class Application
    {
        // The Android activity that the app shows now.
        public static Android.App.Activity Activity { get; set; }

        // Told each GPS fix: longitude, latitude.
        public static Action<double, double> LocationAction { get; set; }
    }
}
