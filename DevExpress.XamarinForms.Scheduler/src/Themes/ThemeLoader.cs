/*
 * Lazily created singleton that subscribes to ThemeManager changes and, on each one, loads the
 * theme type named after ThemeManager.ThemeName in this namespace.
 */
using System;
using DevExpress.XamarinForms.Core.Themes;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Themes {
    internal class ThemeLoader : IThemeChangingHandler {
        static ThemeLoader instance;
        static Application application;
        public static ThemeLoader Instance {
            get {
                if(instance == null) {
                    instance = new ThemeLoader();
                }
                return instance;
            }
        }
        Type currentThemeType;
        ThemeLoader() {
            ThemeManager.AddThemeChangedHandler(this);
        }
        public void LoadTheme() {
            try {
                // A ThemeName of Dark resolves DarkTheme here; an unknown name yields null.
                var type = Type.GetType(GetType().Namespace + "." + ThemeManager.ThemeName + "Theme");
                // The prior theme type is passed only while the same Application stays current.
                currentThemeType = ThemeManager.LoadTheme(type, application == Application.Current ? currentThemeType : null);
                application = Application.Current;
            }
            catch { }
        }
        void IThemeChangingHandler.OnThemeChanged() {
            LoadTheme();
        }
    }
}
