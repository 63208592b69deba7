/*
 * Wraps a single RecordData described by KeeperStatsCricketMetadata and exposes its eight int
 * fields as properties, each bound to a fixed slot. All reads and writes go straight to that
 * RecordData, so the object holds no state of its own. GetDifferences compares two instances field
 * by field and lists each mismatch as text.
 */
using System.Collections.Generic;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class KeeperStatsCricket
    {
        /// <summary>
        /// Every property reads and writes this instance by position, and RecordData returns this
        /// same object, so changes made through either are seen by both.
        /// </summary>
        readonly RecordData _data;

        public KeeperStatsCricket()
        {
            _data = new RecordData(KeeperStatsCricketMetadata.Invariant);
        }

        /// <summary>
        /// The data is checked against the keeper-stats invariant metadata before it is stored, so
        /// a record shaped for another table is never wrapped.
        /// </summary>
        public KeeperStatsCricket(RecordData data)
        {
            Utilities.ValidateRecordData(data, KeeperStatsCricketMetadata.Invariant);
            _data = data;
        }

        public static KeeperStatsCricket Create(RecordData data)
        {
            return new KeeperStatsCricket(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Builds a new wrapper around _data.Clone() rather than sharing _data with the original.
        /// </summary>
        public KeeperStatsCricket Clone()
        {
            return Create(_data.Clone());
        }

        public int PlayerId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int MatchId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        /// <summary>
        /// InningId is slot 3 and TeamId slot 2, following the metadata field order (fldTeam before
        /// fldInning), not the order the properties are declared in.
        /// </summary>
        public int InningId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int TeamId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int StumpingsUngraded
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public int StumpingsGrade1
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        public int StumpingsGrade2
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }

        public int StumpingsGrade3
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        /// <summary>
        /// Nesting means the innermost call runs first, so mismatches are listed in the order
        /// PlayerId, MatchId, TeamId, InningId, then the stumping fields. If MatchId is 10 and 12,
        /// the list holds "MatchId: 10 =&gt; 12". Equal stats give an empty list, and a null
        /// argument throws when its first property is read.
        /// </summary>
        public static List<string> GetDifferences(KeeperStatsCricket stats1, KeeperStatsCricket stats2)
        {
            return
            AddToDifferences
            (
                AddToDifferences
                (
                    AddToDifferences
                    (
                        AddToDifferences
                        (
                            AddToDifferences
                            (
                                AddToDifferences
                                (
                                    AddToDifferences
                                    (
                                        AddToDifferences
                                        (
                                            new List<string>(),
                                            "PlayerId", stats1.PlayerId, stats2.PlayerId
                                        ),
                                        "MatchId", stats1.MatchId, stats2.MatchId
                                    ),
                                    "TeamId", stats1.TeamId, stats2.TeamId
                                ),
                                "InningId", stats1.InningId, stats2.InningId
                            ),
                            "StumpingsUngraded", stats1.StumpingsUngraded, stats2.StumpingsUngraded
                        ),
                        "StumpingsGrade1", stats1.StumpingsGrade1, stats2.StumpingsGrade1
                    ),
                    "StumpingsGrade2", stats1.StumpingsGrade2, stats2.StumpingsGrade2
                ),
                "StumpingsGrade3", stats1.StumpingsGrade3, stats2.StumpingsGrade3
            );
        }

        /// <summary>
        /// Adds an entry only when the values differ and returns the same list, which lets the
        /// calls nest.
        /// </summary>
        static List<string> AddToDifferences(List<string> diffs, string name, int value1, int value2)
        {
            if (value1 != value2)
            {
                diffs.Add(string.Format("{0}: {1} => {2}", name, value1, value2));
            }
            return diffs;
        }
    }
}
