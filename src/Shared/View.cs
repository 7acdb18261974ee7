/*
 * Wraps an Android view and keeps its own width and height. Setting either one stores it, and
 * writes it into the Android view's layout parameters only once the view has both an Android view
 * and a parent. When the Android view has no parameters yet, wrap-content ones are created. Touch
 * events go to whatever handler is set.
 */
using System;
using Android.Views;
using LayoutParams = Android.Views.ViewGroup.LayoutParams;

namespace Shared
{
    public class View
    {
        int width, height;

        // The Android view that shows this view.
        public Android.Views.View AndroidView { get; set; }

        public ViewGroup Parent { get; set; }

        public Action<MotionEvent> OnTouchEvent;

        // Sizes reach the Android view once it has one and a parent.
        public bool IsCanRefresh => AndroidView != null && Parent != null;

        public virtual int Width
        {
            get { return width; }
            set { width = value; resize(layoutParams => layoutParams.Width = value); }
        }

        public virtual int Height
        {
            get { return height; }
            set { height = value; resize(layoutParams => layoutParams.Height = value); }
        }

        void resize(Action<LayoutParams> setSize)
        {
            if (!IsCanRefresh)
            {
                return;
            }
            var layoutParams = AndroidView.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            setSize(layoutParams);
            // Assigning the parameters back makes Android lay the view out again even when the
            // same object was changed in place.
            AndroidView.LayoutParameters = layoutParams;
        }

        public void TouchEvent(MotionEvent e)
        {
            OnTouchEvent?.Invoke(e);
        }
    }
}
