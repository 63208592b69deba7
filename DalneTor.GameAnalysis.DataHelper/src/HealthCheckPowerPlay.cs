/*
 * Compares the power-play number and outfield fielder limit stored on each delivery with the power
 * play the match defines for that batting team and over. Deliveries are visited in team, innings,
 * over and ball order. A delivery outside any power play must not carry positive values for either
 * field. A delivery inside one must match its Id and fielder limit exactly. Each mismatch adds its
 * own message.
 */
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
    public static class HealthCheckPowerPlay
    {
        public static void Check(IList<HealthCheckMessage> messages, Match match, IList<TrxCricket> trxs)
        {
            // Power plays are cached per team index in two slots and fetched the first time that
            // team is seen batting.
            IList<PowerPlayCricket>[] powerPlays = new IList<PowerPlayCricket>[2];
            foreach (TrxCricket trx in trxs.Where(t => t.TrxTypeId == TrxCricketTypeId.Delivery).OrderBy(t => t.TeamBattingId).ThenBy(t => t.InningId).ThenBy(t => t.Over).ThenBy(t => t.BallInOver))
            {
                PowerPlayCricket powerPlay = null;
                int teamIndex = match.GetTeamIndex(trx.TeamBattingId, false);
                // An unrecognised batting team leaves powerPlay null, so the delivery is judged as
                // outside any power play.
                if (teamIndex >= 0)
                {
                    if (powerPlays[teamIndex] == null)
                    {
                        powerPlays[teamIndex] = match.GetPowerPlays(teamIndex == 0);
                    }
                    bool inPowerPlay;
                    // Only the returned power play is used; the inPowerPlay flag is not read.
                    PowerPlayHelper.GetCurrentPowerPlay(powerPlays[teamIndex], trx.Over, out inPowerPlay, out powerPlay);
                }
                if (powerPlay == null)
                {
                    if (trx.PowerPlay > 0)
                    {
                        messages.Add(new HealthCheckMessage(match, trx, $"Over {trx.Over - 1} has PP number {trx.PowerPlay} but is not within a power play", false));
                    }
                    if (trx.PowerPlayOutfieldMaxFielderCount > 0)
                    {
                        messages.Add(new HealthCheckMessage(match, trx, $"Over {trx.Over - 1} has PP max outfielders = {trx.PowerPlayOutfieldMaxFielderCount} but is not within a power play", false));
                    }
                }
                else
                {
                    if (trx.PowerPlay != powerPlay.Id)
                    {
                        messages.Add(new HealthCheckMessage(match, trx, $"Over {trx.Over - 1} has PP = {trx.PowerPlay} but should be {powerPlay.Id}", false));
                    }
                    if (trx.PowerPlayOutfieldMaxFielderCount != powerPlay.OutfieldMaxFielderCount)
                    {
                        messages.Add(new HealthCheckMessage(match, trx, $"Over {trx.Over - 1} has PP max outfielders = {trx.PowerPlayOutfieldMaxFielderCount} but should be {powerPlay.OutfieldMaxFielderCount}", false));
                    }
                }
            }
        }
    }
}
