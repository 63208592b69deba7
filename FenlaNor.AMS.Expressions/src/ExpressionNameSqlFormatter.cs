/*
 * Defines a callback that turns a name into SQL text, with an opaque caller state passed through
 * unchanged.
 */
namespace FenlaNor.AMS.Expressions
{
    public delegate string ExpressionNameSqlFormatter( string name, ExpressionSqlFormatOptions sqlFormatOptions, object callerState );
}
