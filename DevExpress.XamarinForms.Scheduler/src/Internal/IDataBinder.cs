/*
 * Contract for binding properties of a target of type T to source paths in one-time, one-way,
 * two-way or to-source modes, and for pushing values between target and source on demand.
 */
using System;
using System.Linq.Expressions;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public interface IDataBinder<T> : IDisposable {
		/// <summary>
		/// Each Update method has two overloads: the property is named either by an expression or
		/// by a string.
		/// </summary>
		void UpdateSource(Expression<Func<T, object>> boundProperty);
		void UpdateSource(string boundProperty);
		void UpdateTarget(Expression<Func<T, object>> boundProperty);
		void UpdateTarget(string boundProperty);
		/// <summary>
		/// Every Bind method returns an IDataBinder&lt;T&gt;, so calls can be chained. In the
		/// overloads that take delegates, the caller supplies the getter or setter used for the
		/// property.
		/// </summary>
		IDataBinder<T> BindOneTime<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, object fallbackValue = null);
		IDataBinder<T> BindOneWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, object fallbackValue = null);
		IDataBinder<T> BindTwoWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, object fallbackValue = null);
		IDataBinder<T> BindOneTime<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, Action<T, object> setProperty);
		IDataBinder<T> BindOneWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, Action<T, object> setProperty);
		IDataBinder<T> BindTwoWay<TProperty>(Expression<Func<T, TProperty>> property, string sourcePath, Func<T, Type, object> getProperty, Action<T, object> setProperty);
		/// <summary>
		/// The ToSource variants take only a getter, of type Func&lt;T, Type, object&gt;, and no
		/// setter.
		/// </summary>
		IDataBinder<T> BindOneTimeToSource(string property, string sourcePath, Func<T, Type, object> getProperty);
		IDataBinder<T> BindOneWayToSource(string property, string sourcePath, Func<T, Type, object> getProperty);
		/// <summary>
		/// String-named overloads take both a delegate and an explicit fallbackValue.
		/// </summary>
		IDataBinder<T> BindOneTime(string property, string sourcePath, Action<T, object> setProperty, object fallbackValue);
		IDataBinder<T> BindOneWay(string property, string sourcePath, Action<T, object> setProperty, object fallbackValue);
		IDataBinder<T> BindTwoWay(string property, string sourcePath, Func<T, Type, object> getProperty, Action<T, object> setProperty, object fallbackValue);
	}
}
