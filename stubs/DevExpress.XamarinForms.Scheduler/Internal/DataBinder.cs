// Stand-in for the scheduler library's DataBinder (IDataBinder implementation): that library is not served.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public static class DataBinder {
        /// <summary>
        /// Binds properties of target to members of source (a plain object, or a string-keyed
        /// dictionary). With trackSourceChanges, changes the source reports are carried to target.
        /// </summary>
        public static IDataBinder<T> New<T>(T target, object source, bool trackSourceChanges = true) where T : class {
            return new DataBinder<T>(target, source, trackSourceChanges);
        }
    }

    public static class DataBinderExtensions {
        /// <summary>A two-way binding whose target gets null when the source has no such member.</summary>
        public static IDataBinder<T> BindTwoWay<T>(this IDataBinder<T> binder, string property, string sourcePath, Func<T, Type, object> getProperty, Action<T, object> setProperty) {
            return binder.BindTwoWay(property, sourcePath, getProperty, setProperty, null);
        }
    }

    /// <summary>
    /// Each binding links a target property to a source member path ("Start", "Owner.Name"). The
    /// target is set from the source when bound (OneTime), when the source reports a change
    /// (OneWay, TwoWay), and the source is written back when the target reports a change or
    /// UpdateSource is called (TwoWay, OneWayToSource).
    /// </summary>
    class DataBinder<T> : IDataBinder<T> where T : class {
        enum Mode { OneTime, OneWay, TwoWay, OneTimeToSource, OneWayToSource }
        class Binding {
            public string Property;
            public string SourcePath;
            public Mode Mode;
            public Func<T, Type, object> Get;
            public Action<T, object> Set;
            public object FallbackValue;
        }
        readonly T target;
        readonly object source;
        readonly bool trackSourceChanges;
        readonly List<Binding> bindings = new List<Binding>();
        bool updating;
        bool disposed;

        public DataBinder(T target, object source, bool trackSourceChanges) {
            this.target = target;
            this.source = source;
            this.trackSourceChanges = trackSourceChanges;
            if (trackSourceChanges && source is INotifyPropertyChanged sourceNotify)
                sourceNotify.PropertyChanged += OnSourcePropertyChanged;
            if (target is INotifyPropertyChanged targetNotify)
                targetNotify.PropertyChanged += OnTargetPropertyChanged;
        }

        public void Dispose() {
            if (disposed)
                return;
            disposed = true;
            if (trackSourceChanges && source is INotifyPropertyChanged sourceNotify)
                sourceNotify.PropertyChanged -= OnSourcePropertyChanged;
            if (target is INotifyPropertyChanged targetNotify)
                targetNotify.PropertyChanged -= OnTargetPropertyChanged;
            bindings.Clear();
        }

        public void UpdateSource(Expression<Func<T, object>> boundProperty) { UpdateSource(GetName(boundProperty)); }
        public void UpdateSource(string boundProperty) {
            foreach (var b in bindings.ToArray())
                if (b.Property == boundProperty && b.Get != null)
                    WriteSource(b);
        }
        public void UpdateTarget(Expression<Func<T, object>> boundProperty) { UpdateTarget(GetName(boundProperty)); }
        public void UpdateTarget(string boundProperty) {
            foreach (var b in bindings.ToArray())
                if (b.Property == boundProperty && b.Set != null)
                    WriteTarget(b);
        }

        public IDataBinder<T> BindOneTime<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, object fallbackValue = null) {
            return Add(GetName(property), sourcePath, Mode.OneTime, null, SetterOf(property), fallbackValue);
        }
        public IDataBinder<T> BindOneWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, object fallbackValue = null) {
            return Add(GetName(property), sourcePath, Mode.OneWay, null, SetterOf(property), fallbackValue);
        }
        public IDataBinder<T> BindTwoWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, object fallbackValue = null) {
            return Add(GetName(property), sourcePath, Mode.TwoWay, GetterOf(property), SetterOf(property), fallbackValue);
        }
        public IDataBinder<T> BindOneTime<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, Action<T, object> setProperty) {
            return Add(GetName(property), sourcePath, Mode.OneTime, null, setProperty, null);
        }
        public IDataBinder<T> BindOneWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, Action<T, object> setProperty) {
            return Add(GetName(property), sourcePath, Mode.OneWay, null, setProperty, null);
        }
        public IDataBinder<T> BindTwoWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, Func<T, Type, object> getProperty, Action<T, object> setProperty) {
            return Add(GetName(property), sourcePath, Mode.TwoWay, getProperty, setProperty, null);
        }
        public IDataBinder<T> BindOneTimeToSource(string property, string sourcePath, Func<T, Type, object> getProperty) {
            return Add(property, sourcePath, Mode.OneTimeToSource, getProperty, null, null);
        }
        public IDataBinder<T> BindOneWayToSource(string property, string sourcePath, Func<T, Type, object> getProperty) {
            return Add(property, sourcePath, Mode.OneWayToSource, getProperty, null, null);
        }
        public IDataBinder<T> BindOneTime(string property, string sourcePath, Action<T, object> setProperty, object fallbackValue) {
            return Add(property, sourcePath, Mode.OneTime, null, setProperty, fallbackValue);
        }
        public IDataBinder<T> BindOneWay(string property, string sourcePath, Action<T, object> setProperty, object fallbackValue) {
            return Add(property, sourcePath, Mode.OneWay, null, setProperty, fallbackValue);
        }
        public IDataBinder<T> BindTwoWay(string property, string sourcePath, Func<T, Type, object> getProperty, Action<T, object> setProperty, object fallbackValue) {
            return Add(property, sourcePath, Mode.TwoWay, getProperty, setProperty, fallbackValue);
        }

        IDataBinder<T> Add(string property, string sourcePath, Mode mode, Func<T, Type, object> get, Action<T, object> set, object fallbackValue) {
            var b = new Binding { Property = property, SourcePath = sourcePath, Mode = mode, Get = get, Set = set, FallbackValue = fallbackValue };
            bindings.Add(b);
            if (mode == Mode.OneTimeToSource || mode == Mode.OneWayToSource)
                WriteSource(b);
            else
                WriteTarget(b);
            return this;
        }
        void WriteTarget(Binding b) {
            if (b.Set == null || updating)
                return;
            object value;
            if (!TryGetSourceValue(b.SourcePath, out value, out _))
                value = b.FallbackValue;
            updating = true;
            try { b.Set(target, value); }
            finally { updating = false; }
        }
        void WriteSource(Binding b) {
            if (b.Get == null || updating)
                return;
            object current;
            Type memberType;
            if (!TryGetSourceValue(b.SourcePath, out current, out memberType))
                return;
            object value = b.Get(target, memberType);
            if (Equals(value, current))
                return;
            updating = true;
            try { SetSourceValue(b.SourcePath, memberType, value); }
            finally { updating = false; }
        }
        void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e) {
            foreach (var b in bindings.ToArray()) {
                if (b.Mode != Mode.OneWay && b.Mode != Mode.TwoWay)
                    continue;
                if (string.IsNullOrEmpty(e.PropertyName) || FirstSegment(b.SourcePath) == e.PropertyName)
                    WriteTarget(b);
            }
        }
        void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e) {
            foreach (var b in bindings.ToArray()) {
                if (b.Mode != Mode.TwoWay && b.Mode != Mode.OneWayToSource)
                    continue;
                if (b.Property == e.PropertyName)
                    WriteSource(b);
            }
        }

        bool TryGetSourceValue(string path, out object value, out Type memberType) {
            value = null;
            memberType = typeof(object);
            if (source == null || string.IsNullOrEmpty(path))
                return false;
            object current = source;
            foreach (string segment in path.Split('.')) {
                if (current == null)
                    return false;
                if (current is IDictionary<string, object> dictionary) {
                    if (!dictionary.TryGetValue(segment, out current))
                        return false;
                    memberType = current?.GetType() ?? typeof(object);
                    continue;
                }
                PropertyInfo property = current.GetType().GetProperty(segment, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanRead || property.GetIndexParameters().Length > 0)
                    return false;
                memberType = property.PropertyType;
                current = property.GetValue(current);
            }
            value = current;
            return true;
        }
        void SetSourceValue(string path, Type memberType, object value) {
            string[] segments = path.Split('.');
            object owner = source;
            for (int i = 0; i < segments.Length - 1 && owner != null; i++) {
                object next;
                if (!TryGetSourceValueOf(owner, segments[i], out next))
                    return;
                owner = next;
            }
            if (owner == null)
                return;
            string last = segments[segments.Length - 1];
            if (owner is IDictionary<string, object> dictionary) {
                dictionary[last] = value;
                return;
            }
            PropertyInfo property = owner.GetType().GetProperty(last, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
                return;
            property.SetValue(owner, ConvertTo(value, property.PropertyType));
        }
        static bool TryGetSourceValueOf(object owner, string name, out object value) {
            value = null;
            if (owner is IDictionary<string, object> dictionary)
                return dictionary.TryGetValue(name, out value);
            PropertyInfo property = owner.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanRead)
                return false;
            value = property.GetValue(owner);
            return true;
        }
        static object ConvertTo(object value, Type type) {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsEnum)
                return Enum.ToObject(underlying, value);
            if (value is IConvertible)
                return Convert.ChangeType(value, underlying, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
        static string FirstSegment(string path) {
            int dot = path.IndexOf('.');
            return dot < 0 ? path : path.Substring(0, dot);
        }
        static string GetName(LambdaExpression property) {
            Expression body = property.Body;
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            return ((MemberExpression)body).Member.Name;
        }
        static Func<T, Type, object> GetterOf<TProperty>(Expression<Func<T, TProperty>> property) {
            Func<T, TProperty> getter = property.Compile();
            return (x, t) => getter(x);
        }
        static Action<T, object> SetterOf<TProperty>(Expression<Func<T, TProperty>> property) {
            var info = (PropertyInfo)((MemberExpression)(property.Body is UnaryExpression u ? u.Operand : property.Body)).Member;
            return (x, v) => info.SetValue(x, ConvertTo(v, info.PropertyType));
        }
    }
}
