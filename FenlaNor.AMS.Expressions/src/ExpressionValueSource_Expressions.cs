/*
 * Supplies function arguments by evaluating each expression against the name table the first time
 * its index is requested, then returning the cached value on later calls. The constructor rejects
 * a null array but accepts a null name table. The result array starts out all null.
 */
using System;

namespace FenlaNor.AMS.Expressions
{
    internal sealed class ExpressionValueSource_Expressions : IExpressionValueSource
    {
        private readonly Expression[] _expressions;
        private readonly IExpressionNameTable _nameTable;
        private readonly ExpressionValue[] _values;

        public ExpressionValueSource_Expressions( Expression[] expressions, IExpressionNameTable nameTable )
        {
            if ( expressions == null )
            {
                throw new ArgumentNullException( "expressions" );
            }
            _expressions = expressions;
            _nameTable = nameTable;
            _values = new ExpressionValue[ expressions.Length ];
        }
        public int Count
        {
            get
            {
                return _expressions.Length;
            }
        }
        /// <summary>
        /// A null entry means "not yet evaluated", so if an evaluation returns null, that
        /// expression is evaluated again on each call. An index outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ExpressionValue GetValue( int index )
        {
            ExpressionValue value = _values[ index ];
            if ( value == null )
            {
                value = _expressions[index].Evaluate( _nameTable );
                _values[ index ] = value;
            }
            return value;
        }
        public IExpressionNameTable NameTable
        {
            get
            {
                return _nameTable;
            }
        }
    }
}
