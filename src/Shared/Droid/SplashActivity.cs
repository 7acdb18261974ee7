using Android.App;
using Android.OS;
using Android.Support.V7.App;

namespace Shared.Droid
{
    public class SplashActivity : Android.App.Activity
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
