/*
 * Describes a callable function: the range of argument counts it accepts and its evaluator.
 */
namespace FenlaNor.AMS.Expressions
{
    public interface IExpressionFunction
    {
        int MinimumParameterCount { get; }
        int MaximumParameterCount { get; }
        ExpressionFunctionEvaluator GetEvaluator();
    }
}
