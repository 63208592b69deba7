/*
 * Resolves a name to an ExpressionValue.
 */
namespace FenlaNor.AMS.Expressions
{
    public interface IExpressionNameTable
    {
        ExpressionValue GetValue( string name );
    }
}
