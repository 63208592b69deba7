/*
 * Looks up a function definition by its name.
 */
namespace FenlaNor.AMS.Expressions
{
    public interface IExpressionFunctions
    {
        IExpressionFunction GetFunction( string name );
    }
}
