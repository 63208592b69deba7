/*
 * Holds a source object bound through mappings, and passes changes in its CustomFields dictionary
 * on as its own property notifications. Bind(object, MappingsBase) always unbinds first, stores
 * the new pair, and calls the derived Bind only when both are non-null, so subclasses pair UnBind
 * and Bind around each rebinding.
 */
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
	public abstract class SourceObjectContainer : NotifyPropertyChangedBase {
		internal int index;
		object id;
		object sourceObject;
		public SourceObjectContainer() {
			index = -1;
			CustomFields = new ExpandoDictionaryObject();
			// With these handlers, each custom field change is raised as a change of this object
			// under the field's name.
			CustomFields.PropertyChanging += OnCustomFieldsPropertyChanging;
			CustomFields.PropertyChanged += OnCustomFieldsPropertyChanged;
		}
		public object Id {
			get { return id; }
			set { SetProperty(ref id, value, "Id"); }
		}
		public object SourceObject {
			get { return sourceObject; }
			private set { SetProperty(ref sourceObject, value, "SourceObject"); }
		}
		public ExpandoDictionaryObject CustomFields { get; private set; }
		internal MappingsBase Mappings { get; private set; }
		internal void Bind(object sourceObject, MappingsBase mappings) {
			// UnBind runs even when nothing was bound yet or the derived Bind was skipped, so
			// overrides must cope with a null SourceObject or Mappings.
			UnBind();
			SourceObject = sourceObject;
			Mappings = mappings;
			if (SourceObject != null && Mappings != null) {
				Bind();
			}
		}
		protected void OnCustomFieldsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			PropertyChangedEventArgsEx hasValuesArgs = (PropertyChangedEventArgsEx)e;
			RaisePropertyChanged(e.PropertyName, hasValuesArgs.OldValue);
		}
		protected void OnCustomFieldsPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e) {
			PropertyChangingEventArgsEx hasValuesArgs = (PropertyChangingEventArgsEx)e;
			RaisePropertyChanging(e.PropertyName, hasValuesArgs.NewValue);
		}
		#region implementation
		protected abstract void UnBind();
		protected abstract void Bind();
		#endregion
	}
}
