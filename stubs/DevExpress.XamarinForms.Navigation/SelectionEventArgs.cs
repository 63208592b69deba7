// Stand-in for DevExpress.XamarinForms.Navigation.SelectionEventArgs (DevExpress.XamarinForms.Navigation is not served).
using System;

namespace DevExpress.XamarinForms.Navigation {
    /// <summary>Tells a tab strip's selection change: the index left and the index selected.</summary>
    public class SelectionEventArgs : EventArgs {
        public SelectionEventArgs(int oldIndex, int newIndex) {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
        public int OldIndex { get; }
        public int NewIndex { get; }
    }
}
