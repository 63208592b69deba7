/*
 * Extension and static helpers that read and write QualifierValue records through an IOrm, with
 * each synchronous method paired with an async twin of the same shape. Every operation hands the
 * item's RecordData, or an array of them, to the matching IOrm call. Typed
 * QualifierValueFieldIndex sequences are turned into int ordinals by CastFieldIndexToInt before
 * they reach the ORM. Overloads without a field list pass null in its place. Find writes the
 * requested key into the item and selects, and when Select returns false it writes the previous
 * key back.
 */
using DalneTor.GameAnalysis.Core ;
using DalneTor.GameAnalysis.Metadata ;
using DalneTor.Metadata ;
using DalneTor.Utilities ;
using System ;
using System.Collections.Generic ;
using System.Diagnostics.CodeAnalysis ;
using System.IO ;
using System.Threading.Tasks ;
using CU = System.Globalization.CultureInfo ;

[module: SuppressMessage ( "StyleCop.CSharp.DocumentationRules" , "SA1603:DocumentationMustContainValidXml" , Justification = "Generated." ) ]

namespace DalneTor.GameAnalysis.Metadata
{
    public static class QualifierValueOrm
    {
        /// <summary>
        /// Passes null as fieldIndexes to the full Find overload, so the field choice is left to
        /// Select and the ORM.
        /// </summary>
        public static bool Find ( this QualifierValue item , IOrm orm , int qualifier , int value , bool mustBeFound )
        {
            return item.Find ( orm , qualifier , value , mustBeFound , null ) ; // call backup
        } // method

        /// <summary>
        /// Async counterpart of the short Find; it returns the full overload's task without
        /// awaiting it.
        /// </summary>
        public static Task < bool > FindAsync ( this QualifierValue item , IOrm orm , int qualifier , int value , bool mustBeFound )
        {
            return item.FindAsync ( orm , qualifier , value , mustBeFound , null ) ; // call backup
        } // method

        /// <summary>
        /// Select takes no key arguments and passes only item.RecordData to the ORM, so the key
        /// (Qualifier, Value) must be placed in the item before the lookup. For example, an item
        /// holding key (3, 7) asked to find (5, 9) ends with (5, 9) if Select returns true, and is
        /// set back to (3, 7) if Select returns false.
        /// </summary>
        public static bool Find ( this QualifierValue item , IOrm orm , int qualifier , int value , bool mustBeFound , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            // Save old key.

            int oldQualifier ;
            int oldValue ;

            // The current key is captured before SetKey overwrites it; without this, the restore
            // after a miss would have nothing to write back.
            item.GetKey ( out oldQualifier , out oldValue ) ;

            // Set key to find.

            item.SetKey ( qualifier , value ) ;

            // Call backup by using the key we now have and restore on failure.

            if ( item.Select ( orm , mustBeFound , fieldIndexes ) ) // call backup
                return true ;

            // The restore runs only on a false return; if Select throws, for instance with
            // mustBeFound set, the searched key stays in the item.
            item.SetKey ( oldQualifier , oldValue ) ;

            return false ;
        } // method

        /// <summary>
        /// Same save, set, select and restore sequence as Find, with SelectAsync awaited before the
        /// result is checked.
        /// </summary>
        public static async Task < bool > FindAsync ( this QualifierValue item , IOrm orm , int qualifier , int value , bool mustBeFound , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            // Save old key.

            int oldQualifier ;
            int oldValue ;

            item.GetKey ( out oldQualifier , out oldValue ) ;

            // Set key to find.

            item.SetKey ( qualifier , value ) ;

            // Call backup by using the key we now have and restore on failure.

            if ( await item.SelectAsync ( orm , mustBeFound , fieldIndexes ) ) // call backup
                return true ;

            // As in Find, this runs only when SelectAsync completes with false; a faulted task
            // skips the restore and leaves the searched key in place.
            item.SetKey ( oldQualifier , oldValue ) ;

            return false ;
        } // method

        /// <summary>
        /// Field-list-free Select: forwards null as fieldIndexes, and works with whatever key the
        /// item already holds.
        /// </summary>
        public static bool Select ( this QualifierValue item , IOrm orm , bool mustBeFound )
        {
            return item.Select ( orm , mustBeFound , null ) ; // call backup
        } // method

        public static Task < bool > SelectAsync ( this QualifierValue item , IOrm orm , bool mustBeFound )
        {
            return item.SelectAsync ( orm , mustBeFound , null ) ; // call backup
        } // method

        /// <summary>
        /// Passes the table name "QualifierValue" together with the record data. mustBeFound goes
        /// to the ORM unchanged, so what a missing row does with it set is decided there. The field
        /// list goes through NullableConvertAll with the enum-to-int cast.
        /// </summary>
        public static bool Select ( this QualifierValue item , IOrm orm , bool mustBeFound , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.Select ( item.RecordData , mustBeFound , "QualifierValue" , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static Task < bool > SelectAsync ( this QualifierValue item , IOrm orm , bool mustBeFound , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.SelectAsync ( item.RecordData , mustBeFound , "QualifierValue" , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        /// <summary>
        /// Inserts with no field list, forwarding null to the full AddNew overload.
        /// </summary>
        public static void AddNew ( this QualifierValue item , IOrm orm )
        {
            item.AddNew ( orm , null ) ; // call backup
        } // method

        public static Task AddNewAsync ( this QualifierValue item , IOrm orm )
        {
            return item.AddNewAsync ( orm , null ) ; // call backup
        } // method

        /// <summary>
        /// Insert gets the record data and the ordinal field list; unlike Update and
        /// InsertOrUpdate, this method returns no success flag to the caller.
        /// </summary>
        public static void AddNew ( this QualifierValue item , IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            orm.Insert ( item.RecordData , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        /// <summary>
        /// Awaits InsertAsync so the returned Task completes only after the ORM's insert does.
        /// </summary>
        public static async Task AddNewAsync ( this QualifierValue item , IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            await orm.InsertAsync ( item.RecordData , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static bool Update ( this QualifierValue item , IOrm orm )
        {
            return item.Update ( orm , null ) ; // call backup
        } // method

        public static Task < bool > UpdateAsync ( this QualifierValue item , IOrm orm )
        {
            return item.UpdateAsync ( orm , null ) ; // call backup
        } // method

        /// <summary>
        /// Returns the ORM's bool as is. With null from the short overload, the choice of columns
        /// is left to orm.Update.
        /// </summary>
        public static bool Update ( this QualifierValue item , IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.Update ( item.RecordData , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        /// <summary>
        /// Async form of Update; it returns the ORM's task directly rather than awaiting it.
        /// </summary>
        public static Task < bool > UpdateAsync ( this QualifierValue item , IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.UpdateAsync ( item.RecordData , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static bool InsertOrUpdate ( this QualifierValue item , IOrm orm )
        {
            return item.InsertOrUpdate ( orm , null ) ; // call backup
        } // method

        public static Task < bool > InsertOrUpdateAsync ( this QualifierValue item , IOrm orm )
        {
            return item.InsertOrUpdateAsync ( orm , null ) ; // call backup
        } // method

        /// <summary>
        /// Passes straight through to orm.InsertOrUpdate with the same record data and ordinal
        /// conversion, and returns its bool.
        /// </summary>
        public static bool InsertOrUpdate ( this QualifierValue item , IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.InsertOrUpdate ( item.RecordData , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static Task < bool > InsertOrUpdateAsync ( this QualifierValue item , IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.InsertOrUpdateAsync ( item.RecordData , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        /// <summary>
        /// Delete takes no field list; only the record data and mustSucceed reach the ORM.
        /// </summary>
        public static bool Delete ( this QualifierValue item , IOrm orm , bool mustSucceed )
        {
            return orm.Delete ( item.RecordData , mustSucceed ) ;
        } // method

        public static Task < bool > DeleteAsync ( this QualifierValue item , IOrm orm , bool mustSucceed )
        {
            return orm.DeleteAsync ( item.RecordData , mustSucceed ) ;
        } // method

        /// <summary>
        /// Builds a new QualifierValue that holds only the key, so a row can be deleted without
        /// loading it first. Fields other than the key keep whatever values a fresh instance starts
        /// with.
        /// </summary>
        public static bool Delete ( IOrm orm , int qualifier , int value , bool mustSucceed )
        {
            var item = new QualifierValue ( ) ;

            item.SetKey ( qualifier , value ) ;

            return item.Delete ( orm , mustSucceed ) ;
        } // method

        public static Task < bool > DeleteAsync ( IOrm orm , int qualifier , int value , bool mustSucceed )
        {
            var item = new QualifierValue ( ) ;

            item.SetKey ( qualifier , value ) ;

            return item.DeleteAsync ( orm , mustSucceed ) ;
        } // method

        /// <summary>
        /// Together with GetKey, this is where the two key parts map onto the Qualifier and Value
        /// properties, in that order. Find depends on this pair to save and restore the key.
        /// </summary>
        public static void SetKey ( this QualifierValue item , int qualifier , int value )
        {
            item.Qualifier = qualifier ;
            item.Value = value ;
        } // method

        public static void GetKey ( this QualifierValue item , out int qualifier , out int value )
        {
            qualifier = item.Qualifier ;
            value = item.Value ;
        } // method

        /// <summary>
        /// Forwards distinct as false to the full FindAll overload.
        /// </summary>
        public static QualifierValue [ ] FindAll ( IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes , string sqlCondition , IEnumerable < QualifierValueFieldIndex > orderByFieldIndexes , int topLimitCount )
        {
            return FindAll ( orm , fieldIndexes , sqlCondition , orderByFieldIndexes , topLimitCount , false ) ; // call backup
        } // method

        public static Task < QualifierValue [ ] > FindAllAsync ( IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes , string sqlCondition , IEnumerable < QualifierValueFieldIndex > orderByFieldIndexes , int topLimitCount )
        {
            return FindAllAsync ( orm , fieldIndexes , sqlCondition , orderByFieldIndexes , topLimitCount , false ) ; // call backup
        } // method

        /// <summary>
        /// Reads against QualifierValueMetadata.Invariant rather than a table-name string. Both the
        /// selected columns and the order-by columns go through the same ordinal cast, while
        /// sqlCondition and topLimitCount pass unchanged. Each returned record is wrapped by
        /// QualifierValue.Create, giving one element per record in the order the ORM returns them.
        /// </summary>
        public static QualifierValue [ ] FindAll ( IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes , string sqlCondition , IEnumerable < QualifierValueFieldIndex > orderByFieldIndexes , int topLimitCount , bool distinct )
        {
            return

                orm.ReadAll (
                    QualifierValueMetadata.Invariant ,
                    fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ,
                    sqlCondition ,
                    orderByFieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ,
                    topLimitCount ,
                    distinct
                    )

                .ConvertAll ( QualifierValue.Create )
                ;
        } // method

        /// <summary>
        /// The await is wrapped in parentheses so that ConvertAll applies to the awaited records,
        /// not to the task.
        /// </summary>
        public static async Task < QualifierValue [ ] > FindAllAsync ( IOrm orm , IEnumerable < QualifierValueFieldIndex > fieldIndexes , string sqlCondition , IEnumerable < QualifierValueFieldIndex > orderByFieldIndexes , int topLimitCount , bool distinct )
        {
            return

                ( await

                    orm.ReadAllAsync (
                        QualifierValueMetadata.Invariant ,
                        fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ,
                        sqlCondition ,
                        orderByFieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ,
                        topLimitCount ,
                        distinct
                        )
                )

                .ConvertAll ( QualifierValue.Create )
                ;
        } // method

        /// <summary>
        /// Forwards null as the field list to the full InsertAll overload.
        /// </summary>
        public static int InsertAll ( IOrm orm , IList < QualifierValue > items )
        {
            return InsertAll ( orm , items , null ) ; // call backup
        } // method

        public static Task < int > InsertAllAsync ( IOrm orm , IList < QualifierValue > items )
        {
            return InsertAllAsync ( orm , items , null ) ; // call backup
        } // method

        /// <summary>
        /// Projects each item to its RecordData with GetRecordData, keeping list order, and returns
        /// the ORM's int result unchanged.
        /// </summary>
        public static int InsertAll ( IOrm orm , IList < QualifierValue > items , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.InsertAll ( items.ConvertAll ( GetRecordData ) , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static Task < int > InsertAllAsync ( IOrm orm , IList < QualifierValue > items , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.InsertAllAsync ( items.ConvertAll ( GetRecordData ) , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static int UpdateAll ( IOrm orm , IList < QualifierValue > items )
        {
            return UpdateAll ( orm , items , null ) ; // call backup
        } // method

        public static Task < int > UpdateAllAsync ( IOrm orm , IList < QualifierValue > items )
        {
            return UpdateAllAsync ( orm , items , null ) ; // call backup
        } // method

        /// <summary>
        /// Same projection as InsertAll; the int returned comes from orm.UpdateAll.
        /// </summary>
        public static int UpdateAll ( IOrm orm , IList < QualifierValue > items , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.UpdateAll ( items.ConvertAll ( GetRecordData ) , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static Task < int > UpdateAllAsync ( IOrm orm , IList < QualifierValue > items , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.UpdateAllAsync ( items.ConvertAll ( GetRecordData ) , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static int InsertOrUpdateAll ( IOrm orm , IList < QualifierValue > items )
        {
            return InsertOrUpdateAll ( orm , items , null ) ; // call backup
        } // method

        public static Task < int > InsertOrUpdateAllAsync ( IOrm orm , IList < QualifierValue > items )
        {
            return InsertOrUpdateAllAsync ( orm , items , null ) ; // call backup
        } // method

        /// <summary>
        /// Same projection as InsertAll; the int returned comes from orm.InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll ( IOrm orm , IList < QualifierValue > items , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.InsertOrUpdateAll ( items.ConvertAll ( GetRecordData ) , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        public static Task < int > InsertOrUpdateAllAsync ( IOrm orm , IList < QualifierValue > items , IEnumerable < QualifierValueFieldIndex > fieldIndexes )
        {
            return orm.InsertOrUpdateAllAsync ( items.ConvertAll ( GetRecordData ) , fieldIndexes.NullableConvertAll ( CastFieldIndexToInt ) ) ;
        } // method

        /// <summary>
        /// Like Delete, this takes no field list; only the projected records go to the ORM.
        /// </summary>
        public static int DeleteAll ( IOrm orm , IList < QualifierValue > items )
        {
            return orm.DeleteAll ( items.ConvertAll ( GetRecordData ) ) ;
        } // method

        public static Task < int > DeleteAllAsync ( IOrm orm , IList < QualifierValue > items )
        {
            return orm.DeleteAllAsync ( items.ConvertAll ( GetRecordData ) ) ;
        } // method

        /// <summary>
        /// The ORM receives each enum member's numeric value as the field ordinal.
        /// </summary>
        private static int CastFieldIndexToInt ( QualifierValueFieldIndex index )
        {
            return ( int ) index ;
        } // method

        /// <summary>
        /// Used as a method group by the bulk helpers so that ConvertAll can project items to their
        /// records.
        /// </summary>
        private static RecordData GetRecordData ( QualifierValue item )
        {
            return item.RecordData ;
        } // method
    } // class
} // partial namespace
