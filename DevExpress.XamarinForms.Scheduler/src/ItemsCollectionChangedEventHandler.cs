/*
 * Delegate type for handlers that receive an ItemsCollectionChangedEventArgs instance.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public delegate void ItemsCollectionChangedEventHandler(object sender, ItemsCollectionChangedEventArgs e);
}
