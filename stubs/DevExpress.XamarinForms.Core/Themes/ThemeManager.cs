// Stand-in for DevExpress.XamarinForms.Core.Themes.ThemeManager and IThemeChangingHandler (DevExpress.XamarinForms.Core is not served).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Core.Themes {
    public interface IThemeChangingHandler {
        void OnThemeChanged();
    }

    /// <summary>
    /// Keeps the current theme name, tells registered handlers when it changes, marks themed
    /// elements with the theme they were set up for, and swaps a library's theme dictionary into
    /// the application's resources.
    /// </summary>
    public static class ThemeManager {
        public const string LightThemeName = "Light";
        public const string DarkThemeName = "Dark";
        public static readonly BindableProperty ThemeNameProperty = BindableProperty.CreateAttached("ThemeName", typeof(string), typeof(ThemeManager), null);
        static readonly List<WeakReference<IThemeChangingHandler>> handlers = new List<WeakReference<IThemeChangingHandler>>();
        static readonly List<WeakReference<BindableObject>> themedElements = new List<WeakReference<BindableObject>>();
        static string themeName = LightThemeName;

        public static string ThemeName {
            get { return themeName; }
            set {
                if (string.IsNullOrEmpty(value) || value == themeName)
                    return;
                themeName = value;
                Refresh();
            }
        }
        public static bool IsRefreshing { get; private set; }

        public static void AddThemeChangedHandler(IThemeChangingHandler handler) {
            lock (handlers) {
                handlers.RemoveAll(x => !x.TryGetTarget(out var h) || h == handler);
                handlers.Add(new WeakReference<IThemeChangingHandler>(handler));
            }
        }
        public static void RemoveThemeChangedHandler(IThemeChangingHandler handler) {
            lock (handlers)
                handlers.RemoveAll(x => !x.TryGetTarget(out var h) || h == handler);
        }
        /// <summary>
        /// Marks the element with the current theme name and keeps it marked when the theme changes.
        /// </summary>
        public static void Initialize(BindableObject element) {
            if (element == null)
                return;
            element.SetValue(ThemeNameProperty, ThemeName);
            lock (themedElements) {
                themedElements.RemoveAll(x => !x.TryGetTarget(out _));
                themedElements.Add(new WeakReference<BindableObject>(element));
            }
        }
        /// <summary>
        /// Replaces the dictionary of the previous theme type in the application's merged resources
        /// with a new instance of themeType, and returns the type now loaded (null when none).
        /// </summary>
        public static Type LoadTheme(Type themeType, Type previousThemeType) {
            var app = Application.Current;
            if (app == null)
                return null;
            var merged = app.Resources.MergedDictionaries;
            if (previousThemeType != null) {
                foreach (var old in merged.Where(x => x.GetType() == previousThemeType).ToList())
                    merged.Remove(old);
            }
            if (themeType == null || !typeof(ResourceDictionary).IsAssignableFrom(themeType))
                return null;
            if (!merged.Any(x => x.GetType() == themeType))
                merged.Add((ResourceDictionary)Activator.CreateInstance(themeType));
            return themeType;
        }
        /// <summary>
        /// Re-marks themed elements (IsRefreshing is true meanwhile, so their changes do not each
        /// trigger a rebuild), then tells every live handler once.
        /// </summary>
        public static void Refresh() {
            List<BindableObject> elements;
            lock (themedElements)
                elements = themedElements.Select(x => x.TryGetTarget(out var e) ? e : null).Where(x => x != null).ToList();
            IsRefreshing = true;
            try {
                foreach (var element in elements)
                    element.SetValue(ThemeNameProperty, ThemeName);
            }
            finally {
                IsRefreshing = false;
            }
            List<IThemeChangingHandler> live;
            lock (handlers)
                live = handlers.Select(x => x.TryGetTarget(out var h) ? h : null).Where(x => x != null).ToList();
            foreach (var handler in live)
                handler.OnThemeChanged();
        }
    }
}
