namespace DalneTor.GameAnalysis.DataHelper
{
    #region using ...
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using DalneTor.GameAnalysis.Metadata;
    #endregion

    public static class BowlerSpellHelper
    {
        // Group ball trxs by match, batting team and innings, ordered by trx id,
        // then track each bowler's last spell number, over and start time
        // to determine the bowler spell number of each ball
        public static Dictionary<Tuple<int, int, int, int>, byte> GetSpellIdsByTrxKey(TrxCricket[] trxs)
        {
            Dictionary<Tuple<int, int, int, int>, byte> spellIdsByTrxKey
                = new Dictionary<Tuple<int, int, int, int>, byte>();

            int lastMatchId = -1;
            int lastTeamBattingId = -1;
            int lastInningId = -1;
            // LastBowlerSpell contains for a bowler: spell number, over number, start time of the last ball
            var lastBowlerSpell = new Dictionary<int, Tuple<byte, short, DateTime>>();
            // Only ball trxs are used; ordering by Id within each innings means balls are read in
            // recorded order.
            foreach (var trx in trxs
                .Where(t => t.TrxTypeId == TrxCricketTypeId.Delivery)
                .OrderBy(t => t.MatchId)
                .ThenBy(t => t.TeamBattingId)
                .ThenBy(t => t.InningId)
                .ThenBy(t => t.Id))
            {
                // Spell state is reset at each new match, batting team or innings, so spells never
                // cross innings.
                if (lastMatchId != trx.MatchId || lastTeamBattingId != trx.TeamBattingId || lastInningId != trx.InningId)
                {
                    // New group
                    lastBowlerSpell = new Dictionary<int, Tuple<byte, short, DateTime>>();
                }
                Tuple<byte, short, DateTime> currentBowlerSpell;
                if (!lastBowlerSpell.TryGetValue(trx.BowlerId, out currentBowlerSpell))
                {
                    // A bowler's first ball in an innings is spell 1, and it cannot trigger a new
                    // spell against itself.
                    currentBowlerSpell
                        = new Tuple<byte, short, System.DateTime>(1, trx.Over, trx.DateTimeStart);
                    lastBowlerSpell.Add(
                        trx.BowlerId,
                        new Tuple<byte, short, System.DateTime>(1, trx.Over, trx.DateTimeStart));
                }
                byte lastSpellNumber = currentBowlerSpell.Item1;

                byte newSpellNumber;
                // E.g. a bowler last seen in over 5 who bowls in over 8, or after an 11-minute
                // gap, starts a new spell.
                if (
                    // A new spell starts if the over is more than 2 after the bowler's last one,
                    // or the ball starts more than 10 minutes after the bowler's last ball.
                    trx.Over > (currentBowlerSpell.Item2 + 2)
                    || trx.DateTimeStart > currentBowlerSpell.Item3.AddMinutes(10))
                {
                    // The byte wraps to 0 after 255 spells.
                    newSpellNumber = (byte)(lastSpellNumber + 1);
                }
                else
                {
                    newSpellNumber = lastSpellNumber;
                }
                // new set of bowler state
                lastBowlerSpell[trx.BowlerId] = new Tuple<byte, short, System.DateTime>(newSpellNumber, trx.Over, trx.DateTimeStart);

                var trxKey = new Tuple<int, int, int, int>(trx.MatchId, trx.TeamBattingId, trx.InningId, trx.Id);
                // A duplicate key keeps the first spell number found.
                if (!spellIdsByTrxKey.ContainsKey(trxKey))
                {
                    spellIdsByTrxKey.Add(trxKey, newSpellNumber);
                }

                lastMatchId = trx.MatchId;
                lastTeamBattingId = trx.TeamBattingId;
                lastInningId = trx.InningId;
            }
            return spellIdsByTrxKey;
        }
    }
}
