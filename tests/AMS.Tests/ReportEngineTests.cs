/*
 * Drives the report engine against a fake data source and checks what it resolves: field values,
 * breakdown filters and conditions, child lists, chart series and strips, grids, filters restored
 * from a saved selection, links and referenced columns. Source is a DispatchProxy that stands in
 * for IReportResolverDataSource, IUrlResolver and IDataAccess. It answers the load methods it
 * recognises with fixed persons, programs, weeks, sessions, a consultation and Gender codes, and
 * returns empty or default values for everything else. The helpers build a Person breakdown, wrap
 * it in a ReportDataSource, create a ReportResolver over Source with a plain ReportEnvironment,
 * and read one field for each item by moving ItemIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;
using Xunit;

namespace AMS.Tests
{
    public class ReportEngineTests
    {
        // One data source for both the report engine and AMSData: the test's persons and the
        // Gender codes (type 15: 1 Male, 2 Female); every other load is empty.
        public class Source : DispatchProxy
        {
            /// <summary>
            /// Genders: Ash 1, Bell 2, Cole 1. Several tests depend on this order and these ids.
            /// </summary>
            public static Person[] Persons = { P(1, "Ash", 1), P(2, "Bell", 2), P(3, "Cole", 1) };
            static readonly CodeType Gender = new CodeType { CodeTypeId = 15, ValueType = FPValueType.String };
            static readonly Code[] Genders = { new Code { CodeTypeId = 15, CodeId = 1, Text = "Male" }, new Code { CodeTypeId = 15, CodeId = 2, Text = "Female" } };
            /// <summary>
            /// Every out parameter is first set to an empty value of its underlying type
            /// (GetElementType strips the by-ref). The cases below then overwrite only the outs
            /// they need, so callers never receive null arrays from unhandled loads.
            /// </summary>
            protected override object Invoke(MethodInfo m, object[] args)
            {
                var ps = m.GetParameters();
                for (int i = 0; i < ps.Length; i++)
                    if (ps[i].IsOut) args[i] = Empty(ps[i].ParameterType.GetElementType());
                switch (m.Name)
                {
                    case "LoadPersons": return Persons;
                    case "LoadSCPersonPrograms": return new[] { new SCPersonProgram { PersonProgramId = 11, ProgramId = 4, PersonId = 1 }, new SCPersonProgram { PersonProgramId = 12, ProgramId = 4, PersonId = 2 } };
                    case "LoadSCPersonWeeks": return new[] { new SCPersonWeek { PersonWeekId = 21, PersonProgramId = 12, ProgramId = 4, PersonId = 2 } };
                    case "LoadSCPersonSessions": return new[] { new SCPersonSession { PersonSessionId = 31, PersonWeekId = 21, PersonId = 2 } };
                    // Returns its data only through out arguments 11 and 12: one consultation for
                    // person 1 using layout 5, and one empty field array to go with it.
                    case "LoadConsultations": args[11] = new[] { new Consultation { ConsultationId = 1, PersonId = 1, LayoutId = 5 } }; args[12] = new[] { new ConsultationField[0] }; return null;
                    case "GetCodeTypesByCodeTypeIds": return new[] { Gender };
                    case "FindCodesByCodeTypeIds": return Genders;
                    // Only the three-parameter overload is answered here. Other LoadCodeTypes
                    // overloads fall through to empty results.
                    case "LoadCodeTypes" when ps.Length == 3: args[1] = new[] { Gender }; args[2] = new[] { Genders }; return null;
                }
                return Empty(m.ReturnType);
            }
            /// <summary>
            /// Arrays become zero-length arrays and value types become their default instance.
            /// Reference types and void become null.
            /// </summary>
            static object Empty(Type t) => t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null;
        }

        /// <summary>
        /// First names follow the id, e.g. P(2, ...) gets "F2".
        /// </summary>
        static Person P(int id, string last, int gender) => new Person { PersonId = id, LastName = last, FirstName = "F" + id, GenderId = gender };

        static readonly SiteParametersContext Site = new SiteParamManager().GetStoreNoRegion();

        static ReportBreakdown PersonBreakdown(params ReportBreakdownSelection[] selections)
        {
            var breakdown = ReportBreakdown.CreateDefault();
            breakdown.Type = ReportBreakdownType.Person;
            breakdown.Selections = selections;
            return breakdown;
        }

        // Merges the filter selection into a Person report and resolves field on each row.
        static List<string> Run(string[] keys, int[][] ids, string field)
        {
            var breakdowns = new[] { PersonBreakdown() };
            // The two int[48][] arguments are passed empty. The dates span the whole DateTime
            // range, so no person is dropped by date.
            ReportLoader.MergeSelectionIntoBreakdowns(ref breakdowns, new int[48][], new int[48][], ReportLoader.LoadFilterConditionsByBreakdownType(keys, ids),
                new Dictionary<ReportBreakdownType, BreakdownParameters>(), DateTime.MinValue, DateTime.MaxValue, null, null);
            var dataSource = ReportDataSource.CreateDefault();
            dataSource.Breakdowns = breakdowns;
            return Values(Resolve(dataSource), field);
        }

        static ReportResolver Resolve(ReportDataSource dataSource)
        {
            // Today's dates, an empty person, role and region, and empty lists and dictionaries
            // keep the environment from narrowing any result.
            var env = new ReportEnvironment(DateTime.Today, DateTime.Today, DateTime.Now, new Person(), new Role(), new Region(), new int[0], Site, null,
                new int[0], new int[0], new ReportCustomFilter[0], false, false, false, false, "", null, null, default, default, new Dictionary<int, bool>(), new Dictionary<string, ReportExpression>());
            return ReportResolver.CreateForDataSource(DispatchProxy.Create<IReportResolverDataSource, Source>(), ReportDefinition.CreateDefault(), dataSource, env, ReportLayoutLoadFlags.None);
        }

        /// <summary>
        /// Reads field once for each item by setting ItemIndex and resolving. Convert.ToString
        /// turns a null value into an empty string.
        /// </summary>
        static List<string> Values(ReportResolver resolver, string field)
        {
            var values = new List<string>();
            for (int i = 0; i < resolver.ItemCount; i++)
            {
                resolver.ItemIndex = i;
                resolver.ResolveValue(field, null, out object value, -1, out _);
                values.Add(Convert.ToString(value));
            }
            return values;
        }

        /// <summary>
        /// Same as the other Resolve, but starts from bare breakdowns of any type rather than from
        /// a prepared data source.
        /// </summary>
        static ReportResolver Resolve(ReportBreakdown[] breakdowns)
        {
            var dataSource = ReportDataSource.CreateDefault();
            dataSource.Breakdowns = breakdowns;
            var env = new ReportEnvironment(DateTime.Today, DateTime.Today, DateTime.Now, new Person(), new Role(), new Region(), new int[0], Site, null,
                new int[0], new int[0], new ReportCustomFilter[0], false, false, false, false, "", null, null, default, default, new Dictionary<int, bool>(), new Dictionary<string, ReportExpression>());
            return ReportResolver.CreateForDataSource(DispatchProxy.Create<IReportResolverDataSource, Source>(), ReportDefinition.CreateDefault(), dataSource, env, ReportLayoutLoadFlags.None);
        }

        [Fact]
        public void ACodeFieldResolvesThroughItsCodeType()
        {
            // Gender ids 1, 2, 1 resolve through the proxy's type-15 codes to Male, Female, Male.
            Assert.Equal(new[] { "Male", "Female", "Male" }, Run(new string[0], new int[0][], "Person.Gender.Text"));
        }

        [Fact]
        public void AFilterSelectionKeepsOnlyMatchingRows()
        {
            // Only gender code 1 is selected, so Ash and Cole remain.
            Assert.Equal(new[] { "Ash", "Cole" }, Run(new[] { "Person.Gender.Code" }, new[] { new[] { 1 } }, "Person.LastName"));
        }

        [Fact]
        public void IdsOfOneSelectionAreAlternativesAndSelectionsAllHold()
        {
            // Codes 1 or 2 admit everyone, and persons 2, 3 or 4 admit Bell and Cole. Id 4 matches
            // no one, so both lists together give Bell, Cole.
            Assert.Equal(new[] { "Bell", "Cole" }, Run(new[] { "Person.Gender.Code", "Person.Person" }, new[] { new[] { 1, 2 }, new[] { 2, 3, 4 } }, "Person.LastName"));
        }

        static ReportDataSource PersonsWhere(ReportBreakdownCondition condition)
        {
            var breakdown = PersonBreakdown();
            breakdown.Condition = condition;
            var dataSource = ReportDataSource.CreateDefault();
            dataSource.Breakdowns = new[] { breakdown };
            return dataSource;
        }

        static ReportDataSource WithChild(ReportDataSource child)
        {
            // The parent lists every person unfiltered. IndexInParent 0 places the child at
            // position 0 in the parent's Children.
            var parent = PersonsWhere(null);
            child.IndexInParent = 0;
            parent.Children = new[] { child };
            return parent;
        }

        static ReportBreakdownCondition PersonIs(params string[] ids) => ReportBreakdownCondition.CreateFromValues(ReportBreakdownConditionType.Equals, "Person.Person", ids);

        [Fact]
        public void AnAndOfPersonIdListsKeepsOnlyPersonsInBoth()
        {
            // {1,2} and {2,3} share only 2, so the result is Bell.
            var condition = ReportBreakdownCondition.CreateFromChildConditions(ReportBreakdownConditionType.And, new[] { PersonIs("1", "2"), PersonIs("2", "3") });
            Assert.Equal(new[] { "Bell" }, Values(Resolve(PersonsWhere(condition)), "Person.LastName"));
        }

        [Fact]
        public void AChildListWithARowPlaceholderKeepsItsOtherValues()
        {
            // "{Person.Gender.Code}" takes the parent row's gender. For Ash and Cole (gender 1)
            // the child allows 2 or 1, so all three appear. For Bell, 2 is listed twice, leaving
            // only Bell.
            var resolver = Resolve(WithChild(PersonsWhere(ReportBreakdownCondition.CreateFromValues(ReportBreakdownConditionType.Equals, "Person.Gender.Code", new[] { "2", "{Person.Gender.Code}" }))));
            var rows = new List<string>();
            for (int i = 0; i < resolver.ItemCount; i++)
            {
                resolver.ItemIndex = i;
                rows.Add(string.Join(",", Values((ReportResolver)resolver.GetChildResolver(0), "Person.LastName")));
            }
            Assert.Equal(new[] { "Ash,Bell,Cole", "Bell", "Ash,Bell,Cole" }, rows);
        }

        [Fact]
        public void ARangeSeriesBoundToChildRowsGetsAPointPerRow()
        {
            var child = PersonsWhere(null);
            var parent = WithChild(child);
            var series = ReportChartSeries.CreateDefault();
            series.Type = ReportChartType.RangeBar2D;
            series.Argument = ReportExpression.CreateBinding("Person.LastName", "", child);
            series.Value = ReportExpression.CreateBinding("Person.Person", "", child);
            // Argument and value are both bound to the child source, so the points come from the
            // child's rows: one each for Ash, Bell and Cole.
            var data = ReportChartHelper.GetSeriesPoints(ReportChart.CreateDefault(), Resolve(parent), new ReportExpressionNameTable(), null, series, null,
                new Dictionary<ReportChartSeries, Dictionary<ReportChartPoint, ReportLinkParams>>());
            Assert.Equal(new[] { "Ash", "Bell", "Cole" }, data.Points.Select(x => x.Argument.LiteralStringValue));
        }

        [Fact]
        public void ATrendSeriesAveragesThePointsOfTheSeriesItFollows()
        {
            var values = ReportChartSeries.CreateDefault();
            values.Value = null;
            // The values series has no Value expression, only three literal points: 2, 4 and 9.
            values.Points = new[] { 2.0, 4.0, 9.0 }.Select(v => { var point = ReportChartPoint.CreateDefault(); point.Values[0] = ReportExpression.CreateLiteral(v); return point; }).ToArray();
            var trend = ReportChartSeries.CreateDefault();
            trend.Value = null;
            trend.Title = ReportChartTitle.CreateDefault("Trend");
            trend.TrendForSeries = "Date";
            // Averages over up to two points: 2 alone gives 2, (2+4)/2 gives 3, (4+9)/2 gives 6.5.
            trend.TrendNumberOfPoints = 2;
            var chart = ReportChart.CreateDefault();
            chart.Series = new[] { values, trend };
            var data = ReportControl_SharedHelper.GetSeriesData(chart, Resolve(PersonsWhere(null)), new ReportExpressionNameTable(), null,
                new Dictionary<ReportChartSeries, Dictionary<ReportChartPoint, ReportLinkParams>>(), null);
            // data[1] is the trend series, following the order in chart.Series.
            Assert.Equal(new[] { 2.0, 3.0, 6.5 }, data[1].Points.Select(x => x.Values[0].LiteralDoubleValue));
        }

        [Fact]
        public void AStripAlongTheArgumentAxisOfAChartWithNoSeriesIsReadAsDates()
        {
            var strip = ReportChartOverlayStrip.CreateDefault(0, ReportChartAxisTarget.X);
            // The later date is given as the minimum and the earlier as the maximum. After
            // resolving they come back in order, read as DateTime literals.
            strip.ValueMin = ReportExpression.CreateLiteral(new DateTime(2025, 3, 9));
            strip.ValueMax = ReportExpression.CreateLiteral(new DateTime(2025, 3, 2));
            var chart = ReportChart.CreateDefault();
            chart.Series = new ReportChartSeries[0];
            chart.OverlayStrips = new[] { strip };
            ReportControl_SharedHelper.ResolveLinesAndStrips(chart, Resolve(PersonsWhere(null)), new ReportExpressionNameTable(), false, null, ReportDefinition.CreateDefault(), null);
            Assert.Equal((new DateTime(2025, 3, 2), new DateTime(2025, 3, 9)), (chart.OverlayStrips[0].ValueMin.LiteralDateTimeValue, chart.OverlayStrips[0].ValueMax.LiteralDateTimeValue));
        }

        // A grid on a detail canvas (no child canvas data): columns named by formulas all stay, and the image column finds its record's value past a property with no name.
        [Fact]
        public void AGridOnADetailCanvasKeepsFormulaNamedColumnsAndFindsItsImages()
        {
            // Its header link is a literal "ctl"; the test expects that link's resolved value to
            // be null.
            var photo = new ReportGridColumn { Name = ReportExpression.CreateLiteral("Photo"), Type = ReportExpression.CreateLiteral(6.0), HeaderCell = new ReportGridCell { Link = ReportExpression.CreateLiteral("ctl") } };
            var record = new ReportGridDataSourceRecord();
            // The first property has no Name, so the Photo lookup must pass over it to reach the
            // named property holding 7.
            record.Data.Add(new ReportGridDataSourceRecordProperty { Value = ReportExpression.CreateLiteral("x") });
            record.Data.Add(new ReportGridDataSourceRecordProperty { Name = ReportExpression.CreateLiteral("Photo"), Value = ReportExpression.CreateLiteral(7.0) });
            var grid = new ReportGrid { Columns = { new ReportGridColumn { Name = ReportExpression.CreateFormula("1") }, new ReportGridColumn { Name = ReportExpression.CreateFormula("2") }, photo }, DataSource = { record } };
            var result = ReportControl_SharedHelper.EvaluateGrid(Resolve(PersonsWhere(null)), new ReportExpressionNameTable(), grid, ReportDefinition.CreateDefault(), null,
                DispatchProxy.Create<IUrlResolver, Source>(), null, ReportCanvas.CreateDefault(ReportCanvasType.Detail));
            // Columns named by the formulas "1" and "2" are not removed from the grid.
            Assert.Equal(3, grid.Columns.Count);
            Assert.Null(result.HeaderLinks[2].Value);
            Assert.Equal(new[] { 7 }, result.Images.Select(x => x.StoredFileId));
        }

        [Fact]
        public void AConsultationWhoseLayoutIsNotLoadedStillLoads()
        {
            var consultations = ReportBreakdown.CreateDefault();
            consultations.Type = ReportBreakdownType.Consultation;
            var dataSource = ReportDataSource.CreateDefault();
            dataSource.Breakdowns = new[] { consultations };
            // The proxy returns one consultation using layout 5, and no layout is loaded for it;
            // the row is still counted.
            Assert.Equal(1, Resolve(dataSource).ItemCount);
        }

        [Fact]
        public void ALayoutFieldSelectionOnlyConstrainsRowsOfItsLayout()
        {
            // The result is indexed by the Assessment breakdown type, and a single condition is
            // expected there.
            var condition = ReportLoader.LoadFilterConditionsByBreakdownType(new[] { "Assessment.12~5.Code" }, new[] { new[] { 7 } })[(int)ReportBreakdownType.Assessment].Single();
            Assert.Equal(ReportBreakdownConditionType.Or, condition.Type);
            // The Or puts a NotEquals test on the layout field first, so rows of any other layout
            // pass. Only rows of this layout must then meet the selection on the key.
            Assert.Equal(ReportBreakdownConditionType.NotEquals, condition.ChildConditions[0].Type);
            Assert.Equal("Assessment.Layout.AssessmentLayout", condition.ChildConditions[0].Field);
            Assert.Equal("Assessment.12~5.Code", condition.ChildConditions[1].Field);
        }

        [Fact]
        public void ASavedSelectionRestoresItsFilterAndItsRows()
        {
            // The trailing "broken=" entry does not stop the gender selection of 2 from being
            // restored.
            ReportFilters.DeserializeCustomSelection("Person.Gender.Code=2|broken=", out var keys, out var ids);
            var definition = ReportDefinition.CreateDefault();
            definition.DataSource = ReportDataSource.CreateDefault();
            definition.DataSource.Breakdowns = new[] { PersonBreakdown(ReportBreakdownSelection.CreateFromValues("Gender", "Person.Gender.Code", new int[0], new int[0])) };
            var filter = ReportFilters.GetFilters(DispatchProxy.Create<IDataAccess, Source>(), null, 1, definition, new UserContextRoleMember(1, 1, 1, 1, DateTime.MinValue, DateTime.MaxValue),
                keys, ids, ProductNumber.Cricket, Site, new Sport(), Site).Single();
            // The filter's items come from the proxy's Gender codes in their stored order.
            Assert.Equal(new[] { "Male", "Female" }, filter.Items.Select(x => x.Text));
            Assert.Equal(new[] { 2 }, filter.SelectedValues);
            Assert.Equal(new[] { "Bell" }, Run(keys, ids, "Person.LastName"));
        }

        // The store's range lookup over a three-item column whose item 1 holds no value.
        static int[] RangeLookup<T>(ExpressionValue min, List<Tuple<T, int>> sorted, Delegate get, params object[] comparer)
        {
            // Finds the private static lookup in the resolver's nested Store class, choosing the
            // value-type or reference-type version. Of those, it takes the overload whose first
            // parameter is ExpressionValueRange[].
            var method = typeof(ReportResolver).GetNestedType("Store", BindingFlags.NonPublic).GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
                .Single(m => m.Name == (typeof(T).IsValueType ? "LookUpMatchingIndexesForValueType" : "LookUpMatchingIndexesForReferenceType") && m.GetParameters()[0].ParameterType == typeof(ExpressionValueRange[]));
            // Both ends are inclusive, and the top is ExpressionValue.Null, so the range has no
            // upper limit.
            var ranges = new[] { new ExpressionValueRange(min, true, ExpressionValue.Null, true) };
            // Passes the ranges, an item count of 3, the sorted (value, item) pairs with item 1
            // marked as having no value, the getter, and an optional comparer.
            return (int[])method.MakeGenericMethod(typeof(T)).Invoke(null, new object[] { ranges, 3, Tuple.Create(sorted, new HashSet<int> { 1 }), get }.Concat(comparer).ToArray());
        }

        [Fact]
        public void ARangeWithAnOpenTopSkipsItemsWithoutAValue()
        {
            var numbers = new List<Tuple<double, int>> { Tuple.Create(5.0, 0), Tuple.Create(7.0, 2) };
            Func<ExpressionValue, double?> number = v => v.AsNullableDouble();
            // Item 0 holds 5 and item 2 holds 7, so a minimum of 6 finds only item 2. A minimum of
            // 5 also takes item 0, and item 1 is never returned.
            Assert.Equal(new[] { 2 }, RangeLookup(ExpressionValue.Create(6), numbers, number));
            Assert.Equal(new[] { 0, 2 }, RangeLookup(ExpressionValue.Create(5), numbers, number));
            var texts = new List<Tuple<string, int>> { Tuple.Create("a", 0), Tuple.Create("c", 2) };
            // With the comparer, "b" finds only item 2, whose text is "c".
            Assert.Equal(new[] { 2 }, RangeLookup(ExpressionValue.Create("b"), texts, (Func<ExpressionValue, string>)(v => v.AsString()), Comparer<Tuple<string, int>>.Default));
        }

        [Fact]
        public void ProgramCreatorAndWeekPersonFieldsReferTheirOwnColumns()
        {
            // Each field path should name the one database column behind it, e.g. the creator of a
            // program reads fldCreatedById.
            Assert.Equal(new[] { "fldCreatedById" }, ReportResolver.GetReferencedFieldNames(Site, new Sport(), "SCProgram.Creator", ReportBreakdownType.SCProgram, ReportDefinition.CreateDefault()));
            Assert.Equal(new[] { "fldPersonId" }, ReportResolver.GetReferencedFieldNames(Site, new Sport(), "SCPersonWeek.Person.LastName", ReportBreakdownType.SCPersonWeek, ReportDefinition.CreateDefault()));
            Assert.Equal(new[] { "fldPersonWeekId" }, ReportResolver.GetReferencedFieldNames(Site, new Sport(), "SCPersonSession.PersonWeekId", ReportBreakdownType.SCPersonSession, ReportDefinition.CreateDefault()));
        }

        [Fact]
        public void APersonProgramIdIsTheRowsOwnIdNotItsProgramsId()
        {
            ReportBreakdown Of(ReportBreakdownType type) { var breakdown = ReportBreakdown.CreateDefault(); breakdown.Type = type; return breakdown; }
            // Person programs 11 and 12 give their own ids, not the program id 4 they share.
            Assert.Equal(new[] { "11", "12" }, Values(Resolve(new[] { Of(ReportBreakdownType.SCPersonProgram) }), "SCPersonProgram.SCPersonProgramId"));
            // Week 21 belongs to person program 12, and session 31 belongs to week 21.
            Assert.Equal(new[] { "12" }, Values(Resolve(new[] { Of(ReportBreakdownType.SCPersonWeek) }), "SCPersonWeek.SCPersonProgramId"));
            Assert.Equal(new[] { "21" }, Values(Resolve(new[] { Of(ReportBreakdownType.SCPersonSession) }), "SCPersonSession.PersonWeekId"));
        }

        [Fact]
        public void ANewAssessmentLinkIsBuiltForAControlWithoutAnExpression()
        {
            var resolver = Resolve(PersonsWhere(null));
            // Item 1 is Bell, so the built link should carry person id 2.
            resolver.ItemIndex = 1;
            var properties = new ReportLinkProperties { LinkMode = ReportItemLinkMode.NewAssessment, AssessmentLayoutLinkId = 5 };
            // The properties hold no expression. Layout 5 comes from AssessmentLayoutLinkId and
            // the person from the current row.
            var link = ReportControl_Shared.GetResolvedItemLinkParams(properties, resolver, DateTime.Today, null, ReportDefinition.CreateDefault());
            Assert.Equal(5, link.LayoutId);
            Assert.Equal(2, link.PersonId);
        }
    }
}
