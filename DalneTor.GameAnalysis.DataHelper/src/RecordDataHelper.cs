/*
 * Compares two records built on the same metadata field by field and returns one readable line per
 * field whose value differs.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
  {
  internal static class RecordDataHelper
    {
    public static List<string> GetDifferences( RecordData recordData1, RecordData recordData2 )
      {
      if ( recordData1 == null )
        throw new ArgumentNullException( "recordData1" );
      if ( recordData2 == null )
        throw new ArgumentNullException( "recordData2" );
      // Metadata is compared by reference, so both records must use the very same metadata
      // instance.
      if ( recordData1.InvariantMetadata != recordData2.InvariantMetadata )
        throw new ArgumentException( "Metadata mismatch (" + recordData1.InvariantMetadata.Name + " vs " + recordData2.InvariantMetadata.Name + ")", "recordData2" );

      var differences = new List<string>();
      var fieldInvariantMetadatas = recordData1.InvariantMetadata.Fields;
      for ( int i = 0; i < fieldInvariantMetadatas.Count; i++ )
        {
        object value1 = recordData1.GetValue( i );
        object value2 = recordData2.GetValue( i );
        // object.Equals compares boxed values by value and treats two nulls as equal; a Name field
        // going from A to B yields "[Name] changed from A to B", and identical records give an
        // empty list.
        if ( !Equals( value1, value2 ) )
          differences.Add( string.Format( "[{0}] changed from {1} to {2}", fieldInvariantMetadatas[i].Name, value1, value2 ) );
        }

      return differences;
      }
    }
  }
