/*
 * Plain settable data holder linking an event reference level and keys to a field value.
 */
namespace FenlaNor.AMS.Metadata
{
	public class ThreadDefault
	{
		public int EventRefLevelId { get; set; }
		public int[] EventRefItemKeys { get; set; }
		public ConversationThreadField Field { get; set; }
		public int Value { get; set; }
	}
}
