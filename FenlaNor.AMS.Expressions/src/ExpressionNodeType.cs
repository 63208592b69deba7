/*
 * Lists the node kinds an expression tree can hold: grouping, logical, comparison, concatenation,
 * arithmetic and sign operators, literals, names and function calls.
 */
namespace FenlaNor.AMS.Expressions
{
    public enum ExpressionNodeType
    {
        Bracket,
        And,
        Or,
        Not,
        Equals,
        NotEquals,
        LessThan,
        LessThanEquals,
        GreaterThan,
        GreaterThanEquals,
        Cat,
        Add,
        Sub,
        Mul,
        FDiv,
        IDiv,
        Mod,
        Pow,
        Pos,
        Neg,
        Number,
        String,
        DateTime,
        Null,
        Name,
        Function,
    }
}
