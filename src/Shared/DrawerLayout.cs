/*
 * Wraps an Android support drawer layout inside this shared ViewGroup. The constructor builds a
 * FrameLayout as viewGroup to hold the drawer. The drawer in turn holds a full-size main frame,
 * set as realViewGroup, and a 300 dp left panel. The Width and Height setters push the size down
 * to the inner drawer once IsCanRefresh is true, and AddLeftView sizes menu views from those
 * pushed values. The nested drawer subclass watches raw touch coordinates and raises
 * LeftToRightAction on a horizontal swipe past the touch slop, which opens the left panel; events
 * it receives before a swipe fires are forwarded to the owning shared View.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Renveto.Widget.CircleImageView;
using static Android.Support.V4.Widget.DrawerLayout;

namespace Shared
{
    public class DrawerLayout : ViewGroup
    {
        /// <summary>
        /// Left menu panel: AddLeftView puts views here, and openLeftMenu and hideLeftMenu open or
        /// close it through the inner drawer.
        /// </summary>
        LinearLayout leftLinearLayout;

        /// <summary>
        /// Main content frame; the constructor points realViewGroup at it instead of at the outer
        /// frame.
        /// </summary>
        FrameLayout mainFrameLayout;

        /// <summary>
        /// Inner drawer widget; its layout parameters hold the size pushed by Width and Height, and
        /// AddLeftView reads that size back.
        /// </summary>
        AndroidDrawerLayout androidDrawerLayout;

        /// <summary>
        /// Sets the base width and, when IsCanRefresh allows, copies it onto the inner drawer; the
        /// parameters are reassigned rather than only mutated so that the view relayouts at the new
        /// size.
        /// </summary>
        public override int Width
        {
            set
            {
                base.Width = value;
                // With refresh off only the base value changes, so the inner drawer keeps its
                // previous size, which starts as MatchParent.
                if (!IsCanRefresh)
                {
                    return;
                }
                Android.Views.ViewGroup.LayoutParams layoutParams = androidDrawerLayout.LayoutParameters;
                layoutParams.Width = Width;
                androidDrawerLayout.LayoutParameters = layoutParams;
            }
            get
            {
                return base.Width;
            }
        }

        /// <summary>
        /// Works like Width: it stores the base height and, when IsCanRefresh is true, pushes it to
        /// the inner drawer's height.
        /// </summary>
        public override int Height
        {
            set
            {
                base.Height = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                Android.Views.ViewGroup.LayoutParams layoutParams = androidDrawerLayout.LayoutParameters;
                layoutParams.Height = Height;
                androidDrawerLayout.LayoutParameters = layoutParams;
            }
            get
            {
                return base.Height; 
            }
        }

        public DrawerLayout()
        {
            viewGroup = new FrameLayout(Application.Activity);

            androidDrawerLayout = new AndroidDrawerLayout(Application.Activity, this);
            androidDrawerLayout.LeftToRightAction += openLeftMenu;

            leftLinearLayout = new LinearLayout(Application.Activity) { Alpha = 1f} ;
            mainFrameLayout = new FrameLayout(Application.Activity) { Alpha = 1f };

          
            // The drawer is added at MatchParent by MatchParent, and those constants are what
            // AddLeftView reads until Width or Height pushes a real size.
            viewGroup.AddView(androidDrawerLayout, new Android.Support.V4.Widget.DrawerLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));

            realViewGroup = mainFrameLayout;
            LinearLayout.LayoutParams mainLayoutParams = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent)
            {
                Gravity = GravityFlags.Center,
            };

            // The left panel starts at 300 dp converted to pixels by DensityUtil.Dip2Px;
            // AddLeftView later overwrites this width with the drawer's width.
            LinearLayout.LayoutParams leftLayoutParams = new LinearLayout.LayoutParams(DensityUtil.Dip2Px(300), LayoutParams.MatchParent)
            {
                Gravity = GravityFlags.Start,
            };

            // The main frame becomes the drawer's first child and the left panel its second.
            androidDrawerLayout.AddView(mainFrameLayout, mainLayoutParams);
            androidDrawerLayout.AddView(leftLinearLayout, leftLayoutParams);

        }

        private void openLeftMenu()
        {
            androidDrawerLayout.OpenDrawer(leftLinearLayout);
        }

        private void hideLeftMenu()
        {
            androidDrawerLayout.CloseDrawer(leftLinearLayout);
        }

        /// <summary>
        /// Adds the shared view's Android view to the left panel at the inner drawer's current
        /// width and height, and gives both the panel and the shared view those numbers. For
        /// example, after Width = 720 and Height = 1280 with refresh on, the menu view is 720 by
        /// 1280 and the panel widens from 300 dp to 720.
        /// </summary>
        public void AddLeftView(View view)
        {
            leftLinearLayout.AddView(view.AndroidView,new Android.Views.ViewGroup.LayoutParams(androidDrawerLayout.LayoutParameters.Width, androidDrawerLayout.LayoutParameters.Height));
            leftLinearLayout.LayoutParameters.Width = androidDrawerLayout.LayoutParameters.Width;
            view.Parent = this;
            view.Width = androidDrawerLayout.LayoutParameters.Width;
            view.Height = androidDrawerLayout.LayoutParameters.Height;
        }


        /// <summary>
        /// Support DrawerLayout subclass that tracks raw touch positions to detect horizontal
        /// swipes, taking those gestures from its children and raising LeftToRightAction or
        /// RightToLeftAction at most once per gesture.
        /// </summary>
        class AndroidDrawerLayout : Android.Support.V4.Widget.DrawerLayout
        {
            private View _view;

            internal bool isShowLeft, isShowRight;

            /// <summary>
            /// Raw screen coordinates of the last Down; Move never updates them, so every delta is
            /// measured from the start of the gesture.
            /// </summary>
            private float mLastX, mLastY;

            /// <summary>
            /// Scaled touch slop in pixels, read again from the view configuration on every access.
            /// </summary>
            private int mTouchSlop => ViewConfiguration.Get(Context).ScaledTouchSlop;
            public AndroidDrawerLayout(Context context, View view) : base(context)
            {
                _view = view;
            }

            public Action RightToLeftAction;
            public Action LeftToRightAction;

            /// <summary>
            /// isActioned limits a swipe to one firing per gesture and stops forwarding to the
            /// shared view; disallowIntercept mirrors the last RequestDisallowInterceptTouchEvent
            /// value.
            /// </summary>
            bool isActioned;
            bool disallowIntercept;

            /// <summary>
            /// Gesture logic shared by OnInterceptTouchEvent and OnTouchEvent; it returns true only
            /// for a Move whose horizontal distance from the Down point exceeds its vertical
            /// distance, and that tells OnInterceptTouchEvent to take the gesture.
            /// </summary>
            private bool action(MotionEvent e)
            {
                var action = e.Action;
                switch (action)
                {
                    case MotionEventActions.Down:
                        mLastX = e.RawX;
                        mLastY = e.RawY;
                        // Called on the parent rather than on this view, so ancestors stop
                        // intercepting while this view's own disallowIntercept stays unchanged.
                        Parent?.RequestDisallowInterceptTouchEvent(true);
                        break;
                    case MotionEventActions.Move:
                        float x = e.RawX;
                        float y = e.RawY;
                        float dealtX = x - mLastX;
                        float dealtY = y - mLastY;
                        // Example with a 24 px slop: Down at (100, 500) then Move to (130, 505)
                        // gives dealtX 30 and dealtY 5, so the move counts as horizontal and,
                        // since 30 exceeds 24, LeftToRightAction fires. A Move to (110, 505) is
                        // also horizontal and returns true, but fires nothing.
                        if (System.Math.Abs(dealtY) < System.Math.Abs(dealtX))
                        {
                            if (!isActioned)
                            {
                                if (dealtX < -mTouchSlop)
                                {
                                    isActioned = true;
                                    System.Console.WriteLine("DrawerLayout:DispatchTouchEvent:RightToLeft");
                                    RightToLeftAction?.Invoke();
                                }
                                if (dealtX > mTouchSlop)
                                {
                                    isActioned = true;
                                    System.Console.WriteLine("DrawerLayout:DispatchTouchEvent:LeftToRight");
                                    LeftToRightAction?.Invoke();
                                }
                            }
                            // Returned for every mostly horizontal move, even one still inside the
                            // slop.
                            return true;
                        }
                        else if (System.Math.Abs(dealtY) > 4)
                        {
                            // A mostly vertical move of more than 4 px hands interception back to
                            // the parent, so scrolling ancestors can take the gesture.
                            Parent?.RequestDisallowInterceptTouchEvent(false);
                        }
                        break;
                }

                return false;
            }

            public override bool DispatchTouchEvent(MotionEvent e)
            {
                System.Console.WriteLine($"{GetType()} Height->{Height} Width->{Width} DispatchTouchEvent->{e.Action}");
                // Each gesture starts clean: the once-per-gesture flag is cleared, and the
                // override below resets disallowIntercept here and up the parent chain.
                if (e.Action == MotionEventActions.Down)
                {
                    isActioned = false;
                    RequestDisallowInterceptTouchEvent(false);
                }
                return base.DispatchTouchEvent(e);
            }

            public override bool OnInterceptTouchEvent(MotionEvent e)
            {
                System.Console.WriteLine($"{GetType()} Height->{Height} Width->{Width} OnInterceptTouchEvent->{e.Action}");
                // After a child has asked not to be intercepted, swipe detection is skipped and
                // the child keeps the gesture.
                if (disallowIntercept)
                {
                    return false;
                }
                if (action(e))
                {
                    return true;

                }
                return base.OnInterceptTouchEvent(e);
            }

            public override bool OnTouchEvent(MotionEvent e)
            {

                System.Console.WriteLine($"{GetType()} Height->{Height} Width->{Width} OnTouchEvent->{e.Action}");
                // Until a swipe has fired, events here are passed to the shared View's TouchEvent;
                // after that they only feed swipe tracking.
                if (!isActioned)
                {
                    _view.TouchEvent(e);

                }
                action(e);
                // Always consumes the event so that the rest of the gesture keeps arriving here.
                return true;
            }

            /// <summary>
            /// Stores the request and passes it both to the base drawer and explicitly to the
            /// parent, so the value reaches every ancestor.
            /// </summary>
            public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
            {
                this.disallowIntercept = disallowIntercept;
                System.Console.WriteLine($"{GetType()} Height->{Height} RequestDisallowInterceptTouchEvent->{disallowIntercept}");
                base.RequestDisallowInterceptTouchEvent(disallowIntercept);
                Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
            }
        }

    }
}
