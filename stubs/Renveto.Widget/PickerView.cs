// Stand-in for the maker's picker view (Com.Renveto.Widget.Pickerview): up to three wheels of options, linked
// (each first option has its own second options) or not. The device's side turns the wheels (TurnWheels).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Com.Renveto.Widget.Pickerview.Listener
{
    public interface IOnOptionsSelectChangeListener
    {
        void OnOptionsSelectChanged(int p0, int p1, int p2);
    }
}

namespace Com.Renveto.Widget.Pickerview.View
{
    using Com.Renveto.Widget.Pickerview.Listener;

    public class RENVETOPickerViewNT : Android.Views.View
    {
        const string SplitFlag = ">-<";

        readonly int[] centreColours = new int[3];
        IOnOptionsSelectChangeListener listener;

        public RENVETOPickerViewNT(Context context) : base(context) { }

        // What the wheels show: the first options, and the second options under each of them (linked) or alone.
        public IList<string> Options1Items { get; private set; }
        public IList<IList<string>> Options2Items { get; private set; }
        public IList<string>[] NPickerItems { get; private set; }
        public int[] CurrentItems { get; private set; } = new int[3];

        // Each second-list entry holds one first option's second options, joined by ">-<".
        public void SetPickerString(IList<string> options1Items, IList<string> options2Items)
        {
            Options1Items = options1Items;
            Options2Items = options2Items.Select(s => (IList<string>)s.Split(SplitFlag).Reverse().SkipWhile(string.IsNullOrEmpty).Reverse().ToList()).ToList();
        }

        public void SetNPicker(IList<string> options1Items, IList<string> options2Items, IList<string> options3Items)
        {
            NPickerItems = new[] { options1Items, options2Items, options3Items };
        }

        public void SetCurrentItems(int option1, int option2, int option3)
        {
            CurrentItems = new[] { option1, option2, option3 };
        }

        public void SetTextColorCenter(int textColorCenter, int wheel) { centreColours[wheel] = textColorCenter; }

        public int GetTextColorCenter(int wheel) { return centreColours[wheel]; }

        public void SetOptionsSelectChangeListener(IOnOptionsSelectChangeListener listener) { this.listener = listener; }

        // The device's side: the user turns the wheels to these options.
        public void TurnWheels(int option1, int option2, int option3)
        {
            SetCurrentItems(option1, option2, option3);
            listener?.OnOptionsSelectChanged(option1, option2, option3);
        }
    }
}
