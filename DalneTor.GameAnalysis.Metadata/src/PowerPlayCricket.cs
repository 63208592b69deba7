/*
 * Holds one power-play period as read-only fields fixed by the constructor: which side it applies
 * to, its id, its over range and the outfield fielder limit.
 */
namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class PowerPlayCricket
	{
		public readonly bool ForTeamABatting;
		public readonly byte Id;
		public readonly short StartOver;
		public readonly short EndOver;
		public readonly byte OutfieldMaxFielderCount;

		public PowerPlayCricket(bool forTeamABatting, byte id, short startOver, short endOver, byte outfieldMaxFielderCount)
		{
			this.ForTeamABatting = forTeamABatting;
			this.Id = id;
			this.StartOver = startOver;
			this.EndOver = endOver;
			this.OutfieldMaxFielderCount = outfieldMaxFielderCount;
		}
	}
}
