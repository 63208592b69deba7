/*
 * Defines the signature of a function body that computes its result from a source of argument
 * values.
 */
namespace FenlaNor.AMS.Expressions
{
    public delegate ExpressionValue ExpressionFunctionEvaluator( IExpressionValueSource values );
}
