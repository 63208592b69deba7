using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;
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
            public static Person[] Persons = { P(1, "Ash", 1), P(2, "Bell", 2), P(3, "Cole", 1) };
            static readonly CodeType Gender = new CodeType { CodeTypeId = 15, ValueType = FPValueType.String };
            static readonly Code[] Genders = { new Code { CodeTypeId = 15, CodeId = 1, Text = "Male" }, new Code { CodeTypeId = 15, CodeId = 2, Text = "Female" } };
            protected override object Invoke(MethodInfo m, object[] args)
            {
                var ps = m.GetParameters();
                for (int i = 0; i < ps.Length; i++)
                    if (ps[i].IsOut) args[i] = Empty(ps[i].ParameterType.GetElementType());
                switch (m.Name)
                {
                    case "LoadPersons": return Persons;
                    case "GetCodeTypesByCodeTypeIds": return new[] { Gender };
                    case "FindCodesByCodeTypeIds": return Genders;
                    case "LoadCodeTypes" when ps.Length == 3: args[1] = new[] { Gender }; args[2] = new[] { Genders }; return null;
                }
                return Empty(m.ReturnType);
            }
            static object Empty(Type t) => t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null;
        }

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
            ReportLoader.MergeSelectionIntoBreakdowns(ref breakdowns, new int[48][], new int[48][], ReportLoader.LoadFilterConditionsByBreakdownType(keys, ids),
                new Dictionary<ReportBreakdownType, BreakdownParameters>(), DateTime.MinValue, DateTime.MaxValue, null, null);
            var dataSource = ReportDataSource.CreateDefault();
            dataSource.Breakdowns = breakdowns;
            var env = new ReportEnvironment(DateTime.Today, DateTime.Today, DateTime.Now, new Person(), new Role(), new Region(), new int[0], Site, null,
                new int[0], new int[0], new ReportCustomFilter[0], false, false, false, false, "", null, null, default, default, new Dictionary<int, bool>(), new Dictionary<string, ReportExpression>());
            var resolver = ReportResolver.CreateForDataSource(DispatchProxy.Create<IReportResolverDataSource, Source>(), ReportDefinition.CreateDefault(), dataSource, env, ReportLayoutLoadFlags.None);
            var values = new List<string>();
            for (int i = 0; i < resolver.ItemCount; i++)
            {
                resolver.ItemIndex = i;
                resolver.ResolveValue(field, null, out object value, -1, out _);
                values.Add(Convert.ToString(value));
            }
            return values;
        }

        [Fact]
        public void ACodeFieldResolvesThroughItsCodeType()
        {
            Assert.Equal(new[] { "Male", "Female", "Male" }, Run(new string[0], new int[0][], "Person.Gender.Text"));
        }

        [Fact]
        public void AFilterSelectionKeepsOnlyMatchingRows()
        {
            Assert.Equal(new[] { "Ash", "Cole" }, Run(new[] { "Person.Gender.Code" }, new[] { new[] { 1 } }, "Person.LastName"));
        }

        [Fact]
        public void IdsOfOneSelectionAreAlternativesAndSelectionsAllHold()
        {
            Assert.Equal(new[] { "Bell", "Cole" }, Run(new[] { "Person.Gender.Code", "Person.Person" }, new[] { new[] { 1, 2 }, new[] { 2, 3, 4 } }, "Person.LastName"));
        }

        [Fact]
        public void ALayoutFieldSelectionOnlyConstrainsRowsOfItsLayout()
        {
            var condition = ReportLoader.LoadFilterConditionsByBreakdownType(new[] { "Assessment.12~5.Code" }, new[] { new[] { 7 } })[(int)ReportBreakdownType.Assessment].Single();
            Assert.Equal(ReportBreakdownConditionType.Or, condition.Type);
            Assert.Equal(ReportBreakdownConditionType.NotEquals, condition.ChildConditions[0].Type);
            Assert.Equal("Assessment.Layout.AssessmentLayout", condition.ChildConditions[0].Field);
            Assert.Equal("Assessment.12~5.Code", condition.ChildConditions[1].Field);
        }

        [Fact]
        public void ASavedSelectionRestoresItsFilterAndItsRows()
        {
            ReportFilters.DeserializeCustomSelection("Person.Gender.Code=2|broken=", out var keys, out var ids);
            var definition = ReportDefinition.CreateDefault();
            definition.DataSource = ReportDataSource.CreateDefault();
            definition.DataSource.Breakdowns = new[] { PersonBreakdown(ReportBreakdownSelection.CreateFromValues("Gender", "Person.Gender.Code", new int[0], new int[0])) };
            var filter = ReportFilters.GetFilters(DispatchProxy.Create<IDataAccess, Source>(), null, 1, definition, new UserContextRoleMember(1, 1, 1, 1, DateTime.MinValue, DateTime.MaxValue),
                keys, ids, ProductNumber.Cricket, Site, new Sport(), Site).Single();
            Assert.Equal(new[] { "Male", "Female" }, filter.Items.Select(x => x.Text));
            Assert.Equal(new[] { 2 }, filter.SelectedValues);
            Assert.Equal(new[] { "Bell" }, Run(keys, ids, "Person.LastName"));
        }
    }
}
