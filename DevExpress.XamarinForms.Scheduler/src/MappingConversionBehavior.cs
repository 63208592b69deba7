/*
 * Where a mapping conversion is applied, relative to the field, the mapping and the property.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum MappingConversionBehavior {
		BetweenFieldAndMapping,
		BetweenMappingAndProperty,
		InPlaceOfMapping
	}
}
