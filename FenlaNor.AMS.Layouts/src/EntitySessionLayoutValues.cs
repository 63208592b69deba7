/*
 * Exposes a person session's layout fields as typed values that are read and written by layout
 * field position. Each field is routed to one of four stores: the person session's RecordData, the
 * batch's RecordData, a per-index SCEntitySessionField array filled on demand, or a private
 * dictionary for PleaseSelectIfPresent fields. The static GetValue and SetValue helpers do this
 * routing, so each typed accessor only supplies lambdas for its type. Boolean access also covers
 * recurrence flags, batch weekday flags and an all-day toggle that strips and later restores the
 * time of day.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
   public sealed class EntitySessionLayoutValues : ILayoutValues
   {
      /// <summary>
      /// _layoutFields and _entitySessionFields are indexed by the same fieldIndex. A null entry in
      /// _entitySessionFields means that entity-session field is absent.
      /// </summary>
      private readonly LayoutField[] _layoutFields;
      private readonly SCPersonSession _personSession;
      private readonly SCEntitySessionField[] _entitySessionFields;
      private readonly SCPersonSessionBatch _batch;

      /// <summary>
      /// Holds values for PleaseSelectIfPresent fields, keyed by field index and stored boxed as
      /// object. A field counts as present when its key exists.
      /// </summary>
      private Dictionary<int,object> _ignoreDictionary = new Dictionary<int,object>();

      /// <summary>
      /// Times of day saved when all-day is switched on, so that switching it off can restore them.
      /// They stay null until the first switch to all-day through this object.
      /// </summary>
      private TimeSpan? _tempStart;
      private TimeSpan? _tempEnd;

      /// <summary>
      /// These two flags live on this object, not on the session or batch. They are read and
      /// written through the EntitySessionRecur and EntitySessionRecurrenceOptions boolean fields.
      /// </summary>
      public bool Recur { get; set; }
      public bool ShowRecurrenceOptions { get; set; }

      public EntitySessionLayoutValues( LayoutField[] layoutFields, SCPersonSession personSession, 
                                        SCEntitySessionField[] entitySessionFields,
                                        SCPersonSessionBatch batch, 
                                        Boolean showRecurrenceOptions )
      {
         _batch = batch;
         _layoutFields = layoutFields;
         _personSession = personSession;
         _entitySessionFields = entitySessionFields;
         // Recur starts true when the session already has a batch, meaning its BatchId is not
         // FP.UnknownId.
         Recur = _personSession.BatchId != FP.UnknownId;
         ShowRecurrenceOptions = showRecurrenceOptions;
      }
      
      /// <summary>
      /// Checks the stores in the same order as SetValue. Passing true changes nothing in any
      /// branch; only false clears the field in the store that owns it.
      /// </summary>
      public void SetFieldIsPresent( int fieldIndex, bool value )
      {
         var layoutField = _layoutFields[fieldIndex];
         // A negative index from either lookup means that record has no slot for the field.
         var personSessionFieldIndex = Common_EntitySessionLayout.GetEntitySessionFieldIndex( (MedicalField)layoutField.MedicalFieldType );
         var batchFieldIndex = Common_EntitySessionLayout.GetEntitySessionBatchFieldIndex( (MedicalField)layoutField.MedicalFieldType );
         if( (int)personSessionFieldIndex >= 0 )
         {
            // For record-backed fields, false resets the value to its default and true leaves it.
            if( !value )
            {
               _personSession.RecordData.SetDefaultValue( (int)personSessionFieldIndex );
            }
         }
         else if( (int)batchFieldIndex >= 0 )
         {
            if( !value )
            {
               _batch.RecordData.SetDefaultValue( (int)batchFieldIndex );
            }
         }
         else if( Common_EntitySessionLayout.IsEntitySessionField( (MedicalField)layoutField.MedicalFieldType ) )
         {
            if( !value )
            {
               // A null slot is what GetFieldIsPresent reads as absent. A later setter recreates
               // the slot through GetNonNullEntitySessionField.
               _entitySessionFields[fieldIndex] = null;
            }
         }
         else if( layoutField.MedicalFieldType == (int)MedicalField.PleaseSelectIfPresent && !value )
         {
            // Removing the key makes GetFieldIsPresent return false and makes getters fall back to
            // their default.
            _ignoreDictionary.Remove( fieldIndex );
         }
      }

      /// <summary>
      /// Entity-session and PleaseSelectIfPresent fields report presence directly. Other fields
      /// count as present when their value differs from the empty value for their type and control.
      /// </summary>
      public bool GetFieldIsPresent( int fieldIndex )
      {
         var layoutField = _layoutFields[fieldIndex];
         bool result = false;
         if( Common_EntitySessionLayout.IsEntitySessionField( (MedicalField)layoutField.MedicalFieldType ) )
         {
            return _entitySessionFields[fieldIndex] != null;
         }
         else if( layoutField.MedicalFieldType == (int)MedicalField.PleaseSelectIfPresent )
         {
            return _ignoreDictionary.ContainsKey( fieldIndex );
         }

         switch( layoutField.ControlType )
         {
            case FPControlType.TextBox:
               {
                  switch( layoutField.ValueType )
                  {
                     case FPValueType.DateTime: result = GetDateTimeValue( fieldIndex ) != FP.UnknownDate; break;
                     case FPValueType.Double: result = GetDoubleValue( fieldIndex ) != 0.0; break;
                     // Entity-backed controls treat FP.UnknownId as empty and other integers treat
                     // 0 as empty, the same choice as GetInt32Value's default.
                     case FPValueType.Int32: result = GetInt32Value( fieldIndex ) != ( LayoutField.ControlTypeUsesEntities( layoutField.ControlType ) ? FP.UnknownId : 0 ); break;
                     case FPValueType.String: result = !string.IsNullOrEmpty( GetStringValue( fieldIndex ) ); break;
                     case FPValueType.Unknown: result = !string.IsNullOrEmpty( GetStringValue( fieldIndex ) ); break;
                  }
               } break;
            case FPControlType.EntitySessionMedicalEventDateTimeComboBox: result = GetDateTimeValue( fieldIndex ) != FP.UnknownDate; break;
            case FPControlType.EntitySessionMedicalEventPopupTextBox: result = GetInt32Value( fieldIndex ) != FP.UnknownId; break;
            // Control types not listed here count as present, while TextBox value types not listed
            // stay false.
            default: result = true; break;
         }
         return result;
      }

      public void SetBooleanValue( int fieldIndex, bool value )
      {
         var layoutField = _layoutFields[fieldIndex];
         switch( (MedicalField)layoutField.MedicalFieldType )
         {
            case MedicalField.EntitySessionAllDay:
               {
                  // Only an actual change of state acts. Setting true again therefore does not
                  // overwrite the saved times.
                  var currentAllDay = Common_EntitySessionLayout.IsAllDay( _personSession );
                  if( value != currentAllDay )
                  {
                     if( value )
                     {
                        // Example: a session from 09:30 to 11:00 saves 09:30 and 11:00, then both
                        // dates are cut back to midnight.
                        _tempStart = _personSession.DateSession.TimeOfDay;
                        _tempEnd = _personSession.DateSessionEnd.TimeOfDay;
                        _personSession.DateSession = _personSession.DateSession.Date;
                        _personSession.DateSessionEnd = _personSession.DateSessionEnd.Date;
                     }
                     else
                     {
                        // If all-day was never switched on through this object, no times are saved
                        // and the dates are left as they are.
                        if( _tempStart.HasValue )
                        {
                           _personSession.DateSession = _personSession.DateSession.Add( _tempStart.Value );
                        }
                        if( _tempEnd.HasValue )
                        {
                           _personSession.DateSessionEnd = _personSession.DateSessionEnd.Add( _tempEnd.Value );
                        }
                     }
                  }
               }
               break;

            case MedicalField.EntitySessionRecurrenceOptions: ShowRecurrenceOptions = value; break;
            case MedicalField.EntitySessionRecur: Recur = value; break;
            case MedicalField.BatchRecurMonday: _batch.RecurMonday = value; break;
            case MedicalField.BatchRecurTuesday: _batch.RecurTuesday = value; break;
            case MedicalField.BatchRecurWednesday: _batch.RecurWednesday = value; break;
            case MedicalField.BatchRecurThursday: _batch.RecurThursday = value; break;
            case MedicalField.BatchRecurFriday: _batch.RecurFriday = value; break;
            case MedicalField.BatchRecurSaturday: _batch.RecurSaturday = value; break;
            case MedicalField.BatchRecurSunday: _batch.RecurSunday = value; break;
            case MedicalField.PleaseSelectIfPresent: _ignoreDictionary[fieldIndex] = value; break;
            default:
               // SetValue routes any other boolean field. Its third lambda is only reached for
               // PleaseSelectIfPresent, which the case above already handles.
               SetValue( layoutField, _personSession, _batch,
                                 ( r, i ) => r.SetBoolean( i, value ),
                                 () => GetNonNullEntitySessionField( fieldIndex ).BooleanValue = value,
                                 () => _ignoreDictionary[fieldIndex] = value );
               break;// default
         }
      }

      /// <summary>
      /// Creates the entity-session field on the first write, tagged with this session's id and the
      /// layout field's FieldId. Until then, getters keep returning their default.
      /// </summary>
      private SCEntitySessionField GetNonNullEntitySessionField( int fieldIndex )
      {
         if( _entitySessionFields[fieldIndex] == null )
         {
            _entitySessionFields[fieldIndex] = new SCEntitySessionField()
            {
               PersonSessionId = _personSession.PersonSessionId,
               Id = _layoutFields[fieldIndex].FieldId
            };
         }
         return _entitySessionFields[fieldIndex];
      }

      public bool GetBooleanValue( int fieldIndex )
      {
         var layoutField = _layoutFields[fieldIndex];
         switch( (MedicalField)layoutField.MedicalFieldType )
         {
            case MedicalField.EntitySessionRecurrenceOptions: return ShowRecurrenceOptions;
            case MedicalField.EntitySessionAllDay: return Common_EntitySessionLayout.IsAllDay( _personSession );
            case MedicalField.EntitySessionRecur: return Recur;
            case MedicalField.BatchRecurMonday: return _batch.RecurMonday;
            case MedicalField.BatchRecurTuesday: return _batch.RecurTuesday;
            case MedicalField.BatchRecurWednesday: return _batch.RecurWednesday;
            case MedicalField.BatchRecurThursday: return _batch.RecurThursday;
            case MedicalField.BatchRecurFriday: return _batch.RecurFriday;
            case MedicalField.BatchRecurSaturday: return _batch.RecurSaturday;
            case MedicalField.BatchRecurSunday: return _batch.RecurSunday;
            case MedicalField.PleaseSelectIfPresent:
               {
                  object value;
                  // A missing key reads as false.
                  return _ignoreDictionary.TryGetValue( fieldIndex, out value ) && (bool)value;
               }
            default:
               // The slot passed here may be null, in which case an entity-session field reads as
               // false.
               return GetValue<bool>( false, layoutField, _personSession, _batch, _entitySessionFields[fieldIndex],
                                    ( r, i ) => r.GetBoolean( i ),
                                    ( x ) => x.BooleanValue,
                                    _ignoreDictionary, fieldIndex );
         }
      }

      public void SetInt32Value( int fieldIndex, int value )
      {
         SetValue( _layoutFields[fieldIndex], _personSession, _batch,
                     ( r, i ) => r.SetInt32( i, value ),
                     () => GetNonNullEntitySessionField( fieldIndex ).IntegerValue = value,
                     () => _ignoreDictionary[fieldIndex] = value );
      }

      public int GetInt32Value( int fieldIndex )
      {
         var layoutField = _layoutFields[fieldIndex];
         // The empty integer is FP.UnknownId for controls that use entities and 0 for all others.
         return GetValue( LayoutField.ControlTypeUsesEntities( layoutField.ControlType ) ? FP.UnknownId : 0,
                    layoutField, _personSession, _batch, _entitySessionFields[fieldIndex],
                     ( r, i ) => r.GetInt32( i ),
                     ( x ) => x.IntegerValue,
                     _ignoreDictionary, fieldIndex );
      }

      public void SetDoubleValue( int fieldIndex, double value )
      {
         SetValue( _layoutFields[fieldIndex], _personSession, _batch,
                        ( r, i ) => r.SetDouble( i, value ),
                        () => GetNonNullEntitySessionField( fieldIndex ).FloatValue = value,
                        () => _ignoreDictionary[fieldIndex] = value );
      }

      public Double GetDoubleValue( int fieldIndex )
      {
         var layoutField = _layoutFields[fieldIndex];
         return GetValue( 0.0, layoutField, _personSession, _batch, _entitySessionFields[fieldIndex],
                     ( r, i ) => r.GetDouble( i ),
                     ( x ) => x.FloatValue,
                     _ignoreDictionary, fieldIndex );
      }

      public void SetStringValue( int fieldIndex, string value )
      {
         SetValue( _layoutFields[fieldIndex], _personSession, _batch,
                        ( r, i ) => r.SetString( i, value ),
                        () => GetNonNullEntitySessionField( fieldIndex ).StringValue = value,
                        () => _ignoreDictionary[fieldIndex] = value );
      }

      public string GetStringValue( int fieldIndex )
      {
         return GetValue( string.Empty, _layoutFields[fieldIndex], _personSession, _batch, _entitySessionFields[fieldIndex],
                     ( r, i ) => r.GetString( i ),
                     ( x ) => x.StringValue,
                     _ignoreDictionary, fieldIndex );
      }

      /// <summary>
      /// A PleaseSelectIfPresent field reads from the dictionary. Any other field reads from the
      /// person session record if it has a non-negative index there, then from the batch record,
      /// then from the entity-session field through getValue2. A null entity field or a missing key
      /// yields defaultValue, and a field that fits no store throws ArgumentOutOfRangeException.
      /// </summary>
      public static T GetValue<T>( T defaultValue, LayoutField layoutField, SCPersonSession personSession, SCPersonSessionBatch batch, SCEntitySessionField field, 
                                   Func<RecordData,int,T> getValue, Func<SCEntitySessionField,T> getValue2,
                                   Dictionary<int, object> ignoreDictionary, int fieldIndex )
      {
         T result = defaultValue;
         MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;
         if( medicalField != MedicalField.PleaseSelectIfPresent )
         {
            var personSessionFieldIndex = Common_EntitySessionLayout.GetEntitySessionFieldIndex( medicalField );
            var batchFieldIndex = Common_EntitySessionLayout.GetEntitySessionBatchFieldIndex( medicalField );
            if( (int)personSessionFieldIndex >= 0 )
            {
               result = getValue( personSession.RecordData, (int)personSessionFieldIndex );
            }
            else if( (int)batchFieldIndex >= 0 )
            {
               result = getValue( batch.RecordData, (int)batchFieldIndex );
            }
            else if( Common_EntitySessionLayout.IsEntitySessionField( medicalField ) )
            {
               if( field != null )
               {
                  result = getValue2( field );
               }
            }
            else{
               throw new ArgumentOutOfRangeException( "medicalField", string.Format( "Unhandled medicalField = {0} ({1})", medicalField.ToString(), (int)medicalField ) );
            }
         }
         else
         {
            object value;
            if( ignoreDictionary.TryGetValue( fieldIndex, out value ) )
            {
               // Unboxes the stored object, so it must have been stored as T. For example, an int
               // stored by SetInt32Value and then read through GetStringValue throws
               // InvalidCastException.
               result = (T)value;
            }
         }
         return result;
      }

      /// <summary>
      /// Uses the same routing as GetValue. setValue writes into the chosen RecordData at its
      /// index, setValue2 writes the entity-session field, and setValue3 writes the dictionary
      /// entry. A field that fits no store throws ArgumentOutOfRangeException.
      /// </summary>
      public static void SetValue( LayoutField layoutField, SCPersonSession personSession, SCPersonSessionBatch batch, 
                                   Action<RecordData,int> setValue, Action setValue2, Action setValue3 )
      {
         MedicalField medicalField = (MedicalField)layoutField.MedicalFieldType;
         if( medicalField != MedicalField.PleaseSelectIfPresent )
         {
            var personSessionFieldIndex = Common_EntitySessionLayout.GetEntitySessionFieldIndex( medicalField );
            var batchFieldIndex = Common_EntitySessionLayout.GetEntitySessionBatchFieldIndex( medicalField );
            if( (int)personSessionFieldIndex >= 0 )
            {
               setValue( personSession.RecordData, (int)personSessionFieldIndex );
            }
            else if( (int)batchFieldIndex >= 0 )
            {
               setValue( batch.RecordData, (int)batchFieldIndex );
            }
            else if( Common_EntitySessionLayout.IsEntitySessionField( medicalField ) )
            {
               setValue2();
            }
            else
            {
               throw new ArgumentOutOfRangeException( "medicalField", string.Format( "Unhandled medicalField = {0} ({1})", medicalField.ToString(), (int)medicalField ) );
            }
         }
         else
         {
            setValue3();
         }
      }

      public void SetDateTimeValue( int fieldIndex, DateTime value )
      {
         // DateOnly and TimeOnly inputs are merged with the stored value so the other half is
         // kept. Example: with a stored value of day A at 14:15, a DateOnly input of day B gives
         // day B at 14:15, and a TimeOnly input of 08:00 gives day A at 08:00.
         switch( _layoutFields[fieldIndex].DateTimeEntryStyle )
         {
            case DateTimeEntryStyle.DateOnly:
               {
                  var date = value.Date;
                  value = date.Add( GetDateTimeValue( fieldIndex ).TimeOfDay );
               } break;
            case DateTimeEntryStyle.TimeOnly:
               {
                  var date = GetDateTimeValue( fieldIndex );
                  date = date.Date;
                  value = date.Add( value.TimeOfDay );
               } break;
         }
         // The lambdas capture value after the merge above.
         SetValue( _layoutFields[fieldIndex], _personSession, _batch,
                     ( r, i ) => r.SetDateTime( i, value ),
                     () => GetNonNullEntitySessionField( fieldIndex ).DateTimeValue = value ,
                     () => _ignoreDictionary[fieldIndex] = value );
      }

      public DateTime GetDateTimeValue( int fieldIndex )
      {
         var layoutField = _layoutFields[fieldIndex];
         // An unset field returns FP.UnknownDate, which GetFieldIsPresent treats as absent.
         return GetValue( FP.UnknownDate, layoutField, _personSession, _batch, _entitySessionFields[fieldIndex],
                         ( r, i ) => r.GetDateTime( i ),
                         ( x ) => x.DateTimeValue,
                         _ignoreDictionary, fieldIndex );
      }
   }
}
