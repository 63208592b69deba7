/*
 * Layers a dictionary of extra named expression values over another name table. A lookup checks
 * the extra values first and asks the wrapped table only when the name is not found there.
 */
using System;
using System.Collections.Generic;

using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
   public sealed class ExtraValuesNameTable : IExpressionNameTable
   {
      private readonly IExpressionNameTable _nameTable;
      private readonly IDictionary<String, ExpressionValue> _extraValues;

      public ExtraValuesNameTable( IExpressionNameTable nameTable, IDictionary<String, ExpressionValue> extraValues )
      {
         _nameTable = nameTable;
         _extraValues = extraValues;
      }

      public ExpressionValue GetValue( String name )
      {
         ExpressionValue result;
         // An extra value shadows any entry of the same name in _nameTable.
         if( _extraValues.TryGetValue( name, out result ) )
         {
            return result;
         }
         return _nameTable.GetValue( name );
      }
   }
}
