/*
 * Generic test that returns true or false for one object.
 */
namespace DevExpress.XamarinForms.Scheduler.Internal {
	public interface IPredicate<T> {
		bool Calculate(T obj);
	}
}
