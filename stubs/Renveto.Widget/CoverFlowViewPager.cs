// Stand-in for the maker's cover flow pager (Com.Renveto.Widget.CoverFlowViewPager): its pages are its child views;
// the current page and the clicks on a page go to the gallery listener.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Com.Renveto.Widget.CoverFlowViewPager
{
    public class RENVETOCoverFlowViewPager : ViewGroup
    {
        readonly List<View> pages = new List<View>();
        IOnClickGalleryListener listener;

        public RENVETOCoverFlowViewPager(Context context) : base(context) { }

        public interface IOnClickGalleryListener
        {
            void OnGalleryClick(int p0);
            void OnGalleryPositionChange(int p0);
        }

        public int CurrentItem { get; private set; }

        public RENVETOCoverFlowViewPager InitBanner(IList<View> views, bool isLoop, int pageCount)
        {
            UpdateViewsList(views);
            return this;
        }

        public RENVETOCoverFlowViewPager AddPageMargin(int pageMargin, int leftRightMargin) { return this; }

        public RENVETOCoverFlowViewPager FinishConfig() { return this; }

        public RENVETOCoverFlowViewPager AddGalleryListener(IOnClickGalleryListener listener)
        {
            this.listener = listener;
            return this;
        }

        public void UpdateViewsList(IList<View> views)
        {
            pages.ForEach(page => page.Click -= onPageClick);
            RemoveAllViews();
            pages.Clear();
            pages.AddRange(views);
            foreach (var page in pages)
            {
                AddView(page);
                page.Click += onPageClick;
            }
        }

        public void SetCurrentItem(int item)
        {
            CurrentItem = item;
            listener?.OnGalleryPositionChange(item);
        }

        void onPageClick(object sender, EventArgs e)
        {
            listener?.OnGalleryClick(pages.IndexOf((View)sender));
        }
    }
}
