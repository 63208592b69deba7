using System;


namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// MSC-29827 Example : [EntityProperty("EntityIdFlags", WcfDataMemberName = "EntityIdFlags", FieldType = EntityPropertyType.Enum, Enum = typeof(PersonEntityIdFlags), IsProjectedProperty = true, ProjectionIsReadOnly = false)]
    /// WARNING : THIS LIST CAN ONLY HAVE ENTRIES ADDED TO IT, THEY ARE STORED IN EXPORTED DESIGNS AND CHANGING THE VALUES WILL CAUSE EXISTING EXPORTED DESIGNS TO RENDER INCORRECTLY
    /// </summary>
    [Flags]
    public enum PersonEntityIdFlags
    {
        /// <summary>
        /// Flags begin at bit 5 (32), as in MedicalEventEntityIdFlags; combined values such as
        /// GroupFilter | RemoveNonMatchPeople = 32 + 512 = 544 are stored, so existing bits must
        /// keep their values.
        /// </summary>
        None = 0,
        GroupFilter = 1 << 5,
        HighlightMatchPlayers = 1 << 6,
        HighlightMatchOfficials = 1 << 7,
        HighlightMatchCoaches = 1 << 8,
        RemoveNonMatchPeople = 1 << 9,
    }
}
