using Android.Widget;

namespace Shared
{
    public class ViewGroup : View
    {
        public ViewGroup()
        {
            viewGroup = new FrameLayout(Application.Activity);
            realViewGroup = viewGroup;
        }

        // The Android group that shows this group: the same object as AndroidView.
        protected Android.Views.ViewGroup viewGroup
        {
            get { return AndroidView as Android.Views.ViewGroup; }
            set { AndroidView = value; }
        }

        // Where the children's Android views go.
        protected Android.Views.ViewGroup realViewGroup { get; set; }

        // Hands the sizes that were set to the Android view, once it can take them.
        public void Refresh()
        {
            if (Width != 0)
            {
                Width = Width;
            }
            if (Height != 0)
            {
                Height = Height;
            }
        }
    }
}
