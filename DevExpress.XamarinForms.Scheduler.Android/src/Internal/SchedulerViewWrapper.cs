/*
 * Base for scheduler view wrappers that pairs a Forms scheduler view with its native view. Connect
 * initializes styles before the subclass's InitializeNativeView; Disconnect runs the base
 * disconnect, then releases styles and native resources.
 */
using DevExpress.XamarinAndroid.Scheduler;
using DevExpress.XamarinAndroid.Scheduler.Visual;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using DevExpress.XamarinAndroid.Scheduler.Visual.Fields;
using DevExpress.XamarinForms.Core.Wrappers;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    public abstract class SchedulerViewWrapper<TView, TNativeView> : DXViewWrapper<TView, TNativeView>
        where TView : ViewBase
        where TNativeView : DevExpress.XamarinAndroid.Scheduler.Visual.ViewBase {

        /// <summary>
        /// Called from Connect after styles are initialized; subclasses attach element handlers
        /// here.
        /// </summary>
        public abstract void InitializeNativeView(TView element);

        public override void Connect() {
            base.Connect();
            Element.InitStyles();
            InitializeNativeView(Element);
        }

        public override void Disconnect() {
            base.Disconnect();
            Element.ReleaseStyles();
            Control.ReleaseResources();
        }
    }
}
