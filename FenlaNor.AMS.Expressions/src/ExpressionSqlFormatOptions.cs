/*
 * Holds text settings for rendering an expression as SQL: a prefix for string literals, a
 * delimiter character for dates, and an operator string and a function string for each of modulo,
 * division, power and concatenation. The constructor stores every argument as given, with no
 * checks, so null strings are accepted. All properties are get-only, so an instance cannot change
 * after construction.
 */
namespace FenlaNor.AMS.Expressions
{
    public sealed class ExpressionSqlFormatOptions
    {
        public ExpressionSqlFormatOptions(string stringLiteralPrefix, char dateLiteralDelimiter, string modOperator, string modFunction, string divOperator, string divFunction, string powOperator, string powFunction, string concatOperator, string concatFunction)
        {
            this.StringLiteralPrefix = stringLiteralPrefix;
            this.DateLiteralDelimiter = dateLiteralDelimiter;
            this.ModOperator = modOperator;
            this.ModFunction = modFunction;
            this.DivOperator = divOperator;
            this.DivFunction = divFunction;
            this.PowOperator = powOperator;
            this.PowFunction = powFunction;
            this.ConcatOperator = concatOperator;
            this.ConcatFunction = concatFunction;
        }
        public string StringLiteralPrefix { get; }
        public char DateLiteralDelimiter { get; }
        public string ModOperator { get; }
        public string ModFunction { get; }
        public string DivOperator { get; }
        public string DivFunction { get; }
        public string PowOperator { get; }
        public string PowFunction { get; }
        public string ConcatOperator { get; }
        public string ConcatFunction { get; }
    }
}
