/*
 * Holds one static bool flag, which is false until something assigns it.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
    static class CellContainerViewModelTestHelper {
        internal static bool DefaultISupportDataVirtualizationIsVisible;
    }
}
