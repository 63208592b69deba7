/*
 * Exposes the wrapped DBDatabase's Orm and advances the next-number counter in tblAutoNumber for
 * one AutoNumberType, with a conditional update that applies only while the stored value still
 * matches what the caller read.
 */
using DalneTor;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System;


namespace FenlaNor.AMS.DBStructures
{
    public sealed class AMSDataAccessDBHelper : INextNumberHelper
    {
        private DBDatabase _db;
        public AMSDataAccessDBHelper(DBDatabase db)
        {
            this._db = db;
        }

        public IOrm Orm
        {                         
            get 
            { 
                return this._db.Orm;
            }
        }

        public Boolean UpdateAutoNumber(int value, AutoNumberType type, int currentValue)
        {
            SqlBuilder sqlbuilder = this._db.CreateSqlBuilder();
            sqlbuilder.Append("UPDATE ").AppendName("tblAutoNumber").Append(" SET");
            sqlbuilder.Append(' ').AppendName(AutoNumberFieldIndex.fldNext).Append('=').AppendValue(value);
            sqlbuilder.Append(" WHERE ").AppendNameEqualsValue(AutoNumberFieldIndex.fldType, (int)type);
            // This check makes the update a compare-and-set. With currentValue 41 and value 42, if
            // the stored next value is no longer 41, no row matches and the method returns false.
            sqlbuilder.Append("   AND ").AppendNameEqualsValue(AutoNumberFieldIndex.fldNext, currentValue);
            return this._db.Execute(sqlbuilder.ToString()) != 0;
        }
    }
}
