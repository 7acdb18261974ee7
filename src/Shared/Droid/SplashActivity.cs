/*
 * Launcher activity whose only job is to start BaseActivity; it never calls Finish, so it stays
 * below BaseActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;

namespace Shared.Droid
{
    [Activity(MainLauncher = true)]
    public class SplashActivity : Android.App.Activity
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(BaseActivity)));
        }
    }
}
