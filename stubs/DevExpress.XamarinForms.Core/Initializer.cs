// Stand-in for DevExpress.XamarinForms.Core.Initializer (DevExpress.XamarinForms.Core is not served).
namespace DevExpress.XamarinForms.Core {
    public static class Initializer {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Called by each DevExpress library's own Init before its controls are used; records that
        /// the library set is loaded.
        /// </summary>
        public static void Init() {
            IsInitialized = true;
        }
    }
}
