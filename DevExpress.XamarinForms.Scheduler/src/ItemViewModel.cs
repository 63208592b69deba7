/*
 * Shared base for scheduler item view models, adding nothing to NotifyPropertyChangedBase.
 */
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
    public abstract class ItemViewModel : NotifyPropertyChangedBase {
        protected ItemViewModel() { }
    }
}
