/*
 * Implements IScrollable by passing each property read and each Scroll call to delegates supplied
 * by the caller, invoking them on every access. Any delegate left unassigned makes its member
 * throw a NullReferenceException.
 */
using System;

namespace Carbon.UI.Unity
{
    public class ScrollAdapter : IScrollable
    {
        public Func<float> ItemCountFunc;
        public Func<float> ItemsPerScrollFunc;
        public Func<float> ItemsPerPageFunc;
        public Func<bool> ScrollActiveFunc;
        public Func<float, float> ScrollAction;

        public float ItemCount { get { return ItemCountFunc.Invoke(); } }
        public float ItemsPerScroll { get { return ItemsPerScrollFunc.Invoke(); } }
        public float ItemsPerPage { get { return ItemsPerPageFunc.Invoke(); } }
        public bool ScrollActive { get { return ScrollActiveFunc.Invoke(); } }

        public float Scroll(float value)
        {
            return ScrollAction.Invoke(value);
        }
    }
}
