/*
 * Converts dp to pixels by the current activity's density, rounding: 10.3 at density 2 gives 21.
 */
namespace Shared
{
    public static class DensityUtil
    {
        public static int Dip2Px(float dpValue)
        {
            float scale = Application.Activity.Resources.DisplayMetrics.Density;
            return (int)(dpValue * scale + 0.5f);
        }
    }
}
