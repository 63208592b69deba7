/*
 * Supplies function arguments from a ready-made array of values and carries a name table alongside
 * it.
 */
using System;

namespace FenlaNor.AMS.Expressions
{
    public sealed class ExpressionValueSource_Values : IExpressionValueSource
    {
        private readonly ExpressionValue[] _values;
        private readonly IExpressionNameTable _nameTable;

        public ExpressionValueSource_Values( ExpressionValue[] values, IExpressionNameTable nameTable )
        {
            if ( values == null )
            {
                throw new ArgumentNullException( "values" );
            }
            // The caller's array is stored by reference, not copied, so later changes to it show
            // up in GetValue. The name table may be null.
            _values = values;
            _nameTable = nameTable;
        }
        public int Count
        {
            get
            {
                return _values.Length;
            }
        }
        public ExpressionValue GetValue( int index )
        {
            return _values[ index ];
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
