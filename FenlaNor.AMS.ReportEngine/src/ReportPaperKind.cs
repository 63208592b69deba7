namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Identifies values which may be supplied in the layout XML and via the report resolver to identify the paper type to use for the report.</summary>
	public enum ReportPaperKind
	{
		/// <summary>The 8.5 in. x 11 in. sheet of paper.</summary>
		Letter = 1,

		/// <summary>The 11 in. x 17 in. sheet of paper.</summary>
		Tabloid = 3,

		/// <summary>The 17 in. x 11 in. sheet of paper.</summary>
		Ledger = 4,

		/// <summary>The 8.5 in. x 14 in. sheet of paper.</summary>
		Legal = 5,

		/// <summary>The 5.5 in. x 8.5 in. sheet of paper.</summary>
		Statement = 6,

		/// <summary>The 7.25 in. x 10.5 in. sheet of paper.</summary>
		Executive = 7,

		/// <summary>The 297 mm x 420 mm sheet of paper.</summary>
		A3 = 8,

		/// <summary>The 210 mm x 297 mm sheet of paper.</summary>
		A4 = 9,

		/// <summary>The 148 mm x 210 mm sheet of paper.</summary>
		A5 = 11,

		/// <summary>The 250 mm x 353 mm sheet of paper.</summary>
		B4 = 12,

		/// <summary>The 176 mm x 250 mm sheet of paper.</summary>
		B5 = 13,

		/// <summary>The 8.5 in. x 13 in. sheet of paper.</summary>
		Folio = 14,

		/// <summary>The 8.5 in. x 11 in. sheet of paper - same as Letter.</summary>
		Note = 18,

		/// <summary>The 420 mm x 594 mm sheet of paper.</summary>
		A2 = 66,
	}
}
