/*
 * Supplies indexed argument values and the name table for them.
 */
namespace FenlaNor.AMS.Expressions
{
    public interface IExpressionValueSource
    {
        int Count { get; }
        ExpressionValue GetValue( int index );
        IExpressionNameTable NameTable { get; }
    }
}
