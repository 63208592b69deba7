/*
 * Names tennis score values as plain integers, each set explicitly.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum Scores_Tennis {
		/// <summary>
		/// A and x00 are both 0, and B is 16, so several names here share one number.
		/// </summary>
		A = 0,
		B = 16,
		x00 = 0x0,
		x15 = 0x1,
		x30 = 0x2,
		x40 = 0x3,
		xAd = 0x4,
		/// <summary>
		/// xTB and xTBLo are both 5, and xTBHi is 15, so the inclusive range from xTBLo to xTBHi
		/// holds 11 values.
		/// </summary>
		xTB = 0x5,
		xTBLo = 0x5,
		xTBHi = 0xf,
		s00_00 = 65537,
		s15_00 = 65538,
		s30_00 = 65540,
		s40_00 = 65544,
		s00_15 = 131073,
		s15_15 = 131074,
		s30_15 = 131076,
		s40_15 = 131080,
		s00_30 = 262145,
		s15_30 = 262146,
		s30_30 = 262148,
		s40_30 = 262152,
		s00_40 = 524289,
		s15_40 = 524290,
		s30_40 = 524292,
		s40_40 = 524296,
		s40_Ad = 1048584,
		sAd_40 = 524304,
		/// <summary>
		/// tTb_Lo equals t00_00 (2097152); with shared values, turning a number back into a name
		/// may give either name.
		/// </summary>
		tTb_Lo  = 2097152,
		t00_00 = 2097152,
		t01_00 = 2162688,
		t02_00 = 2228224,
		t03_00 = 2293760,
		t00_01 = 4194304,
		t01_01 = 4325376,
		t02_01 = 4456448,
		t03_01 = 4587520,
		/// <summary>
		/// t06_05 (79691776) is smaller than t05_06 (155189248), so value order does not follow
		/// name order.
		/// </summary>
		t05_06 = 155189248,
		t06_05 = 79691776,
		t06_06 = 159383552,
		t06_07 = 318767104,
		t07_06 = 163577856,
		xMaxTieBreaks = 0xc
	}
}
