using System.Collections.Generic;
using DalneTor.Metadata;
using DalneTor.Playlist;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Reads trx records of a game-analysis database and turns them into playlist rows.
    /// </summary>
    public static class GameAnalysisDB
    {
        /// <summary>
        /// Reads every trx record (of the table trxMetadata describes) matching sqlCondition and
        /// hands them to playlistFromTrx in batches of batchSize records (all at once when
        /// batchSize is not positive). Stops once maxRowCount rows exist, a positive maxRowCount
        /// capping the result.
        /// </summary>
        public static PlaylistRow[] GetPlaylistRowsFromSelection(IOrm orm, string sqlCondition, RecordInvariantMetadata trxMetadata,
            int batchSize, int maxRowCount, IPlaylistFromTrx playlistFromTrx)
        {
            RecordData[] trxRecords = orm.ReadAll(trxMetadata, null, sqlCondition, null, -1, false);
            if (batchSize <= 0)
                batchSize = trxRecords.Length;
            var playlistRows = new List<PlaylistRow>();
            for (int start = 0; start < trxRecords.Length; start += batchSize)
            {
                if (maxRowCount > 0 && playlistRows.Count >= maxRowCount)
                    break;
                var batch = new List<RecordData>();
                for (int i = start; i < trxRecords.Length && i < start + batchSize; i++)
                    batch.Add(trxRecords[i]);
                playlistRows.AddRange(playlistFromTrx.CreateRowsFromTrx(true, batch, null));
            }
            if (maxRowCount > 0 && playlistRows.Count > maxRowCount)
                playlistRows.RemoveRange(maxRowCount, playlistRows.Count - maxRowCount);
            return playlistRows.ToArray();
        }
    }
}
