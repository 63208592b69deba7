using System;


namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// MSC-29827 Example : [EntityProperty("EntityIdFlags", WcfDataMemberName = "EntityIdFlags", FieldType = EntityPropertyType.Enum, Enum = typeof(MedicalEventEntityIdFlags), IsProjectedProperty = true, ProjectionIsReadOnly = false)]
    /// WARNING : THIS LIST CAN ONLY HAVE ENTRIES ADDED TO IT, THEY ARE STORED IN EXPORTED DESIGNS AND CHANGING THE VALUES WILL CAUSE EXISTING EXPORTED DESIGNS TO RENDER INCORRECTLY
    /// </summary>
    [Flags]
    public enum MedicalEventEntityIdFlags
    {
        /// <summary>
        /// Bits 0 to 4 are left free and flags begin at 32; add new flags as higher bits and never
        /// renumber, because the values are stored in exported designs.
        /// </summary>
        None = 0,
        CurrentPerson = 1 << 5,
        ConcussionInjuryCodes = 1 << 6,
        HeadNeckInjuryCodes = 1 << 7,
    }
}
