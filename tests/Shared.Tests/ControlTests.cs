/*
 * Exercises the app's shared controls through the Android stubs. Touches go into a drawer, pages
 * and clicks into a cover flow, and options and wheel turns into a picker. Each test checks what
 * the wrapped Android views hold and which of the app's callbacks fire. App.Launch comes first in
 * each test, so the app's main launcher activity is running before a control is built.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Com.Renveto.Widget.CoverFlowViewPager;
using Com.Renveto.Widget.Pickerview.View;
using Xunit;

namespace Shared.Tests
{
    public class ControlTests
    {
        [Fact]
        public void DrawerOpensItsLeftMenuOnASwipeToTheRight()
        {
            App.Launch();
            // The drawer gets a parent and a 600 by 800 size before the menu is added, and the
            // menu's Android layout parameters are expected to take that size.
            var drawer = new DrawerLayout { Parent = new ViewGroup(), Width = 600, Height = 800 };
            var menu = new ViewGroup();
            drawer.AddLeftView(menu);
            // The test expects AddLeftView to put the menu's Android view inside a pane whose
            // parent is the support library's DrawerLayout; that pane is the view asked about with
            // IsDrawerOpen.
            var leftPane = menu.AndroidView.Parent;
            var drawerLayout = (Android.Support.V4.Widget.DrawerLayout)leftPane.Parent;
            Assert.Equal((600, 800), (menu.AndroidView.LayoutParameters.Width, menu.AndroidView.LayoutParameters.Height));

            var touches = new List<MotionEventActions>();
            // Records the action of each touch that reaches the app's drawer handler, so the test
            // can tell whether a tap was passed through.
            drawer.OnTouchEvent = e => touches.Add(e.Action);
            // The stub computes the slop as 8 times the density, rounded: with a density of 1 it
            // is 8, and the swipe below moves to x 19.
            int slop = ViewConfiguration.Get(App.Context).ScaledTouchSlop;
            // Each touch enters at the drawer's root Android view with y fixed at 100, so only x
            // tells a tap from a swipe.
            void touch(MotionEventActions action, float x) => drawer.AndroidView.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, 100, 0));
            // A Down and an Up at the same x are a tap: both reach the handler and the pane stays
            // closed.
            touch(MotionEventActions.Down, 10);
            touch(MotionEventActions.Up, 10);
            Assert.Equal(new[] { MotionEventActions.Down, MotionEventActions.Up }, touches);
            Assert.False(drawerLayout.IsDrawerOpen(leftPane));
            touch(MotionEventActions.Down, 10);
            // A move just past the slop, rightward from x 10 at the left edge, is expected to open
            // the left pane on the Move itself, with no Up.
            touch(MotionEventActions.Move, 10 + slop + 1);
            Assert.True(drawerLayout.IsDrawerOpen(leftPane));
        }

        [Fact]
        public void CoverFlowSelectsClicksAndRemovesPages()
        {
            App.Launch();
            var coverFlow = new UICoverFlowView();
            var pages = new[] { new ViewGroup(), new ViewGroup(), new ViewGroup() };
            foreach (var page in pages)
            {
                coverFlow.AddChidren(page);
            }
            // The cover flow's Android view is the stub pager, whose CurrentItem shows the page
            // the app selected.
            var pager = (RENVETOCoverFlowViewPager)coverFlow.AndroidView;
            var events = new List<string>();
            coverFlow.OnSelectChangeEvent = index => events.Add("select " + index);
            coverFlow.OnCoverFlowViewClickEvent = index => events.Add("click " + index);

            // With three pages, index 3 is out of range: only "select 2" is expected, and
            // CurrentItem stays at 2.
            coverFlow.PageIndex = 2;
            coverFlow.PageIndex = 3;
            // The click reaches the pager's click handler for that page and comes back as its
            // index in the page list, 1.
            pages[1].AndroidView.PerformClick();
            Assert.Equal(new[] { "select 2", "click 1" }, events);
            Assert.Equal(2, pager.CurrentItem);

            // After both removals only pages[1] should remain: a null Parent means that Android
            // view is no longer a child of the pager.
            coverFlow.RemoveAt(0);
            coverFlow.Remove(pages[2]);
            Assert.Equal(new Android.Views.ViewGroup[] { null, pager, null }, pages.Select(page => page.AndroidView.Parent));
        }

        [Fact]
        public void PickerShowsLinkedOptionsAndReportsATurn()
        {
            App.Launch();
            var picker = new UIPickerView();
            var wheels = (RENVETOPickerViewNT)picker.AndroidView;

            // Linked options: the second list holds one list of second options for each first
            // option, in the same order.
            picker.setPicker(new List<string> { "A", "B" }, new List<List<string>> { new List<string> { "a1", "a2" }, new List<string> { "b1" } });
            // This call has one first option but no second lists, and it is expected to leave the
            // wheels as the first call set them.
            picker.setPicker(new List<string> { "C" }, new List<List<string>>());
            Assert.Equal(new[] { "A", "B" }, wheels.Options1Items);
            // The stub splits each joined entry at its separator, so each first option's second
            // options are expected to come back whole.
            Assert.Equal(new[] { "a1 a2", "b1" }, wheels.Options2Items.Select(options => string.Join(" ", options)));

            // 0xFF112233 does not fit an int; the wheel is expected to hold the same 32 bits,
            // which read as an int are -15654349.
            picker.setTextColorCenter(0xFF112233, 0);
            Assert.Equal(unchecked((int)0xFF112233), wheels.GetTextColorCenter(0));

            (int, int, int) turned = default;
            picker.OnSelectChangeEvent = (option1, option2, option3) => turned = (option1, option2, option3);
            // TurnWheels stands for the user; the picker's listener is expected to pass the three
            // indexes on unchanged.
            wheels.TurnWheels(0, 1, 0);
            Assert.Equal((0, 1, 0), turned);
        }
    }
}
