/*
 * Abstract base for scheduler element styles. Each subclass overlays another style's explicitly
 * set values through ApplyProperties and copies itself through Clone.
 */
using System.Linq.Expressions;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
    public abstract class ItemStyle : SchedulerElement{
        protected internal abstract void ApplyProperties(ItemStyle style);
        protected internal abstract ItemStyle Clone();
    }
}
