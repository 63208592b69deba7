/*
 * Reads report objects from XML strings and writes them back, checking both the parsed values and
 * the text produced. Read puts an XmlReader on the root element and hands it to a factory such as
 * CreateFromXml. Write captures a WriteXml call as a string with no XML declaration, so the output
 * can be compared with the literal input character for character. Those comparisons only pass if
 * the writers emit attributes in the same order and quoting as the inputs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;
using Xunit;

namespace AMS.Tests
{
    public class ReportingTests
    {
        static T Read<T>(string xml, Func<XmlReader, T> create)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                // MoveToContent skips anything before the root element, so each factory starts on
                // it.
                reader.MoveToContent();
                return create(reader);
            }
        }

        static string Write(Action<XmlWriter> write)
        {
            var sb = new StringBuilder();
            // The writer must be disposed, ending the using, before sb is read, so that buffered
            // output has been flushed into it.
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                write(writer);
            return sb.ToString();
        }

        [Fact]
        public void BreakdownXmlRoundTrips()
        {
            // Covers a sort expression, a join with a nested and-condition, escaped '>' and a
            // "~"-separated key list, all on one breakdown.
            const string xml = "<breakdown type=\"person\" groupBy=\"0\" mustExistForParent=\"1\" aggregateFunction=\"last2NonNull\" condition=\"Age &gt; 18\" eventRefLevel=\"3\" eventRefItemKeys=\"a~b\" limitMaxCount=\"5\">"
                + "<sortExpression expression=\"Name\" ascending=\"0\" />"
                + "<join targetType=\"assessment\" dateFrom=\"Date\" condition=\"x = 1\"><condition type=\"and\">"
                + "<condition type=\"=\" localField=\"Id\" targetField=\"PersonId\" /><condition type=\"=\" localField=\"Team\" targetField=\"TeamId\" />"
                + "</condition></join></breakdown>";
            var b = Read(xml, ReportBreakdown.CreateFromXml);
            // "last2NonNull" parses to NthFromEndNonNull with offset 1, so the digit counts from
            // one while the offset counts from zero.
            Assert.Equal(ReportAggregateFunction.NthFromEndNonNull, b.AggregateFunction);
            Assert.Equal(1, b.AggregateOffset);
            Assert.Equal(new[] { "a", "b" }, b.EventRefItemKeys);
            Assert.Equal("TeamId", b.Joins[0].Condition.ChildConditions[1].TargetField);
            Assert.Equal(xml, Write(b.WriteXml));
            // A clone must write the same text as the original.
            Assert.Equal(xml, Write(b.Clone().WriteXml));
        }

        [Fact]
        public void DeprecatedJoinFieldsBecomeAnEqualsCondition()
        {
            var j = Read("<join targetType=\"person\" localField=\"PersonId\" targetField=\"Id\" />", ReportBreakdownJoin.CreateFromXml);
            Assert.Equal(ReportBreakdownConditionType.Equals, j.Condition.Type);
            // The old localField/targetField attributes on the join are read as one Equals
            // condition and written back in the nested condition form.
            Assert.Equal("<join targetType=\"person\"><condition type=\"=\" localField=\"PersonId\" targetField=\"Id\" /></join>", Write(j.WriteXml));
            // An Equals condition carrying only dateFrom is dropped, leaving Condition null.
            Assert.Null(Read("<join targetType=\"person\"><condition type=\"=\" dateFrom=\"D\" /></join>", ReportBreakdownJoin.CreateFromXml).Condition);
        }

        [Theory]
        [InlineData("<join />")]
        [InlineData("<join targetType=\"person\"><condition type=\"=\" /></join>")]
        [InlineData("<join targetType=\"person\"><condition type=\"and\" localField=\"A\"><condition type=\"=\" localField=\"B\" /></condition></join>")]
        [InlineData("<join targetType=\"person\"><condition type=\"or\" /></join>")]
        [InlineData("<join targetType=\"person\"><condition type=\"=\" localField=\"A\" /><condition type=\"=\" localField=\"B\" /></join>")]
        public void MalformedJoinsAreRejected(string xml)
        {
            Assert.Throws<InvalidOperationException>(() => Read(xml, ReportBreakdownJoin.CreateFromXml));
        }

        [Theory]
        [InlineData("first", ReportAggregateFunction.NthFromStart, 0)]
        [InlineData("percentile90", ReportAggregateFunction.Percentile, 90)]
        public void AggregateFunctionsParseTheirOffsets(string text, ReportAggregateFunction fn, int offset)
        {
            Assert.Equal(fn, ReportBreakdown.AggregateFunction_Parse(text, out int parsed));
            Assert.Equal(offset, parsed);
            // Appending "NonNull0" (e.g. "firstNonNull0") must throw ArgumentOutOfRangeException
            // rather than parse.
            Assert.Throws<ArgumentOutOfRangeException>(() => ReportBreakdown.AggregateFunction_Parse(text + "NonNull0", out _));
        }

        [Fact]
        public void LinkFiltersReadTheStaticAndFormulaModesByTheirNames()
        {
            var control = Read("<control name=\"lblLink\" type=\"label\" locationX=\"0\" locationY=\"0\" sizeX=\"100\" sizeY=\"24\">"
                + "<expression type=\"string\" value=\"Go\" /><linkFilter filterKey=\"Person.Person\" filterMode=\"static\" filterValues=\"2~3\" /><linkFilter filterKey=\"Group.Group\" filterMode=\"formula\" filterValues=\"1+1\" /></control>", ReportControl.CreateFromXml);
            // Modes are read from the names "static" and "formula", in document order.
            Assert.Equal(new[] { LinkFilter.LinkFilterMode.Static, LinkFilter.LinkFilterMode.Formula }, control.Filters.Select(x => x.Mode));
        }

        [Fact]
        public void ACanvasCollectsTheDataSourcesOfControlsThatHaveAnExpression()
        {
            var bound = ReportControl.CreateByType(ReportControlType.Label);
            bound.Expression = ReportExpression.CreateBinding("Person.LastName", "", ReportDataSource.CreateDefault());
            var canvas = ReportCanvas.CreateDefault(ReportCanvasType.Detail);
            // The first label has no expression; only the bound one supplies a data source.
            canvas.Controls = new[] { ReportControl.CreateByType(ReportControlType.Label), bound };
            // Assert.Same checks that the very data source object of the expression is returned,
            // not a copy.
            Assert.Same(bound.Expression.DataSource, canvas.ResolveDataSources().Single());
        }

        [Fact]
        public void ACanvasWithItsLinkSettingsIsWrittenAndReadBack()
        {
            const string xml = "<reportDefinition version=\"1\" id=\"1\" displayName=\"Links\"><canvas type=\"detail\" name=\"Detail\" sizeY=\"24\" sizeX=\"600\" backgroundImageId=\"7\" reportLayoutLinkCurrentGroupMembersOnly=\"1\">"
                + "<linkCondition target=\"Person\" conditionFormula=\"1\" /><environmentVariable name=\"ShowMode\" value=\"2\" /><linkedControlExpression type=\"formula\" value=\"&quot;lblName&quot;\" /></canvas></reportDefinition>";
            // Read, write, then read again, so each value below must survive one full round trip.
            var canvas = Read(Write(Read(xml, ReportDefinition.CreateFromXml).WriteXml), ReportDefinition.CreateFromXml).GetCanvasByType(ReportCanvasType.Detail);
            Assert.Equal(7, canvas.BackgroundImageId);
            Assert.Equal(CurrentGroupMembersOnly.True, canvas.ReportLayoutLinkCurrentGroupMembersOnly);
            Assert.Equal("\"lblName\"", canvas.LinkedControlExpression.FormulaString);
            // The linkCondition target "Person" becomes the Person breakdown type.
            Assert.Equal(ReportBreakdownType.Person, canvas.FormulaConditionByBreakdownType.Single().Target);
            Assert.Equal("2", canvas.EnvironmentData.Single(x => x.Name == "ShowMode").Value);
        }
    }
}
