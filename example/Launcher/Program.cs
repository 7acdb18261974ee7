// The host's part: launches the app's main-launcher activity on the stand-in Android and keeps the app running
// until the process is stopped.
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;

Type mainLauncher = typeof(Shared.BaseActivity).Assembly.GetTypes()
    .Single(type => type.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(activity => activity.MainLauncher));
Application.Context.StartActivity(new Intent(Application.Context, mainLauncher));
Console.WriteLine("Launched " + mainLauncher.FullName + "; Ctrl+C stops the app.");
Thread.Sleep(Timeout.Infinite);
