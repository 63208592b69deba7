namespace DalneTor.GameAnalysis.Metadata {
	/// <summary>
	/// Dismissal codes step by 10, which leaves room to insert new kinds between existing ones
	/// without renumbering any stored value. There is no zero member, so an unset value matches no
	/// dismissal. Retired, Absent and AbsentInjured share this list even though no fielder takes
	/// the wicket for them.
	/// </summary>
	public enum OutEventId {

		/// <summary>
		/// Bowled.
		/// </summary>
		Bowled = 10,

		/// <summary>
		/// Caught.
		/// </summary>
		Caught = 20,

		/// <summary>
		/// Run out.
		/// </summary>
		RunOut = 30,

		/// <summary>
		/// Leg before wicket.
		/// </summary>
		LBW = 40,

		/// <summary>
		/// Hit wicket.
		/// </summary>
		HitWicket = 50,

		/// <summary>
		/// Stumped.
		/// </summary>
		Stumped = 60,

		/// <summary>
		/// Handled the ball.
		/// </summary>
		HandledBall = 70,

		/// <summary>
		/// Hit the ball twice.
		/// </summary>
		HitBallTwice = 80,

		/// <summary>
		/// Obstructed the field.
		/// </summary>
		ObstructedField = 90,

		/// <summary>
		/// Timed out.
		/// </summary>
		TimedOut = 100,

		/// <summary>
		/// Retired.
		/// </summary>
		Retired = 110,

		/// <summary>
		/// Absent.
		/// </summary>
		Absent = 120,

		/// <summary>
		/// Absent injured.
		/// </summary>
		AbsentInjured = 130
	}
}
