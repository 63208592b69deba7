/*
 * The two XML serialization formats that can be chosen, V1 and V2.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum XmlSerializationVersion {
		V1,
		V2
	}
}
