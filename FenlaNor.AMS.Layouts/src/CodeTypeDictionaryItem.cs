/*
 * Two immutable holders wrap metadata for layout dictionaries. One carries a single SCExercise.
 * The other carries a code type's id, value type, color flag and its id-to-Code dictionary, and it
 * builds an array of that dictionary's codes the first time Codes is read.
 */
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.Layouts
{
   public sealed class SCExerciseDictionaryItem
   {
      private readonly FenlaNor.AMS.Metadata.SCExercise _scExercise;

      public SCExerciseDictionaryItem( FenlaNor.AMS.Metadata.SCExercise scExercise )
      {
         _scExercise = scExercise;
      }

      public FenlaNor.AMS.Metadata.SCExercise SCExercise
      {
         get
         {
            return _scExercise;
         }
      }
   }

   public sealed class CodeTypeDictionaryItem
   {
      private readonly int _codeTypeId;
      private readonly FenlaNor.AMS.Metadata.FPValueType _valueType;
      /// <summary>
      /// Holds the caller's dictionary by reference, so changes made through CodeDictionary or by
      /// the caller affect the same instance.
      /// </summary>
      private readonly Dictionary<int, FenlaNor.AMS.Metadata.Code> _codeDictionary;
      private readonly bool _hasColors;

      /// <summary>
      /// Stays null until the first read of Codes fills it.
      /// </summary>
      private FenlaNor.AMS.Metadata.Code[] _codes;

      public CodeTypeDictionaryItem( int codeTypeId, FenlaNor.AMS.Metadata.FPValueType valueType, Dictionary<int, FenlaNor.AMS.Metadata.Code> codeDictionary , bool hasColors )
      {
         _codeTypeId = codeTypeId;
         _valueType = valueType;
         _codeDictionary = codeDictionary;
         _codes = null;
         _hasColors = hasColors;
      }

      public bool HasColors
      {
         get
         {
            return _hasColors;
         }
      }

      public int CodeTypeId
      {
         get
         {
            return _codeTypeId;
         }
      }
      
      public FenlaNor.AMS.Metadata.FPValueType ValueType
      {
         get
         {
            return _valueType;
         }
      }

      public Dictionary<int, FenlaNor.AMS.Metadata.Code> CodeDictionary
      {
         get
         {
            return _codeDictionary;
         }
      }

      public FenlaNor.AMS.Metadata.Code[] Codes
      {
         get
         {
            // The array is built once from the dictionary's Values, in their enumeration order.
            // Later reads return that same array, even if the dictionary has changed since then.
            if( _codes == null )
            {
               _codes = new FenlaNor.AMS.Metadata.Code[ _codeDictionary.Count ];
               _codeDictionary.Values.CopyTo( _codes, 0 );
            }
            return _codes;
         }
      }
   }
}
