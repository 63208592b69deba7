namespace DevExpress.XamarinForms.Scheduler.Internal {
	public interface IWeakEventHandler<THandler> {
		/// <summary>
		/// Handler exposes the delegate this weak wrapper refers to.
		/// </summary>
		THandler Handler { get; }
	}
}
