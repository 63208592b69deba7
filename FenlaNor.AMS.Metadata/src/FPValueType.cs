/*
 * Value kinds numbered 1 to 13 in order, with Unknown set apart at 28; zero names no member.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum FPValueType
	{
		Integer = 1,
		Double = 2,
		String = 3,
		Date = 4,
		AlphaNumeric = 5,
		ShortId = 6,
		Numeric = 7,
		LongId = 8,
		HeaderOnly = 9,
		Memo = 10,
		Money = 11,
		Password = 12,
		ZipCode = 13,
		Unknown = 28
	}
}
