// Stand-in for Android's view system (Android.Views, the layouts of Android.Widget) and for the Android support
// library (Android.Support.V4.Widget.DrawerLayout, Android.Support.V7.App). There is no screen: views keep their
// tree and layout parameters, and touches run the dispatch chain of Android's views. The device's side feeds touches
// (MotionEvent.Obtain and DispatchTouchEvent) and clicks (PerformClick).
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    [Flags]
    public enum GravityFlags { Center = 17, Start = 8388611 }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, RawX = x, RawY = y };
        }
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        readonly Context context;

        ViewConfiguration(Context context) { this.context = context; }

        public static ViewConfiguration Get(Context context) { return new ViewConfiguration(context); }

        // Android's touch slop is 8dp.
        public int ScaledTouchSlop => (int)(8 * context.Resources.DisplayMetrics.Density + 0.5f);
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public float Alpha { get; set; } = 1f;

        // No layout pass runs here: the size is the one the layout parameters ask for.
        public int Width => LayoutParameters?.Width ?? 0;
        public int Height => LayoutParameters?.Height ?? 0;

        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e) { return OnTouchEvent(e); }

        /// <summary>
        /// This stub always returns false, even for a view with a Click handler, unlike Android,
        /// where a clickable view returns true and clicks on Up.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) { return false; }
    }

    public abstract class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        bool disallowIntercept;

        protected ViewGroup(Context context) : base(context) { }

        public void AddView(View child) { AddView(child, child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)); }

        /// <summary>
        /// This stub takes a child that already has a parent without a check, unlike Android, which
        /// throws.
        /// </summary>
        public void AddView(View child, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            child.Parent = this;
            children.Add(child);
        }

        public void RemoveAllViews()
        {
            children.ForEach(child => child.Parent = null);
            children.Clear();
        }

        // A down starts a new gesture; the group may intercept unless a child disallowed it; the children on top
        // come first; the group's own OnTouchEvent comes last.
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                disallowIntercept = false;
            }
            // This stub asks for intercept on every event; Android, once a group intercepts, sends
            // the rest of the gesture to it without asking and cancels the child.
            if (!disallowIntercept && OnInterceptTouchEvent(e))
            {
                return OnTouchEvent(e);
            }
            // This stub offers each event to every child, unlike Android, which offers the Down
            // only to children under it and then keeps to the one that took it.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                if (children[i].DispatchTouchEvent(e))
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent e) { return false; }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            this.disallowIntercept = disallowIntercept;
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public GravityFlags Gravity { get; set; }
        }
    }
}

namespace Android.Support.V4.Widget
{
    using Android.Views;

    public class DrawerLayout : ViewGroup
    {
        readonly HashSet<View> openDrawers = new HashSet<View>();

        public DrawerLayout(Context context) : base(context) { }

        public void OpenDrawer(View drawerView) { openDrawers.Add(drawerView); }
        public void CloseDrawer(View drawerView) { openDrawers.Remove(drawerView); }
        public bool IsDrawerOpen(View drawer) { return openDrawers.Contains(drawer); }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity { }
}
