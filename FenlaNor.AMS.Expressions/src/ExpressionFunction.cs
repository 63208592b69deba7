/*
 * Holds a fixed description of an expression function: the allowed range of parameter counts and
 * the evaluator that computes it, all set once at construction and exposed read-only through
 * IExpressionFunction.
 */
namespace FenlaNor.AMS.Expressions
{
    public sealed class ExpressionFunction : IExpressionFunction
    {
        readonly int _minimumParameterCount;
        readonly int _maximumParameterCount;
        readonly ExpressionFunctionEvaluator _evaluator;

        public ExpressionFunction(
            int minimumParameterCount,
            int maximumParameterCount,
            ExpressionFunctionEvaluator evaluator)
        {
            _minimumParameterCount = minimumParameterCount;
            _maximumParameterCount = maximumParameterCount;
            _evaluator = evaluator;
        }

        public int MinimumParameterCount { get { return _minimumParameterCount;  } }
        public int MaximumParameterCount { get { return _maximumParameterCount; } }

        /// <summary>
        /// Returns the same evaluator reference given to the constructor on every call, since the
        /// field is readonly and never reassigned.
        /// </summary>
        public ExpressionFunctionEvaluator GetEvaluator()
        {
            return _evaluator;
        }
    }
}
