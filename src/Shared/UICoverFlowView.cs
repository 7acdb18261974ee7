/*
 * Wraps a cover-flow pager widget as a View. It keeps a managed list of ViewGroup children and
 * mirrors their Android views into the list the pager shows. Every add or remove rebuilds that
 * mirror and pushes it to the pager. Pager clicks and position changes arrive through
 * OnSelectChangeListener, which raises the public events and writes pageIndex directly, bypassing
 * the PageIndex setter so SetCurrentItem is not called back.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Com.Renveto.Widget.CoverFlowViewPager;
using Java.Text;
using Java.Lang;

namespace Shared
{
    public class UICoverFlowView : View
    {
        private int pageIndex;

        public Action<int> OnSelectChangeEvent;

        public Action<int> OnCoverFlowViewClickEvent;

        private OnSelectChangeListener mOnSelectChangeListener;

        private RENVETOCoverFlowViewPager mRENVETOCoverFlowViewPager
        {
            get { return AndroidView as RENVETOCoverFlowViewPager; }
            set { AndroidView = value; }
        }

        private List<Android.Views.View> mAndroidViewsList = new List<Android.Views.View>();

        private List<ViewGroup> viewList = new List<ViewGroup>();

        private ViewGroup Parents { get; set; }

        public UICoverFlowView()
        {
            mRENVETOCoverFlowViewPager = new RENVETOCoverFlowViewPager(Application.Activity);
            // The pager is given the same list instance that UpdateViewsList later clears and
            // refills.
            mRENVETOCoverFlowViewPager.InitBanner(mAndroidViewsList, true, 15)
                .AddPageMargin(0, 100)
                .FinishConfig()
                .AddGalleryListener(new OnSelectChangeListener(this));
            // A single shared parent that AddChidren assigns to every child.
            Parents = new ViewGroup();
        }

        /// <summary>
        /// Rebuilt from scratch in viewList order, so indexes used by PageIndex and GetChildren
        /// match pager positions.
        /// </summary>
        private void UpdateViewsList()
        {
            mAndroidViewsList.Clear();
            foreach (var view in viewList)
            {
                mAndroidViewsList.Add(view.AndroidView);
            }
            mRENVETOCoverFlowViewPager.UpdateViewsList(mAndroidViewsList);
        }

        public int PageIndex
        {
            get {
                return pageIndex;          
            }
            set {
                // Out-of-range values are ignored silently: with 3 children, 2 is accepted and 3
                // or -1 leave the page unchanged.
                if(value<0|| viewList.Count <= value)
                {
                    return;
                }
                pageIndex = value;
                mRENVETOCoverFlowViewPager.SetCurrentItem(pageIndex);
            }
        }

        public void Remove(ViewGroup view)
        {
            if (view== null)
            {
                return;
            }
            viewList.Remove(view);
            UpdateViewsList();
        }

        public void AddChidren(ViewGroup view)
        {
            // The parent is set and the child refreshed before its AndroidView is read in
            // UpdateViewsList.
            view.Parent = Parents;
            view.Refresh();
            viewList.Add(view);
            UpdateViewsList();
        }

        public void RemoveAll()
        {
            viewList.Clear();
            UpdateViewsList();
        }

        public void RemoveAt(int index)
        {
            // GetChildren returns null for a bad index, which makes RemoveAt a no-op in that case.
            if (GetChildren(index) != null)
            {
                viewList.Remove(GetChildren(index));
                UpdateViewsList();
            }
        }

        public ViewGroup GetChildren(int index)
        {
            // With Count 3, valid indexes are 0..2; index 3 gives 2 < 3 and returns null.
            if(viewList.Count-1 < index||index < 0)
            {
                return null;
            }

            return viewList[index];
        }

        public class OnSelectChangeListener : Java.Lang.Object, RENVETOCoverFlowViewPager.IOnClickGalleryListener
        {
            private UICoverFlowView _UICoverFlowView;

            public OnSelectChangeListener(UICoverFlowView view)
            {
                _UICoverFlowView = view;
            }

            public void OnGalleryClick(int p0)
            {
                // The event runs before pageIndex is updated, so a handler that reads PageIndex
                // still sees the previous page.
                _UICoverFlowView.OnCoverFlowViewClickEvent?.Invoke(p0);
                _UICoverFlowView.pageIndex = p0;
            }

            public void OnGalleryPositionChange(int p0)
            {
                _UICoverFlowView.OnSelectChangeEvent?.Invoke(p0);
                _UICoverFlowView.pageIndex = p0;
            }
        }
    }
}
