// Stand-in for DevExpress.XamarinForms.Core.Internal.BindingUtils (DevExpress.XamarinForms.Core is not served).
using System;
using System.Linq.Expressions;
using System.Reflection;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Core.Internal {
    /// <summary>
    /// Creates Xamarin.Forms bindable properties from a property expression, so the property name
    /// and type come from the CLR property the field backs.
    /// </summary>
    public class BindingUtils {
        public static BindingUtils Instance { get; } = new BindingUtils();

        public BindableProperty CreateBindableProperty<TOwner, T>(Expression<Func<TOwner, T>> property, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay,
            BindableProperty.ValidateValueDelegate validateValue = null,
            BindableProperty.BindingPropertyChangedDelegate propertyChanged = null,
            BindableProperty.CoerceValueDelegate coerceValue = null,
            BindableProperty.BindingPropertyChangingDelegate propertyChanging = null,
            BindableProperty.CreateDefaultValueDelegate defaultValueCreator = null) where TOwner : BindableObject {
            return BindableProperty.Create(GetPropertyName(property), typeof(T), typeof(TOwner), ToPropertyType<T>(defaultValue), defaultBindingMode,
                validateValue, WithChildChanged<TOwner, T>(propertyChanged), propertyChanging, coerceValue, defaultValueCreator);
        }
        /// <summary>
        /// For a property that holds a bindable object on an owner that is an IBindingContextParent,
        /// the owner is told of the child change before the property's own handler runs.
        /// </summary>
        static BindableProperty.BindingPropertyChangedDelegate WithChildChanged<TOwner, T>(BindableProperty.BindingPropertyChangedDelegate propertyChanged) {
            if (!typeof(IBindingContextParent).IsAssignableFrom(typeof(TOwner)) || !(typeof(BindableObject).IsAssignableFrom(typeof(T)) || typeof(T).IsInterface || typeof(T) == typeof(object)))
                return propertyChanged;
            return (bindable, oldValue, newValue) => {
                var oldChild = oldValue as BindableObject;
                var newChild = newValue as BindableObject;
                if ((oldChild != null || newChild != null) && bindable is IBindingContextParent parent)
                    parent.ChildChanged(oldChild, newChild);
                propertyChanged?.Invoke(bindable, oldValue, newValue);
            };
        }
        public BindablePropertyKey CreateBindablePropertyReadOnly<TOwner, T>(Expression<Func<TOwner, T>> property, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource,
            BindableProperty.ValidateValueDelegate validateValue = null,
            BindableProperty.BindingPropertyChangedDelegate propertyChanged = null,
            BindableProperty.CoerceValueDelegate coerceValue = null,
            BindableProperty.BindingPropertyChangingDelegate propertyChanging = null,
            BindableProperty.CreateDefaultValueDelegate defaultValueCreator = null) where TOwner : BindableObject {
            return BindableProperty.CreateReadOnly(GetPropertyName(property), typeof(T), typeof(TOwner), ToPropertyType<T>(defaultValue), defaultBindingMode,
                validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
        }
        /// <summary>
        /// The default value as a T: null gives default(T), and a number of another type (0 for a
        /// double) is converted.
        /// </summary>
        static object ToPropertyType<T>(object defaultValue) {
            if (defaultValue == null)
                return default(T);
            if (defaultValue is T)
                return defaultValue;
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (defaultValue is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
                return Convert.ChangeType(defaultValue, type, System.Globalization.CultureInfo.InvariantCulture);
            return defaultValue;
        }
        internal static string GetPropertyName(LambdaExpression property) {
            Expression body = property.Body;
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            var member = body as MemberExpression;
            if (member == null || !(member.Member is PropertyInfo))
                throw new ArgumentException("The expression must name a property, e.g. o => o.Start.", nameof(property));
            return member.Member.Name;
        }
    }

    /// <summary>
    /// Fluent registration of a bindable property: Register names the property, AsProperty creates
    /// it with the type's default value.
    /// </summary>
    public static class BindableRegistrar<TOwner> where TOwner : BindableObject {
        public static Registration<T> Register<T>(Expression<Func<TOwner, T>> property) {
            return new Registration<T>(BindingUtils.GetPropertyName(property));
        }
        public class Registration<T> {
            readonly string name;
            internal Registration(string name) {
                this.name = name;
            }
            public BindableProperty AsProperty() {
                return BindableProperty.Create(name, typeof(T), typeof(TOwner), default(T));
            }
        }
    }

    public interface IBindingContextParent {
        /// <summary>
        /// Told when a non-visual child (a style, a data source) is replaced, so the parent can
        /// pass its binding context on to the new child.
        /// </summary>
        void ChildChanged(BindableObject oldObj, BindableObject newObj);
    }
}
