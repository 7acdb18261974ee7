/*
 * Wraps a three-column option picker as a View. Item, data and colour calls go to the picker
 * widget, and selection changes come back through OnSelectChangeEvent. setPicker flattens each
 * second-level list into one delimited string, so the widget receives two flat string lists.
 * setTextColorCenter unpacks a packed 32-bit colour before passing it on.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Com.Renveto.Widget.Pickerview.Listener;
using Com.Renveto.Widget.Pickerview.View;
using Java.Lang;
namespace Shared
{
    public class UIPickerView : View
    {
        public Action<int, int, int> OnSelectChangeEvent;

        private OnSelectChangeListener mOnSelectChangeListener;

        private RENVETOPickerViewNT mPickerViewNT
        {
            get { return AndroidView as RENVETOPickerViewNT; }
            set { AndroidView = value; }
        }

        public UIPickerView()
        {
            mPickerViewNT = new RENVETOPickerViewNT(Application.Activity);
            // The listener is stored in a field, so the managed side keeps its own reference to
            // it.
            mOnSelectChangeListener = new OnSelectChangeListener(this);
            mPickerViewNT.SetOptionsSelectChangeListener(mOnSelectChangeListener);
        }

        public void setCurrentItems(int option1, int option2, int option3)
        {
            mPickerViewNT.SetCurrentItems(option1, option2, option3);
        }

        public void setPicker(List<string> mFirstList, List<List<string>> mSecondList)
        {
            if (mFirstList == null)
            {
                return;
            }
            else
            {
                // Each first-level entry pairs with one flattened second-level string, so the
                // counts must match; on a mismatch the call returns silently.
                if (mFirstList.Count != mSecondList.Count)
                {
                    return;
                }
            }

            List<string> newList = new List<string>();
            for (int i = 0; i < mSecondList.Count; i++)
            {
                string s = "";
                for (int j = 0; j < mSecondList[i].Count; j++)
                {
                    // Every item is followed by the flag, including the last one: ["a","b"]
                    // becomes "a>-<b>-<", and an empty inner list becomes "".
                    s = s + mSecondList[i][j] + SPLIT_FLAG;
                }
                newList.Add(s);
            }

            mPickerViewNT.SetPickerString(mFirstList, newList);
        }

        public void setNPicker(List<string> mFirstList, List<string> mSecondList, List<string> mThirdList)
        {
            mPickerViewNT.SetNPicker(mFirstList, mSecondList, mThirdList);
        }

        private static string SPLIT_FLAG = ">-<";

        public void setTextColorCenter(UInt32 mColor, int indexID)
        {
            // Bits 16–23 end up in Argb's red slot and bits 0–7 in its blue slot, so an 0xAARRGGBB
            // value keeps its layout. For example, 0x80FF0000 gives alpha 0x80, red 0xFF, green 0
            // and blue 0.
            byte b = (byte)((mColor / 256 / 256) % 256);
            byte g = (byte)((mColor / 256) % 256);
            byte r = (byte)(mColor % 256);
            byte T = (byte)((mColor / 256 / 256 / 256) % 256);
            mPickerViewNT.SetTextColorCenter(Color.Argb(T, b, g, r), indexID);
        }

        public class OnSelectChangeListener : Java.Lang.Object, IOnOptionsSelectChangeListener
        {
            private UIPickerView _UIPickerView;

            public OnSelectChangeListener(UIPickerView view)
            {
                _UIPickerView = view;
            }

            public void OnOptionsSelectChanged(int selectIndex1, int selectIndex2, int selectIndex3)
            {
                // The three column indexes are passed on unchanged.
                _UIPickerView.OnSelectChangeEvent?.Invoke(selectIndex1, selectIndex2, selectIndex3);
            }
        }
    }
}
