/*
 * Lists the runtime kinds of value; None is the null value.
 */
namespace FenlaNor.AMS.Expressions
{
    public enum ExpressionValueType
    {
        None,
        Double,
        String,
        DateTime,
    }
}
