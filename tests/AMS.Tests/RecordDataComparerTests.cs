/*
 * Unit tests for RecordDataComparer over records with an int, a string, a double and a binary
 * field. They cover ordering by chosen field indexes, null ordering, the binary field's order, and
 * the rejection of bad indexes and of records with different metadata.
 */
using System;
using System.Linq;
using DalneTor.Metadata;
using Xunit;

namespace AMS.Tests
{
    public class RecordDataComparerTests
    {
        /// <summary>
        /// Fields are indexed 0 to 3 in this order, and Rec sets them by these indexes.
        /// </summary>
        static readonly RecordInvariantMetadata Meta = new RecordInvariantMetadata("T", new[] {
            new FieldInvariantMetadata("Id", 0), new FieldInvariantMetadata("Team", "", 20),
            new FieldInvariantMetadata("Score", 0.0), new FieldInvariantMetadata("Tag", new byte[0], 0),
        }, new RecordPrimaryKey(1));

        /// <summary>
        /// The tag is a params array, so Rec(1, "a", 1) gets an empty tag.
        /// </summary>
        static RecordData Rec(int id, string team, double score, params byte[] tag)
        {
            var r = new RecordData(Meta);
            r.SetInt32(0, id); r.SetString(1, team); r.SetDouble(2, score); r.SetBinary(3, tag);
            return r;
        }

        [Fact]
        public void SortsByTheChosenFieldsInTheirOrder()
        {
            // Sorted by Team and then by Score: the "a" rows (ids 2 and 4, both with score 7) come
            // first, then "b" with score 2 (id 3) before score 5 (id 1).
            var rows = new[] { Rec(1, "b", 5), Rec(2, "a", 7), Rec(3, "b", 2), Rec(4, "a", 7) };
            Array.Sort(rows, new RecordDataComparer(Meta, new[] { 1, 2 }));
            Assert.Equal(new[] { 2, 4, 3, 1 }, rows.Select(r => r.GetInt32(0)));
        }

        [Fact]
        public void NullSortsFirstAndEqualRecordsCompareZero()
        {
            var c = new RecordDataComparer();
            Assert.Equal(0, c.Compare(null, null));
            Assert.True(c.Compare(null, Rec(1, "a", 1)) < 0);
            Assert.True(c.Compare(Rec(1, "a", 1), null) > 0);
            Assert.Equal(0, c.Compare(Rec(1, "a", 1, 9), Rec(1, "a", 1, 9)));
            // With no field indexes chosen, any two records compare as equal.
            Assert.Equal(0, new RecordDataComparer(Meta, new int[0]).Compare(Rec(1, "a", 1), Rec(2, "b", 3)));
        }

        [Fact]
        public void BinaryComparesLengthBeforeContent()
        {
            var c = new RecordDataComparer(Meta, new[] { 3 });
            // A one-byte tag {9} sorts before the two-byte tag {0, 0}, because length is compared
            // first.
            Assert.True(c.Compare(Rec(1, "", 0, 9), Rec(1, "", 0, 0, 0)) < 0);
            // Equal lengths fall back to byte order: 2 is greater than 1 in the second byte.
            Assert.True(c.Compare(Rec(1, "", 0, 1, 2), Rec(1, "", 0, 1, 1)) > 0);
        }

        [Fact]
        public void RejectsBadIndexesAndForeignRecords()
        {
            // Index 4 is out of range for four fields.
            Assert.Throws<ArgumentException>(() => new RecordDataComparer(Meta, new[] { 4 }));
            Assert.Throws<ArgumentException>(() => new RecordDataComparer(null, new[] { 0 }));
            var other = new RecordInvariantMetadata("U", new[] { new FieldInvariantMetadata("Id", 0) }, new RecordPrimaryKey(1));
            // Records built on different metadata are rejected by both comparer forms.
            Assert.Throws<ArgumentException>(() => new RecordDataComparer().Compare(Rec(1, "a", 1), new RecordData(other)));
            Assert.Throws<ArgumentException>(() => new RecordDataComparer(Meta).Compare(Rec(1, "a", 1), new RecordData(other)));
        }
    }
}
