// Stand-in for DevExpress.Data.UnboundColumnType (DevExpress.Data is not served).
namespace DevExpress.Data {
    /// <summary>The value type of a column whose values are computed rather than read from the data.</summary>
    public enum UnboundColumnType {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }
}
