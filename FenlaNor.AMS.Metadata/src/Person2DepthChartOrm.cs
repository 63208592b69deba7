/*
 * Extension methods that read and write Person2DepthChart records through an IOrm, one record at a
 * time or as lists. Each operation takes the item's RecordData, turns any
 * Person2DepthChartFieldIndex list into Int32 values with CastFieldIndexToInt, and passes both to
 * the matching IOrm call. A record is keyed by the pair PersonId and DepthChartId, written and
 * read through SetKey and GetKey. Find and the key-based Delete put that pair on an item before
 * calling Select or Delete. The data-access methods come in sync and Task-returning pairs with the
 * same flow, and the shorter overloads pass null for the field list.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

using FenlaNor.AMS.Core;

#endregion Using Directives

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Keeps no state of its own. Each method works only on the item, list and IOrm passed to it,
    /// so the methods can be called in any order.
    /// </summary>
    public static class Person2DepthChartOrm
    {
        #region Find (overloads, sync: 2 of 4)

        /// <summary>
        /// Looks up the record with the given key and loads it into item, reading every field,
        /// because null is passed as the field list.
        /// </summary>
        public static Boolean Find( this Person2DepthChart      item, 
                                    IOrm                        orm, 
                                    Int32                       personId, 
                                    Int32                       depthChartId, 
                                    Boolean                     mustBeFound )
        {
            // The null field list is passed unchanged to the six-argument Find and from there to
            // Select.
            return Person2DepthChartOrm.Find( item, orm, personId, depthChartId, mustBeFound, null );
        } 

        /// <summary>
        /// Async twin of the five-argument Find. It returns the Task of the six-argument FindAsync
        /// directly instead of awaiting it.
        /// </summary>
        public static Task<Boolean> FindAsync(  this Person2DepthChart  item, 
                                                IOrm                    orm, 
                                                Int32                   personId, 
                                                Int32                   depthChartId, 
                                                Boolean                 mustBeFound )
        {
            return Person2DepthChartOrm.FindAsync( item, orm, personId, depthChartId, mustBeFound, null );
        } 

        /// <summary>
        /// Points item at the requested key and tries to load it. It returns true when Select
        /// succeeds and false otherwise. On false, item gets its previous key back, so a failed
        /// lookup does not leave the item keyed to a record that was not found. For example, if
        /// item holds (3, 7) and Find(orm, 5, 9, false) selects nothing, item holds (3, 7) again
        /// afterwards. The restore runs only on a false return, so if Select throws, item keeps (5,
        /// 9).
        /// </summary>
        public static Boolean Find( this Person2DepthChart                item, 
                                    IOrm                                  orm, 
                                    Int32                                 personId, 
                                    Int32                                 depthChartId, 
                                    Boolean                               mustBeFound,
                                    IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            // The key is saved into locals before SetKey overwrites it, because the restore on
            // failure needs the old pair.
            Int32 savedPersonId;
            Int32 savedDepthChartId;
            Person2DepthChartOrm.GetKey( item, out savedPersonId, out savedDepthChartId );

            Person2DepthChartOrm.SetKey( item, personId, depthChartId );
            // Select reads by the key now on item, which is why SetKey must run first. On success
            // item keeps the new key together with whatever Select loaded into its RecordData.
            if (Person2DepthChartOrm.Select( item, orm, mustBeFound, fieldIndexes ))
                return true;

            // Only the key is put back here. Nothing else in RecordData is restored.
            Person2DepthChartOrm.SetKey( item, savedPersonId, savedDepthChartId );
            return false;
        } 

        /// <summary>
        /// Same save, set, select and restore sequence as Find. This method has to await
        /// SelectAsync because the key can only be restored after the result is known.
        /// </summary>
        public static async Task<Boolean> FindAsync(  this Person2DepthChart                item, 
                                                      IOrm                                  orm, 
                                                      Int32                                 personId, 
                                                      Int32                                 depthChartId, 
                                                      Boolean                               mustBeFound,
                                                      IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            Int32 savedPersonId;
            Int32 savedDepthChartId;
            // The old key is captured synchronously, before the first await.
            Person2DepthChartOrm.GetKey( item, out savedPersonId, out savedDepthChartId );

            Person2DepthChartOrm.SetKey( item, personId, depthChartId );
            if (await Person2DepthChartOrm.SelectAsync( item, orm, mustBeFound, fieldIndexes ))
                return true;

            // Runs only when SelectAsync returned false. Item then holds its old key again.
            Person2DepthChartOrm.SetKey( item, savedPersonId, savedDepthChartId );
            return false;
        } 

        #endregion Find (overloads, sync: 2 of 4)

        #region Select (overloads, sync: 2 of 4)

        /// <summary>
        /// Loads item by the key it already holds, with a null field list.
        /// </summary>
        public static Boolean Select( this Person2DepthChart  item, 
                                      IOrm                    orm, 
                                      Boolean                 mustBeFound )
        {
            return Person2DepthChartOrm.Select( item, orm, mustBeFound, null );
        } 

        public static Task<Boolean> SelectAsync(  this Person2DepthChart  item, 
                                                  IOrm                    orm, 
                                                  Boolean                 mustBeFound )
        {
            return Person2DepthChartOrm.SelectAsync( item, orm, mustBeFound, null );
        } 

        /// <summary>
        /// Passes item's RecordData, the mustBeFound flag and the fixed name "Person2DepthChart" to
        /// IOrm.Select. The key has to be set on item beforehand, for example through SetKey or
        /// Find.
        /// </summary>
        public static Boolean Select( this Person2DepthChart                item, 
                                      IOrm                                  orm, 
                                      Boolean                               mustBeFound,
                                      IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            // Each field index is cast to Int32 by CastFieldIndexToInt before the list reaches the
            // ORM.
            return orm.Select( item.RecordData, mustBeFound, "Person2DepthChart", Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        /// <summary>
        /// Async twin of Select. It returns the IOrm Task directly.
        /// </summary>
        public static Task<Boolean> SelectAsync(  this Person2DepthChart                item, 
                                                  IOrm                                  orm, 
                                                  Boolean                               mustBeFound,
                                                  IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            return orm.SelectAsync( item.RecordData, mustBeFound, "Person2DepthChart", Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        #endregion Select (overloads, sync: 2 of 4)

        #region AddNew (overloads, sync: 2 of 4)

        /// <summary>
        /// Inserts item with a null field list.
        /// </summary>
        public static void AddNew(  this Person2DepthChart  item, 
                                    IOrm                    orm )
        {
            Person2DepthChartOrm.AddNew( item, orm, null );
        } 

        public static Task AddNewAsync( this Person2DepthChart  item, 
                                        IOrm                    orm )
        {
            return Person2DepthChartOrm.AddNewAsync( item, orm, null );
        } 

        /// <summary>
        /// Hands item's RecordData and the converted field indexes to IOrm.Insert. This method
        /// returns nothing, so any result of the insert is visible only through item's RecordData
        /// or through an exception.
        /// </summary>
        public static void AddNew( this Person2DepthChart                 item, 
                                   IOrm                                   orm, 
                                   IEnumerable<Person2DepthChartFieldIndex>   fieldIndexes )
        {
            orm.Insert( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        /// <summary>
        /// Awaits IOrm.InsertAsync and returns a Task with no result, just like the void AddNew.
        /// </summary>
        public static async Task AddNewAsync(  this Person2DepthChart                 item, 
                                               IOrm                                   orm, 
                                               IEnumerable<Person2DepthChartFieldIndex>   fieldIndexes )
        {
            await orm.InsertAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        #endregion AddNew (overloads, sync: 2 of 4)

        #region Update (overloads, sync: 2 of 4)

        /// <summary>
        /// Updates item with a null field list.
        /// </summary>
        public static Boolean Update( this Person2DepthChart  item, 
                                      IOrm                    orm )
        {
            return Person2DepthChartOrm.Update( item, orm, null );
        } 

        public static Task<Boolean> UpdateAsync(  this Person2DepthChart  item, 
                                                  IOrm                    orm )
        {
            return Person2DepthChartOrm.UpdateAsync( item, orm, null );
        } 

        /// <summary>
        /// Returns the Boolean reported by IOrm.Update for item's RecordData and the converted
        /// field indexes.
        /// </summary>
        public static Boolean Update( this Person2DepthChart                 item, 
                                      IOrm                                   orm, 
                                      IEnumerable<Person2DepthChartFieldIndex>   fieldIndexes )
        {
            return orm.Update( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        public static Task<Boolean> UpdateAsync(  this Person2DepthChart                  item, 
                                                  IOrm                                    orm, 
                                                  IEnumerable<Person2DepthChartFieldIndex>    fieldIndexes )
        {
            return orm.UpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        #endregion Update (overloads, sync: 2 of 4)

        #region InsertOrUpdate (overloads, sync: 2 of 4)

        /// <summary>
        /// Inserts or updates item with a null field list.
        /// </summary>
        public static Boolean InsertOrUpdate( this Person2DepthChart  item, 
                                              IOrm                    orm )
        {
            return Person2DepthChartOrm.InsertOrUpdate( item, orm, null );
        } 

        public static Task<Boolean> InsertOrUpdateAsync(  this Person2DepthChart  item, 
                                                          IOrm                    orm )
        {
            return Person2DepthChartOrm.InsertOrUpdateAsync( item, orm, null );
        } 

        /// <summary>
        /// Returns the Boolean reported by IOrm.InsertOrUpdate. Whether an insert or an update
        /// takes place is decided inside the ORM, not in this method.
        /// </summary>
        public static Boolean InsertOrUpdate( this Person2DepthChart                 item, 
                                              IOrm                                   orm, 
                                              IEnumerable<Person2DepthChartFieldIndex>   fieldIndexes )
        {
            return orm.InsertOrUpdate( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        public static Task<Boolean> InsertOrUpdateAsync(  this Person2DepthChart                 item, 
                                                          IOrm                                   orm, 
                                                          IEnumerable<Person2DepthChartFieldIndex>   fieldIndexes )
        {
            return orm.InsertOrUpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        } 

        #endregion InsertOrUpdate (overloads, sync: 2 of 4)

        #region Delete (overloads, sync: 2 of 4)

        /// <summary>
        /// Deletes the record that item's RecordData refers to. mustSucceed goes to the ORM
        /// unchanged, and there are no field indexes in this call.
        /// </summary>
        public static Boolean Delete( this Person2DepthChart  item, 
                                      IOrm                    orm, 
                                      Boolean                 mustSucceed )
        {
            return orm.Delete( item.RecordData, mustSucceed );
        } 

        public static Task<Boolean> DeleteAsync(  this Person2DepthChart  item, 
                                                  IOrm                    orm, 
                                                  Boolean                 mustSucceed )
        {
            return orm.DeleteAsync( item.RecordData, mustSucceed );
        } 

        /// <summary>
        /// Deletes by key without a loaded record. Only PersonId and DepthChartId are set on a
        /// fresh item, and the other fields keep the values the parameterless constructor gives
        /// them.
        /// </summary>
        public static Boolean Delete( IOrm      orm, 
                                      Int32     personId, 
                                      Int32     depthChartId, 
                                      Boolean   mustSucceed )
        {
            // A new instance is used so that no caller's object is changed.
            Person2DepthChart item = new Person2DepthChart();
            Person2DepthChartOrm.SetKey( item, personId, depthChartId );
            // Goes through the instance Delete so that both paths reach IOrm.Delete the same way.
            return Person2DepthChartOrm.Delete( item, orm, mustSucceed );
        } 

        /// <summary>
        /// Async twin of the key-based Delete. It builds the item the same way and returns the
        /// DeleteAsync Task.
        /// </summary>
        public static Task<Boolean> DeleteAsync(  IOrm    orm, 
                                                  Int32   personId, 
                                                  Int32   depthChartId, 
                                                  Boolean mustSucceed )
        {
            Person2DepthChart item = new Person2DepthChart();
            Person2DepthChartOrm.SetKey( item, personId, depthChartId );
            return Person2DepthChartOrm.DeleteAsync( item, orm, mustSucceed );
        } 

        #endregion Delete (overloads, sync: 2 of 4)

        #region SetKey / GetKey

        /// <summary>
        /// Writes the two key fields and nothing else. Find, FindAsync and the key-based Delete
        /// methods use it to point an item at a record.
        /// </summary>
        public static void SetKey( this Person2DepthChart item, Int32 personId, Int32 depthChartId )
        {
            item.PersonId = personId;
            item.DepthChartId = depthChartId;
        }

        /// <summary>
        /// Reads the two key fields into out parameters. Find uses it to save the current key
        /// before overwriting it.
        /// </summary>
        public static void GetKey( this Person2DepthChart item, out Int32 personId, out Int32 depthChartId )
        {
            personId = item.PersonId;
            depthChartId = item.DepthChartId;
        }

        #endregion SetKey / GetKey

        #region FindAll (overloads, sync: 2 of 4)

        /// <summary>
        /// Only this sync FindAll has default arguments. It fixes distinct to false, and
        /// topLimitCount defaults to -1, which is passed to the ORM unchanged.
        /// </summary>
        public static Person2DepthChart[] FindAll(  IOrm                                  orm, 
                                                    IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes = null, 
                                                    String                                sqlCondition = null, 
                                                    IEnumerable<Person2DepthChartFieldIndex>  orderByFieldIndexes = null, 
                                                    Int32                                 topLimitCount = -1 )
        {
            return FindAll( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
        }

        /// <summary>
        /// Unlike the sync FindAll, this has no defaults, so callers must pass all five values. It
        /// fixes distinct to false.
        /// </summary>
        public static Task<Person2DepthChart[]> FindAllAsync(  IOrm                                  orm, 
                                                               IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes, 
                                                               String                                sqlCondition, 
                                                               IEnumerable<Person2DepthChartFieldIndex>  orderByFieldIndexes, 
                                                               Int32                                 topLimitCount )
        {
            return FindAllAsync( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
        }

        /// <summary>
        /// Reads matching rows from the table described by Person2DepthChartMetadata.Invariant and
        /// wraps each returned RecordData in a Person2DepthChart. Both the selected fields and the
        /// order-by fields are cast to Int32 first. sqlCondition, topLimitCount and distinct are
        /// passed on unchanged.
        /// </summary>
        public static Person2DepthChart[] FindAll(  IOrm                                  orm, 
                                                    IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes, 
                                                    String                                sqlCondition, 
                                                    IEnumerable<Person2DepthChartFieldIndex>  orderByFieldIndexes, 
                                                    Int32                                 topLimitCount,
                                                    Boolean                               distinct )
        {
            // Person2DepthChart.Create is applied to each RecordData returned by ReadAll,
            // producing the typed array.
            return Utilities.ConvertAll( orm.ReadAll( Person2DepthChartMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, CastFieldIndexToInt ), topLimitCount, distinct ), Person2DepthChart.Create );
        }

        /// <summary>
        /// Async twin of the six-argument FindAll. It awaits ReadAllAsync so that each result can
        /// be wrapped in a Person2DepthChart.
        /// </summary>
        public static async Task<Person2DepthChart[]> FindAllAsync(  IOrm                                  orm, 
                                                                     IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes, 
                                                                     String                                sqlCondition, 
                                                                     IEnumerable<Person2DepthChartFieldIndex>  orderByFieldIndexes, 
                                                                     Int32                                 topLimitCount,
                                                                     Boolean                               distinct )
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync( Person2DepthChartMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, CastFieldIndexToInt ), topLimitCount, distinct ), Person2DepthChart.Create );
        }

        #endregion FindAll (overloads, sync: 2 of 4)

        #region InsertAll (overloads, sync: 2 of 4)

        /// <summary>
        /// Inserts every item with a null field list.
        /// </summary>
        public static Int32 InsertAll(  IOrm                  orm, 
                                        IList<Person2DepthChart>  items )
        {
            return InsertAll( orm, items, null );
        }

        public static Task<Int32> InsertAllAsync( IOrm                  orm, 
                                                  IList<Person2DepthChart>  items )
        {
            return InsertAllAsync( orm, items, null );
        }

        /// <summary>
        /// Turns the items list into their RecordData through GetRecordData and returns the Int32
        /// reported by IOrm.InsertAll.
        /// </summary>
        public static Int32 InsertAll(  IOrm                        orm, 
                                        IList<Person2DepthChart>        items, 
                                        IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            return orm.InsertAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        /// <summary>
        /// Async twin of InsertAll. The RecordData conversion runs synchronously, before the IOrm
        /// Task is returned.
        /// </summary>
        public static Task<Int32> InsertAllAsync( IOrm                        orm, 
                                                  IList<Person2DepthChart>        items, 
                                                  IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            return orm.InsertAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        #endregion InsertAll (overloads, sync: 2 of 4)

        #region UpdateAll (overloads, sync: 2 of 4)

        /// <summary>
        /// Updates every item with a null field list.
        /// </summary>
        public static Int32 UpdateAll(  IOrm                  orm, 
                                        IList<Person2DepthChart>  items )
        {
            return UpdateAll( orm, items, null );
        }

        public static Task<Int32> UpdateAllAsync( IOrm                  orm, 
                                                  IList<Person2DepthChart>  items )
        {
            return UpdateAllAsync( orm, items, null );
        }

        /// <summary>
        /// Turns the items into their RecordData and returns the Int32 reported by IOrm.UpdateAll
        /// for the converted field indexes.
        /// </summary>
        public static Int32 UpdateAll(  IOrm                        orm, 
                                        IList<Person2DepthChart>        items, 
                                        IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            return orm.UpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        public static Task<Int32> UpdateAllAsync( IOrm                        orm, 
                                                  IList<Person2DepthChart>        items, 
                                                  IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            return orm.UpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        #endregion UpdateAll (overloads, sync: 2 of 4)

        #region InsertOrUpdateAll (overloads, sync: 2 of 4)

        /// <summary>
        /// Inserts or updates every item with a null field list.
        /// </summary>
        public static Int32 InsertOrUpdateAll(  IOrm                  orm, 
                                                IList<Person2DepthChart>  items )
        {
            return InsertOrUpdateAll( orm, items, null );
        }

        public static Task<Int32> InsertOrUpdateAllAsync( IOrm                  orm, 
                                                          IList<Person2DepthChart>  items )
        {
            return InsertOrUpdateAllAsync( orm, items, null );
        }

        /// <summary>
        /// Turns the items into their RecordData and returns the Int32 reported by
        /// IOrm.InsertOrUpdateAll.
        /// </summary>
        public static Int32 InsertOrUpdateAll(  IOrm                        orm, 
                                                IList<Person2DepthChart>        items, 
                                                IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            return orm.InsertOrUpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        public static Task<Int32> InsertOrUpdateAllAsync( IOrm                        orm, 
                                                          IList<Person2DepthChart>        items, 
                                                          IEnumerable<Person2DepthChartFieldIndex>  fieldIndexes )
        {
            return orm.InsertOrUpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
        }

        #endregion InsertOrUpdateAll (overloads, sync: 2 of 4)

        #region DeleteAll (overloads, sync: 1 of 2)

        /// <summary>
        /// Deletes the given items by their RecordData. Unlike the other bulk operations, this one
        /// has no field-index overload.
        /// </summary>
        public static Int32 DeleteAll(  IOrm        orm, 
                                        IList<Person2DepthChart>  items )
        {
            return orm.DeleteAll( Utilities.ConvertAll( items, GetRecordData ) );
        }

        /// <summary>
        /// Async twin of DeleteAll. It converts the list, then returns the IOrm Task.
        /// </summary>
        public static Task<Int32> DeleteAllAsync( IOrm        orm, 
                                                  IList<Person2DepthChart>  items )
        {
            return orm.DeleteAllAsync( Utilities.ConvertAll( items, GetRecordData ) );
        }

        #endregion DeleteAll (overloads, sync: 1 of 2)

        #region Conversion Methods
        /// <summary>
        /// Converter passed to NullableConvertAll. It gives the numeric value of the enum member,
        /// and that number is what the ORM receives in place of the Person2DepthChartFieldIndex.
        /// </summary>
        private static Int32 CastFieldIndexToInt( Person2DepthChartFieldIndex index )
        {
            return (Int32) index;
        }

        /// <summary>
        /// Converter passed to ConvertAll in the bulk methods. It returns the item's RecordData
        /// property so that the ORM works on the records behind the typed items.
        /// </summary>
        private static RecordData GetRecordData( Person2DepthChart item )
        {
            return item.RecordData;
        }
        #endregion
    }
}
