// Stand-in for the maker's circle image view (Com.Renveto.Widget.CircleImageView), a round picture view.
using Android.Content;

namespace Com.Renveto.Widget.CircleImageView
{
    public class CircleImageView : Android.Views.View
    {
        public CircleImageView(Context context) : base(context) { }
    }
}
