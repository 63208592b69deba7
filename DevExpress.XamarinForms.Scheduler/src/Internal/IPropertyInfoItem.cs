/*
 * Gets or sets one named property on a component passed in as an object.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	interface IPropertyInfoItem {
		string PropertyName { get; }
		object GetValue(object component);
		void SetValue(object component, object value);
	}
}
