// Stand-in for DevExpress.Utils.DXColor and DefaultBoolean (DevExpress.Utils is not served).
using Xamarin.Forms;

namespace DevExpress.Utils {
    public static class DXColor {
        /// <summary>The "not set" colour: a style property holding it takes the theme's value.</summary>
        public static Color Default { get { return Color.Default; } }
        public static Color White { get { return Color.White; } }
        public static bool IsDefault(Color color) { return color == Color.Default; }
    }

    public enum DefaultBoolean {
        True,
        False,
        Default
    }
}
