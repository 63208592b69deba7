namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A calendar in the device's own calendar store. Id is given by the store when the calendar
    /// is added.
    /// </summary>
    public class NativeCalendar
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public int Color { get; set; }
    }
}
