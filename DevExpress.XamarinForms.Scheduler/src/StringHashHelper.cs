/// <summary>
/// Computes a 32-bit FNV-1a hash over the string's chars. Null gives 0, and an empty string gives
/// the offset basis.
/// </summary>
sealed class StringHashHelper {
	internal static uint ComputeStringHash(string s) {
		uint h = 0;
		if(s != null) {
			h = 2166136261;
			for(int i = 0; i < s.Length; i++)
				h = (s[i] ^ h) * 16777619;
		}
		return h;
	}
}
