/*
 * Works out which power play, if any, applies to a given over, and rewrites the power play fields
 * on cricket transactions to match. The lookup scans the batting side's power plays for the match
 * and takes the first whose over range contains the over. UpdateTrxCricketPowerPlays applies that
 * lookup to each transaction and collects those whose stored values differ. When doUpdate is true
 * it writes them in one transaction; otherwise it only counts them.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    #region using ...
    using System;
    using System.Collections.Generic;
    using DalneTor.GameAnalysis.Metadata;
    using DalneTor.Data;
    #endregion

    public static class PowerPlayHelper
    {
        public static void GetCurrentPowerPlay(Match match, Boolean forTeamABatting, Int32 inningId, Int32 over,
            out Boolean usesPowerPlays, out PowerPlayCricket powerPlay)
        {
            GetCurrentPowerPlay(
                match.GetPowerPlays(forTeamABatting),
                over, out usesPowerPlays, out powerPlay);
        }

        /// <summary>
        /// usesPowerPlays is true whenever the list has entries, even if no range covers the over.
        /// Ranges are inclusive at both ends, and the first match in list order wins. For example,
        /// ranges 1-10 and 11-15 give the second for over 11 and none for over 20.
        /// </summary>
        public static void GetCurrentPowerPlay(IList<PowerPlayCricket> matchInningsPowerPlays, 
            Int32 over, out Boolean usesPowerPlays, out PowerPlayCricket powerPlay)
        {
            powerPlay = null;
            usesPowerPlays = false;
            if (matchInningsPowerPlays != null && matchInningsPowerPlays.Count > 0)
            {
                usesPowerPlays = true;
                foreach (var playPlay in matchInningsPowerPlays)
                {
                    if (over >= playPlay.StartOver && over <= playPlay.EndOver)
                    {
                        powerPlay = playPlay;
                        return;
                    }
                }
            }
        }
        public static void UpdateTrxCricketPowerPlays(DBDatabase db,
            Match match, IList<TrxCricket> trxCrickets, Boolean doUpdate, out Int32 updatedCount, out Int32 unchangedCount)
        {
            IList<PowerPlayCricket>[] allPowerPlays = new IList<PowerPlayCricket>[2];
            List<TrxCricket> changedTrxs = new List<TrxCricket>();
            unchangedCount = 0;
            foreach (var trx in trxCrickets)
            {
                var isBall = (trx.TrxTypeId==TrxCricketTypeId.Delivery);

                // determine inning Power Play
                Boolean usesPowerPlays = false;
                PowerPlayCricket powerPlay = null;
                // A team not found in the match gets a negative index and so no power play, which
                // sets both target values to 0.
                var teamIndex = match.GetTeamIndex(trx.TeamBattingId, false);
                if (teamIndex >= 0)
                {
                    // Each side's power play list is fetched once and cached in its slot for the
                    // remaining transactions.
                    if (allPowerPlays[teamIndex]==null)
                    {
                        allPowerPlays[teamIndex] = match.GetPowerPlays(teamIndex==0);
                    }
                    GetCurrentPowerPlay(allPowerPlays[teamIndex], trx.Over, out usesPowerPlays, out powerPlay);
                }

                Boolean changedTrx = false;
                Byte powerPlayId;
                Byte powerPlayMaxFielders;
                if (usesPowerPlays && powerPlay!=null)
                {
                    powerPlayId = powerPlay.Id;
                    powerPlayMaxFielders = powerPlay.OutfieldMaxFielderCount;
                } else
                {
                    powerPlayId = 0;
                    powerPlayMaxFielders = 0;
                }

                // calculate changes
                if (trx.PowerPlay!=powerPlayId)
                {
                    // A non-delivery transaction can only be cleared from a non-zero value, never
                    // given a power play. For example, a non-delivery holding 0 inside a power
                    // play stays at 0 and is counted as unchanged.
                    if (isBall || trx.PowerPlay > 0) // considered changed if was >0, or sets a power play
                    {
                        if (doUpdate) trx.PowerPlay = powerPlayId;
                        changedTrx = true;
                    }
                }
                if (trx.PowerPlayOutfieldMaxFielderCount != powerPlayMaxFielders)
                {
                    if (isBall || trx.PowerPlayOutfieldMaxFielderCount > 0) // considered changed if was >0, or sets a power play
                    {
                        if (doUpdate) trx.PowerPlayOutfieldMaxFielderCount = powerPlayMaxFielders;
                        changedTrx = true;
                    }
                }
                if (changedTrx)
                {
                    changedTrxs.Add(trx);
                } else
                {
                    unchangedCount++;
                }
            }
            // make changes
            if (doUpdate && changedTrxs.Count > 0)
            {
                // All changed transactions are written together through one prepared transaction
                // and committed once.
                using (var ts = RecordDataDB.PrepareTransaction(db))
                {
                    TrxCricketOrm.UpdateAll(ts, changedTrxs);
                    ts.Commit();
                }
            }
            // With doUpdate false, this is the number that would change; nothing is written and
            // the transactions keep their values.
            updatedCount = changedTrxs.Count;
        }
    }
}
