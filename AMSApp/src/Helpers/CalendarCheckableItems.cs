namespace AMSApp.Helpers
{
    /// <summary>
    /// A person's calendar in a calendar selection list; Value is the person id.
    /// </summary>
    public class PersonCheckableItem : IntCheckableItem
    {
    }

    /// <summary>
    /// A group calendar in a calendar selection list; Value is the group calendar id.
    /// </summary>
    public class SCGroupCalendarCheckableItem : IntCheckableItem
    {
    }
}
