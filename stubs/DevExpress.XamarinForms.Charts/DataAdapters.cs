// Stand-in for DevExpress.XamarinForms.Charts' series data: IXYSeriesData/IPieSeriesData, the
// SeriesDataAdapter and PieSeriesDataAdapter that read a data source's items by member name, and the
// DataSourceKey that names one item. The adapters read the source live, so items added to the list
// after it was assigned are points of the series too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace DevExpress.XamarinForms.Charts
{
    /// <summary>
    /// This stub has only Value, unlike DevExpress, whose ValueType also names the High, Low, Open,
    /// Close and Weight values that stock, candle-stick and bubble series read.
    /// </summary>
    public enum ValueType
    {
        Value,
    }

    /// <summary>One item of a series' data source and its index there.</summary>
    public class DataSourceKey
    {
        public DataSourceKey(object dataObject, int index)
        {
            DataObject = dataObject;
            Index = index;
        }

        public object DataObject { get; }

        public int Index { get; }

        public override bool Equals(object obj)
        {
            return obj is DataSourceKey other && Index == other.Index && Equals(DataObject, other.DataObject);
        }

        public override int GetHashCode()
        {
            return (DataObject?.GetHashCode() ?? 0) ^ Index;
        }
    }

    public interface IXYSeriesData
    {
        int GetDataCount();

        object GetArgument(int index);

        double GetValue(ValueType valueType, int index);

        object GetKey(int index);
    }

    public interface IPieSeriesData
    {
        int GetDataCount();

        object GetLabel(int index);

        double GetValue(int index);

        object GetKey(int index);
    }

    public class ValueDataMember
    {
        public ValueType Type { get; set; }

        public string Member { get; set; }
    }

    public class ValueDataMemberCollection : Collection<ValueDataMember>
    {
    }

    /// <summary>Reads the items of a data source and their members by name.</summary>
    internal static class DataSourceReader
    {
        public static IList Items(object dataSource)
        {
            if (dataSource == null)
                return new object[0];
            if (dataSource is IList list)
                return list;
            if (dataSource is IEnumerable enumerable)
            {
                var result = new List<object>();
                foreach (var item in enumerable)
                    result.Add(item);
                return result;
            }
            return new[] { dataSource };
        }

        /// <summary>The member <paramref name="member"/> of <paramref name="item"/>; a dotted name walks nested members.</summary>
        public static object Read(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
                return null;

            object current = item;
            foreach (var part in member.Split('.'))
            {
                if (current == null)
                    return null;
                if (current is IDictionary dictionary)
                {
                    current = dictionary.Contains(part) ? dictionary[part] : null;
                    continue;
                }
                var property = current.GetType().GetProperty(part);
                if (property != null)
                {
                    current = property.GetValue(current);
                    continue;
                }
                var field = current.GetType().GetField(part);
                if (field == null)
                    return null;
                current = field.GetValue(current);
            }
            return current;
        }

        public static double ToDouble(object value)
        {
            if (value == null)
                return double.NaN;
            if (value is DateTime date)
                return date.ToOADate();
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return double.NaN;
            }
            catch (InvalidCastException)
            {
                return double.NaN;
            }
        }
    }

    public class SeriesDataAdapter : IXYSeriesData
    {
        public object DataSource { get; set; }

        public string ArgumentDataMember { get; set; }

        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();

        public int GetDataCount() => DataSourceReader.Items(DataSource).Count;

        public object GetArgument(int index)
        {
            return DataSourceReader.Read(DataSourceReader.Items(DataSource)[index], ArgumentDataMember);
        }

        public double GetValue(ValueType valueType, int index)
        {
            foreach (var member in ValueDataMembers)
            {
                if (member.Type == valueType)
                    return DataSourceReader.ToDouble(DataSourceReader.Read(DataSourceReader.Items(DataSource)[index], member.Member));
            }
            return double.NaN;
        }

        public object GetKey(int index)
        {
            return new DataSourceKey(DataSourceReader.Items(DataSource)[index], index);
        }
    }

    public class PieSeriesDataAdapter : IPieSeriesData
    {
        public object DataSource { get; set; }

        public string LabelDataMember { get; set; }

        public string ValueDataMember { get; set; }

        public int GetDataCount() => DataSourceReader.Items(DataSource).Count;

        public object GetLabel(int index)
        {
            return DataSourceReader.Read(DataSourceReader.Items(DataSource)[index], LabelDataMember);
        }

        public double GetValue(int index)
        {
            return DataSourceReader.ToDouble(DataSourceReader.Read(DataSourceReader.Items(DataSource)[index], ValueDataMember));
        }

        public object GetKey(int index)
        {
            return new DataSourceKey(DataSourceReader.Items(DataSource)[index], index);
        }
    }
}
