/*
 * Supplies schema-changing and schema-reading services over one DBDatabase. SQL text is built with
 * the database's SqlBuilder, and the provider supplies everything that varies by dialect: type
 * names, default clauses, drop syntax, renames and schema queries. Creation and alteration methods
 * check their arguments, then either emit one statement or fall back to multi-step rebuilds. These
 * rebuilds are an add-copy-drop of a column, a copy into a new table followed by a rename, or, for
 * large exclusive file databases, a rebuild of the whole file through a temporary database.
 * Metadata methods open provider schema tables, read rows by column names such as TABLE_NAME and
 * COLUMN_NAME, and close them through CloseSchemaDataTable. Apart from the database reference no
 * state is kept, so every call reads the schema afresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Data.Common;
using DalneTor.Metadata;

namespace DalneTor.Data
{
    /// <summary>
    /// Data Definition Language (DDL) services are obtained as an instance of this type.
    /// </summary>
    public sealed class DBDataDefinition : IDBDataDefinition
    {
        // REMEMBER: avoid instance variables!
        private readonly DBDatabase _db;

        /// <param name="db">Database containing tables, etc.</param>
        public DBDataDefinition( DBDatabase db )
        {
            // The reference is stored without a check, so a null database fails at the first
            // method that uses it.
            _db = db;
        }

        #region Data Definition Language (DDL)

        /// <summary>
        /// Builds one CREATE TABLE statement. Each field adds its quoted name, the provider's type
        /// name, an optional NOT NULL and an optional default clause, and the provider's table
        /// suffix follows. For example, Id (int, not null, default 0) and Name (nullable string of
        /// 50) give CREATE TABLE T (Id &lt;int type&gt; NOT NULL &lt;default 0&gt;,Name &lt;string
        /// type&gt;) plus the suffix. Every field is validated before its SQL is appended, and
        /// nothing is executed until the whole text is complete.
        /// </summary>
        public void CreateTable( string tableName, IList<DBFieldDefinition> fields )
        {
            // An empty table name is reported with ArgumentNullException as well, the same as
            // null.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }
            if (fields == null)
            {
                throw new ArgumentNullException("fields");
            }

            SqlBuilder sql = _db.CreateSqlBuilder();

            sql.Append("CREATE TABLE ").AppendName(tableName);

            // With an empty field list no column list or parentheses are emitted at all, only
            // CREATE TABLE and the name.
            if ( fields.Count > 0 )
            {
                sql.Append( ' ' );
                // The separator starts as the opening parenthesis and becomes a comma after the
                // first field, so the list opens as "(A" and continues ",B" with no leading comma.
                char comma = '(';
                for ( int fieldIndex = 0; fieldIndex < fields.Count; ++fieldIndex )
                {
                    DBFieldDefinition fieldDefn = fields[fieldIndex];
                    if ( fieldDefn == null )
                    {
                        throw new ArgumentException( "Field index " + fieldIndex
                            + " is null", "fields" );
                    }

                    string fieldName = fieldDefn.Name;
                    // Rejects null, empty and names with leading or trailing whitespace;
                    // ValidateNewFieldName holds the rule.
                    if ( ! ValidateNewFieldName( fieldDefn.Name ) )
                    {
                        throw new ArgumentException( "Field index " + fieldIndex
                            + " name is invalid = " + fieldName, "fields" );
                    }
                    // Each field is compared with every earlier one, ignoring case, so Id and ID
                    // collide. A duplicate throws before any SQL reaches the database.
                    for ( int fi = 0; fi < fieldIndex; ++fi )
                    {
                        if ( string.Equals( fieldName, fields[fi].Name,
                            StringComparison.OrdinalIgnoreCase ) )
                        {
                            throw new ArgumentException( "Field index " + fieldIndex
                                + " name is duplicate = " + fieldName, "fields" );
                        }
                    }

                    // A missing type throws here; the type, nullability and length below are all
                    // read from it.
                    if ( fieldDefn.Type == null )
                    {
                        throw new ArgumentException( "Field index " + fieldIndex
                            + " type is null", "fields" );
                    }

                    // A non-nullable column must come with a default, because a default clause is
                    // always requested for NOT NULL columns below.
                    if ( ! fieldDefn.Type.IsNullable && fieldDefn.DefaultValue == null )
                    {
                        throw new ArgumentException( "Field index " + fieldIndex
                            + " default value is null", "fields" );
                    }

                    Type fieldType = fieldDefn.Type.Type;
                    bool isNullable = fieldDefn.Type.IsNullable;
                    int maxLength = fieldDefn.Type.MaxLength;
                    object defaultValue = fieldDefn.DefaultValue;
                    // When the database keeps booleans as strings, a Boolean column becomes a
                    // one-character string and its default is converted with CToYN. The SQL then
                    // declares a text column and a textual default.
                    if ( _db.BooleansAsStrings && fieldType == typeof( Boolean ) )
                    {
                        // change to YN textual implementation
                        fieldType = typeof( String );
                        maxLength = 1;
                        // The conversion runs for non-nullable columns, whose default the check
                        // above requires to be non-null, and for nullable columns with a real,
                        // non-DBNull default; nullable columns without one keep null.
                        if ( ! isNullable || ( defaultValue != null && ! DBNull.Value.Equals( defaultValue ) ) )
                        {
                            defaultValue = DBFormattingInternal.CToYN( (Boolean) defaultValue ).ToString();
                        }
                    }
                    
                    // The type name comes from the provider, so one .NET type maps to each
                    // dialect's own SQL; for the converted boolean the length passed is 1.
                    string fieldTypeName = _db.Provider.BuildTypeNameSql(fieldType, maxLength);
                    sql.Append(comma).AppendName(fieldName).Append(' ').Append(fieldTypeName);
                    // Here NOT NULL comes before the default clause, whereas AppendAddFieldToSql,
                    // used for ALTER TABLE ADD, writes them in the opposite order.
                    if ( ! isNullable )
                        sql.Append( " NOT NULL" );
                    // A default clause is requested for every non-nullable column and for nullable
                    // columns with a real default. The provider may return an empty string, and
                    // then nothing is appended.
                    if ( ! isNullable || ( defaultValue != null && ! DBNull.Value.Equals( defaultValue ) ) )
                    {
                        string defaultValueSql = _db.Provider.BuildDefaultClauseSql( tableName, fieldName, defaultValue, fieldType );
                        if ( ! string.IsNullOrEmpty( defaultValueSql ) )
                        {
                            sql.Append( ' ' ).Append( defaultValueSql );
                        }
                    }

                    // After the first field every later column is preceded by a comma.
                    comma = ',';
                }
                sql.Append( ')' );
            }

            // The suffix is appended right after the closing parenthesis with no space in between,
            // so any spacing must be part of the suffix itself.
            string tableSuffix = _db.Provider.CreateTableSuffix;
            if ( ! string.IsNullOrEmpty( tableSuffix ) )
                sql.Append( tableSuffix );

            _db.Execute(sql.ToString());
        }

        /// <summary>
        /// Only the arguments are checked here. The full statement, including what a null
        /// primaryKeyName turns into, is built by the provider.
        /// </summary>
        public void CreatePrimaryKey( string tableName, string primaryKeyName, IList<string> fieldNames )
        {
            if ( string.IsNullOrEmpty( tableName ) )
                throw new ArgumentNullException( "tableName" );
            if ( fieldNames == null )
                throw new ArgumentNullException( "fieldNames" );
            // A primary key needs at least one column, so an empty list is rejected before the
            // provider is called.
            if ( fieldNames.Count <= 0 )
                throw new ArgumentException( "Invalid field count = " + fieldNames.Count, "fieldNames" );

            string sql = _db.Provider.BuildCreatePrimaryKeySql( tableName, primaryKeyName, fieldNames );
            _db.Execute( sql );
        }

        /// <summary>
        /// Emits CREATE INDEX name ON table (keys), optionally followed by an INCLUDE list and a
        /// FILLFACTOR option. Each optional part is left out when the provider reports no support
        /// for it, so one call works on every provider, only with fewer features.
        /// </summary>
        public void CreateIndex( string tableName, string indexName, IList<string> keyFieldNames, IList<string> includeFieldNames, int fillFactor )
        {
            if ( string.IsNullOrEmpty( tableName ) )
                throw new ArgumentNullException( "tableName" );
            if ( string.IsNullOrEmpty( indexName ) )
                throw new ArgumentNullException( "indexName" );
            if ( keyFieldNames == null )
                throw new ArgumentNullException( "keyFieldNames" );
            if ( keyFieldNames.Count <= 0 )
                throw new ArgumentException( "Invalid key field count = " + keyFieldNames.Count, "keyFieldNames" );

            SqlBuilder sql = _db.CreateSqlBuilder();

            // The index name is written bare after CREATE INDEX, with no schema or table
            // qualifier.
            sql.Append("CREATE INDEX ").AppendName(indexName);
            sql.Append(" ON ").AppendName(tableName).Append(' ');
            char comma;
            comma = '(';
            for ( int p = 0; p < keyFieldNames.Count; ++p ) 
            {
                // Key columns are quoted one by one through AppendName in the order given, which
                // sets the key order of the index.
                sql.Append(comma).AppendName(keyFieldNames[p]);
                comma = ',';
            }
            sql.Append( ')' );

            // A null or empty include list, or a provider without include support, adds nothing,
            // and no error is raised.
            if ( includeFieldNames != null
            && includeFieldNames.Count > 0
            && _db.Provider.SupportsIndexIncludeFields )
            {
                sql.Append(" INCLUDE ");
                comma = '(';
                for ( int p = 0; p < includeFieldNames.Count; ++p ) 
                {
                    sql.Append(comma).AppendName(includeFieldNames[p]);
                    comma = ',';
                }
                sql.Append( ')' );
            }

            // Only fill factors from 1 to 99 are written. A value of 0, which the rebuild paths in
            // this class pass, or 100 and above leaves the server default; for example 80 gives
            // WITH (FILLFACTOR = 80).
            if ( fillFactor > 0 && fillFactor < 100
            && _db.Provider.SupportsIndexFillFactor )
            {
                sql.Append( " WITH (FILLFACTOR = " )
                    .AppendValue( fillFactor )
                    .Append( ')' );
            }

            _db.Execute(sql.ToString());
        }

        /// <summary>
        /// Drops and adds columns in one call. It validates the new names, then chooses between
        /// altering in place (drop, then add) and rebuilding the whole database file through a
        /// temporary copy. The rebuild is chosen only for an exclusively opened file database whose
        /// file exceeds 60% of the provider's maximum size and whose table has at least a computed
        /// number of rows.
        /// </summary>
        public void AlterTable( string tableName, IList<string> fieldNamesToDrop, IList<DBFieldDefinition> fieldsToAdd )
        {
            if ( string.IsNullOrEmpty( tableName ) )
                throw new ArgumentNullException( "tableName" );
            if ( fieldNamesToDrop == null )
                throw new ArgumentNullException( "fieldNamesToDrop" );
            if ( fieldsToAdd == null )
                throw new ArgumentNullException( "fieldsToAdd" );

            // When both lists are empty the method returns before any schema query or SQL runs.
            if ( fieldNamesToDrop.Count == 0 && fieldsToAdd.Count == 0 )
                return;

            // Entries of fieldsToAdd are not null-checked; a null entry fails as soon as its Name
            // is read.
            for ( int i = 0; i < fieldsToAdd.Count; ++i )
            {
                string addFieldName = fieldsToAdd[i].Name;
                // Null and empty names fail here too, even though the message speaks only of
                // whitespace.
                if ( ! ValidateNewFieldName( addFieldName ) )
                {
                    throw new ArgumentException( "Field names must neither start nor end with whitespace",
                        "fieldsToAdd" );
                }
                // Each added name is compared with the earlier added names, ignoring case, so two
                // entries named Qty and QTY throw.
                for ( int j = 0; j < i; ++j )
                {
                    if ( string.Equals( addFieldName,
                        fieldsToAdd[j].Name,
                        StringComparison.OrdinalIgnoreCase ) )
                    {
                        throw new ArgumentException( "Duplicate field name = " + addFieldName, "fieldsToAdd" );
                    }
                }
            }

            // The default is the in-place path; only the sizing test below can switch to the
            // temporary-database path.
            bool viaTemporaryDB = false;
            string filePath = _db.FileName;
            // The rebuild replaces the file on disk, so it is considered only for a file-backed
            // database opened with exclusive access.
            if ( string.IsNullOrEmpty( filePath ) == false
            && _db.IsExclusive )
            {
                long maxDbSize = _db.Provider.MaxDatabaseSize;
                // A provider maximum of zero or less means no size limit is known, and the rebuild
                // is then never considered.
                if ( maxDbSize > 0 )
                {
                    // transferring all rows takes twice as much disk space,
                    // so we try to decide whether the tradeoff is worthwhile
                    long dbSize = -1;
                    // If the file length cannot be read, dbSize stays -1, which fails the 60% test
                    // and keeps the in-place path.
                    try { dbSize = new FileInfo( filePath ).Length; }
                    catch ( Exception ) { }
                    // For example, a maximum of 4,000,000,000 bytes gives a threshold of
                    // 2,400,000,000. The multiplication comes before the division, so integer
                    // truncation happens only once.
                    if ( dbSize > ( maxDbSize * 6 / 10 ) )
                    {
                        SqlBuilder sql = _db.CreateSqlBuilder();
                        string rowcountFieldName = null;
                        long rowSize = 0;
                        // All column definitions of the table are read to estimate a worst-case
                        // row size in bytes.
                        DBFieldDefinition[] fields = _db.GetTableFieldDefinitions(tableName,
                            null // all fields
                            );
                        if ( fields.Length > 0 )
                        {
                            // The first column is the one selected when counting rows; only the
                            // number of rows read matters, not the values.
                            rowcountFieldName = fields[0].Name;
                            foreach ( DBFieldDefinition field in fields )
                            {
                                // Per-type estimates are 1 byte for bool and byte, 2 for short, 4
                                // for int and float, 8 for long, double and DateTime, and 16 for
                                // Guid. For example, columns int, DateTime and string(50) give 4 +
                                // 8 + 100 = 112 bytes.
                                Type fieldType = field.Type.Type;
                                if ( fieldType == typeof( bool ) )
                                {
                                    rowSize += 1;
                                }
                                else if ( fieldType == typeof( byte ) )
                                {
                                    rowSize += 1;
                                }
                                else if ( fieldType == typeof( short ) )
                                {
                                    rowSize += 2;
                                }
                                else if ( fieldType == typeof( int ) )
                                {
                                    rowSize += 4;
                                }
                                else if ( fieldType == typeof( long ) )
                                {
                                    rowSize += 8;
                                }
                                else if ( fieldType == typeof( float ) )
                                {
                                    rowSize += 4;
                                }
                                else if ( fieldType == typeof( double ) )
                                {
                                    rowSize += 8;
                                }
                                else if ( fieldType == typeof( string ) ) 
                                {
                                    // Bounded strings count two bytes per character, and unbounded
                                    // ones (MaxLength 0 or less) a fixed 2048 bytes.
                                    if ( field.Type.MaxLength > 0 )
                                        rowSize += (2*field.Type.MaxLength);    // max length for VARCHAR or NVARCHAR
                                    else
                                        rowSize += 1024 * 2;    // Reasonable guess for unbounded VARCHAR or NVARCHAR
                                }
                                else if ( fieldType == typeof( DateTime ) ) 
                                {
                                    rowSize += 8;   
                                }
                                else if ( fieldType == typeof( byte[] ) ) 
                                {
                                    // Bounded binary columns count one byte per unit of MaxLength,
                                    // and unbounded ones a fixed 2048 bytes.
                                    if ( field.Type.MaxLength > 0 )
                                        rowSize += field.Type.MaxLength;    // max length for VARBINARY
                                    else
                                        rowSize += 1024 * 2;    // Reasonable guess for unbounded VARBINARY
                                }
                                else if ( fieldType == typeof( Guid ) ) 
                                {
                                    rowSize += 16;
                                }
                                else
                                {
                                    // including Decimal, Object, etc.
                                    if ( field.Type.MaxLength > 0 )
                                        rowSize += field.Type.MaxLength;    // bounded size for something else, probably string
                                    else
                                        rowSize += 16;    // Wild guess for something else, probably unbounded string
                                }
                            }
                        }
                        // A table with no columns leaves rowSize at zero and rowcountFieldName
                        // null, so the count is skipped and the in-place path stays.
                        if ( rowSize > 0 && string.IsNullOrEmpty( rowcountFieldName ) == false )
                        {
                            // The row threshold is 30% of the maximum divided by the estimated row
                            // size. For example, a 4,000,000,000-byte limit and 112-byte rows give
                            // 1,200,000,000 / 112 = 10,714,285 rows.
                            long maxRows = ( maxDbSize * 3 / 10 ) / rowSize;
                            // The count runs only when the threshold is at most one million rows.
                            // Above that, as in the 10,714,285 example, the in-place path is kept
                            // without reading any rows.
                            if ( maxRows <= 1000000 )
                            {
                                // Clears the builder created above, which has not been used yet.
                                sql.Length = 0;
                                sql.Append( "SELECT " );
                                // The provider may supply a TOP N prefix, a LIMIT N suffix, or
                                // neither. Either one caps the query at maxRows rows, so the
                                // database need not return the whole table.
                                string top1Sql = _db.Provider.BuildTopNSql(unchecked((int)maxRows));
                                if ( string.IsNullOrEmpty( top1Sql ) == false )
                                    sql.Append( top1Sql ).Append( ' ' );
                                sql.AppendName(rowcountFieldName);
                                sql.Append( "  FROM " ).AppendName(tableName);
                                string limit1Sql = _db.Provider.BuildLimitNSql(unchecked((int)maxRows));
                                if ( string.IsNullOrEmpty( limit1Sql ) == false )
                                    sql.Append( ' ' ).Append( limit1Sql );

                                // Rows are counted on the client side. Reaching maxRows proves the
                                // table is at least that large, so the rebuild is chosen and
                                // reading stops early.
                                int rowCount = 0;
                                // The reader is disposed by the using block even when the loop
                                // breaks early.
                                using ( DbDataReader rdr = _db.OpenDataReader( sql.ToString() ) )
                                {
                                    while ( rdr.Read() )
                                    {
                                        ++rowCount;
                                        if ( rowCount >= maxRows )
                                        {
                                            viaTemporaryDB = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The rebuild path validates table and column existence itself; the in-place path
            // leaves such errors to the database or to DropTableFields.
            if ( viaTemporaryDB )
            {
                AlterTableViaTemporaryDB( tableName, fieldNamesToDrop, fieldsToAdd );
            }
            else
            {
                // Direct in-database alteration is faster, so we prefer it
                DropTableFields( tableName, fieldNamesToDrop );
                // Adds come after the drops, so a column named in both lists is removed before
                // being re-created. Passing true lets providers that need it fill the existing
                // rows with each new default.
                AddTableFields( tableName, fieldsToAdd, true );
            }
        }

        /// <summary>
        /// Rebuilds the entire database file. It creates a new file beside the original and
        /// recreates every table, the altered one with its new column set, then copies all rows,
        /// constraints and indexes. Afterwards it closes both databases, deletes the original,
        /// moves the new file into its place and reopens it with the saved open parameters. Unlike
        /// the in-place path, it first checks that the table and each dropped column exist and that
        /// no added column does.
        /// </summary>
        private void AlterTableViaTemporaryDB( string tableNameToAlter, IList<string> fieldNamesToDrop, IList<DBFieldDefinition> fieldsToAdd )
        {
            // Every table, not only the altered one, must be recreated in the new file, so all
            // names are fetched first.
            string[] allTableNames = GetTableNames();
            bool tableNameToAlterFound = false;
            foreach ( string tableName in allTableNames )
            {
                if ( string.Equals( tableName, tableNameToAlter, StringComparison.OrdinalIgnoreCase ) )
                {
                    tableNameToAlterFound = true;
                    break;
                }
            }
            // The table is matched ignoring case; if it is absent, nothing has been created yet
            // when the exception is thrown.
            if ( tableNameToAlterFound == false )
                throw new ArgumentOutOfRangeException( "tableNameToAlter",
                    "Table not found = " + tableNameToAlter );

            string[] allFieldNames = GetTableFieldNames(tableNameToAlter);
            // Each name to drop must match a current column, ignoring case; otherwise
            // ArgumentOutOfRangeException is thrown before any file is created.
            foreach ( string fieldNameToDrop in fieldNamesToDrop )
            {
                bool found = false;
                foreach( string fieldName in allFieldNames )
                {
                    if ( string.Equals( fieldName, fieldNameToDrop, StringComparison.OrdinalIgnoreCase ) )
                    {
                        found = true;
                        break;
                    }
                }
                if ( found == false )
                    throw new ArgumentOutOfRangeException( "fieldNamesToDrop",
                        "Field not found in " + tableNameToAlter + " = " + fieldNameToDrop );
            }
            // An added column may not share a name with any current column, not even one listed
            // for dropping in the same call.
            foreach ( DBFieldDefinition fieldToAdd in fieldsToAdd )
            {
                foreach( string fieldName in allFieldNames )
                {
                    if ( string.Equals( fieldName, fieldToAdd.Name, StringComparison.OrdinalIgnoreCase) )
                        throw new ArgumentOutOfRangeException( "fieldsToAdd",
                            "Field already found in " + tableNameToAlter + " = " + fieldToAdd.Name );
                }
            }

            // The file path needs a directory part for Path.Combine below. The temporary file goes
            // into the same directory, so the final File.Move stays within one folder.
            string filePath = _db.FileName;

            Random rand = new Random();
            // The temporary name is the original base name plus _Temp, four digits and the
            // original extension; for example Data.db becomes Data_Temp0042.db.
            string tmpName, fileBase = Path.Combine( Path.GetDirectoryName( filePath ), Path.GetFileNameWithoutExtension( filePath ) + "_Temp" ), fileExt = Path.GetExtension( filePath );
            do
            {
                // Random numbers from 0 to 9999 are formatted to exactly four digits with the
                // invariant culture, and the loop repeats while a file of that name exists.
                int randNum = rand.Next( 0, 10000 );
                tmpName = fileBase + randNum.ToString( "0000", CultureInfo.InvariantCulture ) + fileExt;
            } while ( File.Exists( tmpName ) );

            // Must close and later re-open the file and preserve exclusive mode, page size, etc.
            DBDatabaseOpenDBParams openDBParams = _db.GetOpenDBParams();

            // Only the first saved password is used, both to create and to open the temporary
            // file. With no passwords, null is passed.
            DBPassword password = null;
            if ( openDBParams.Passwords != null && openDBParams.Passwords.Count > 0 )
                password = openDBParams.Passwords[0];

            // Create an empty database with all and only desired tables, constraints, and indexes
            //
            openDBParams.Provider.CreateDatabase( tmpName, password );

            DBDatabase tmpDB = new DBDatabase();
            // The new file is opened through the same provider as the original, with the single
            // chosen password.
            tmpDB.OpenDB( openDBParams.Provider, tmpName, new[] { password }, true, false );

            // Tables are handled one at a time: create the table, copy its rows inside a
            // transaction, then copy its constraints and indexes.
            for ( int t = 0; t < allTableNames.Length; ++t )
            {
                string tableName = allTableNames[t];
                // Definitions are always read from the original database, which stays open until
                // every table is copied.
                DBFieldDefinition[] fieldDefns = GetTableFieldDefinitions(tableName, null);

                DBFieldDefinition[] targetFieldDefns;
                if ( string.Equals( tableName, tableNameToAlter, StringComparison.OrdinalIgnoreCase ) )
                {
                    // The array is sized for the case where nothing is dropped, then trimmed to ti
                    // by Array.Resize. For example, 5 current columns with 1 dropped and 2 added
                    // give an array of 7, ti ends at 6, and the array is resized to 6.
                    targetFieldDefns = new DBFieldDefinition[fieldDefns.Length + fieldsToAdd.Count];
                    int ti = 0;
                    foreach ( DBFieldDefinition fieldDefn in fieldDefns )
                    {
                        // A column is kept unless its name matches, ignoring case, one of the
                        // names to drop; kept columns stay in their original order.
                        bool dropIt = false;
                        foreach ( string fieldNameToDrop in fieldNamesToDrop )
                        {
                            if ( string.Equals( fieldDefn.Name, fieldNameToDrop, StringComparison.OrdinalIgnoreCase ) )
                            {
                                dropIt = true;
                                break;
                            }
                        }
                        if ( dropIt == false )
                        {
                            targetFieldDefns[ti] = fieldDefn;
                            ++ti;
                        }
                    }

                    // Each added field replaces a kept field of the same name, or else is appended
                    // after the kept fields and raises ti.
                    foreach ( DBFieldDefinition fieldToAdd in fieldsToAdd )
                    {
                        int j = 0;
                        for ( ; j < ti; ++j )
                        {
                            if ( string.Equals( targetFieldDefns[j].Name, fieldToAdd.Name, StringComparison.OrdinalIgnoreCase ) == true )
                                break;
                        }
                        if ( j >= ti )
                        {
                            j = ti;
                            ++ti;
                        }
                        targetFieldDefns[j] = fieldToAdd;
                    }

                    // After trimming, the array holds exactly the kept columns followed by the
                    // added ones.
                    Array.Resize( ref targetFieldDefns, ti );
                }
                else
                {
                    // Every other table is recreated with its definitions unchanged.
                    targetFieldDefns = fieldDefns;
                }

                // The table is created in the new database before any rows are copied, and its
                // constraints and indexes are added only afterwards.
                tmpDB.CreateTable(tableName, targetFieldDefns);

                {
                    DbTransaction tx = null;
                    try
                    {
                        // A global transaction makes the copy go faster
                        tx = tmpDB.AcquireConnection().BeginTransaction();

                        // Copy active data
                        //
                        SqlBuilder sql = _db.CreateSqlBuilder();
                        // Reading uses the original database's builder, command and connection,
                        // while all writes go to tmpDB under tx.
                        sql.Length = 0;
                        sql.Append( "SELECT *" );
                        sql.Append( "  FROM " ).AppendName(tableName);
                        // The SELECT * command is bound to an acquired connection of the source
                        // database, which is released after the copy.
                        using ( DbCommand cmd = _db.CreateCommandFromSql( sql.ToString(), null ) )
                        {
                            cmd.Connection = _db.AcquireConnection();
                            // targetFieldDefns tells the copy which columns the destination table
                            // has, so the dropped columns returned by SELECT * are not among them.
                            DBTransfer.CopyRows( _db, tmpDB, tableName, targetFieldDefns, cmd, tx, null ); // all rows
                            // If CopyRows throws, this release is not reached. The finally block
                            // below still commits and disposes the transaction before the
                            // exception continues.
                            _db.ReleaseConnection( cmd.Connection );
                        }
                    }
                    finally
                    {
                        // Commits whatever was written, then releases the temporary database's
                        // connection that carried the transaction.
                        if ( tx != null )
                        {
                            // The connection is captured before Commit and Dispose, because the
                            // transaction may no longer expose it afterwards and it is needed for
                            // the release.
                            DbConnection connectionUsed = tx.Connection;
                            tx.Commit();
                            tx.Dispose();
                            tx = null;
                            if ( connectionUsed != null )
                            {
                                tmpDB.ReleaseConnection( connectionUsed );
                                connectionUsed = null;
                            }
                        }
                    }

                    // Integrity constraints should all apply after data is copied;
                    // however these operations require excessive time with no data
                    //
                    DBTransfer.CopyConstraintsAndIndexes( _db, tmpDB, tableName, fieldNamesToDrop );
                }
            }

            // Re-open database file with exclusive access
            tmpDB.CloseDB();
            // Both databases are closed before the file swap, so the original's handle is released
            // before its file is deleted.
            tmpDB = null;
            _db.CloseDB();
            FileInfo fileInfo_db = new FileInfo( filePath );
            // A read-only file could not be deleted, so that flag is cleared first.
            if ( fileInfo_db.IsReadOnly )
                fileInfo_db.IsReadOnly = false;
            fileInfo_db.Delete();
            fileInfo_db = null;
            // Between Delete and Move, no database file exists at the original path.
            File.Move( tmpName, filePath );

            // Reopening with the parameters saved before the rebuild restores exclusive mode and
            // the other open options on the replaced file.
            _db.OpenDB( openDBParams );
        }

        /// <remarks>Should normally setDefaultValue to true when altering a table;
        /// although this is not useful when creating a table because that must be done before
        /// any data is present.</remarks>
        private void AddTableFields( string tableName, IList<DBFieldDefinition> fields, bool setDefaultValue )
        {
            // An empty list issues no SQL at all.
            if ( fields.Count == 0 )
                return;

            // native adaptation
            IList<DBFieldDefinition> fields2;
            // With booleans stored as strings, each field is normalized in two steps. A
            // one-character string with a Y or N default is first turned back into a Boolean
            // field, and then every Boolean field becomes a one-character string with a CToYN
            // default. A one-character string with any other default is passed through as given.
            if ( _db.BooleansAsStrings )
            {
                // local fix
                fields2 = new DBFieldDefinition[fields.Count];
                for ( int f = 0; f < fields.Count; ++f )
                {
                    DBFieldDefinition field = fields[f];
                    // upward conversion for bool
                    if ( field.Type.Type == typeof( String )
                        && field.Type.MaxLength == 1 )
                    {
                        // A null default gives a null string here, which matches neither Y nor N,
                        // so the field is left as a string.
                        String oldDefaultValueStr = field.DefaultValue != null ? field.DefaultValue.ToString() : null;
                        if ( string.Equals( oldDefaultValueStr, "Y" ) || string.Equals( oldDefaultValueStr, "N" ) )
                        {
                            Boolean newDefaultValueBool;
                            DBFormattingInternal.TryParseBoolean( oldDefaultValueStr, out newDefaultValueBool );
                            // The rebuilt Boolean definition keeps the name and nullability, has
                            // MaxLength 0 and takes the parsed default.
                            field = new DBFieldDefinition( field.Name,
                                new DBDataType( typeof( Boolean ), 0, field.Type.IsNullable ),
                                newDefaultValueBool );
                        }
                    }
                    // downward conversion for bool
                    if ( field.Type.Type == typeof( Boolean ) )
                    {
                        object newDefaultValue = field.DefaultValue;
                        // Non-nullable columns and real defaults are converted; a nullable column
                        // whose default is null or DBNull keeps it unchanged.
                        if ( ! field.Type.IsNullable || ( newDefaultValue != null && ! DBNull.Value.Equals( newDefaultValue ) ) )
                            newDefaultValue = DBFormattingInternal.CToYN( (Boolean) newDefaultValue ).ToString();
                        field = new DBFieldDefinition( field.Name,
                            new DBDataType( typeof( String ), 1, field.Type.IsNullable ),
                            newDefaultValue );
                    }
                    // The converted copies go into a new array, so the caller's list is never
                    // modified.
                    fields2[f] = field;
                }
            }
            else
            {
                // native implementation; share list reference
                fields2 = fields;
            }

            SqlBuilder sql = _db.CreateSqlBuilder();
            IDBProvider provider = _db.Provider;

            // When the provider allows several columns in one ADD, a single ALTER TABLE ... ADD
            // a,b,c statement is used; otherwise each column gets its own statement.
            if ( provider.SupportsAlterTableAddColumnMulti )
            {
                sql.Length = 0;
                sql.Append( "ALTER TABLE " ).AppendName(tableName).Append( " ADD" );
                // The separator starts as a space, so the first column follows ADD with one space
                // and later ones are comma-separated.
                char comma = ' ';
                foreach ( DBFieldDefinition field in fields2 )
                {
                    sql.Append( comma );
                    AppendAddFieldToSql( sql, provider, tableName, field );
                    comma = ',';
                }
                _db.Execute( sql.ToString() );
            }
            else
            {
                foreach ( DBFieldDefinition field in fields2 )
                {
                    // The builder is reused, and its length is reset before each statement.
                    sql.Length = 0;
                    // Note: in MS Access the column keyword is not accepted
                    sql.Append( "ALTER TABLE " ).AppendName(tableName).Append( " ADD " );
                    AppendAddFieldToSql( sql, provider, tableName, field );
                    _db.Execute( sql.ToString() );
                }
            }

            // For providers flagged MustSetDefaultValueAfterAddColumn, one UPDATE with no WHERE
            // clause writes each added column's default into every existing row, for example
            // UPDATE T SET Active=<1> for a default of 1.
            if ( setDefaultValue && provider.MustSetDefaultValueAfterAddColumn )
            {
                sql.Length = 0;
                sql.Append( "UPDATE " ).AppendName(tableName).Append(" SET");
                char comma = ' ';
                foreach ( DBFieldDefinition field in fields2 )
                {
                    sql.Append( comma );
                    sql.AppendName( field.Name );
                    sql.Append( '=' );
                    // The value is formatted with the field's declared type, so a boolean already
                    // converted to a string is written as its textual default.
                    sql.AppendValue( field.DefaultValue, field.Type.Type );
                    comma = ',';
                }
                _db.Execute( sql.ToString() );
            }
        }

        /// <summary>
        /// Writes one column clause for ALTER TABLE ADD: the quoted name, the type, an optional
        /// default and then NOT NULL. Unlike CreateTable, it does no boolean-as-string mapping
        /// itself; AddTableFields does that beforehand.
        /// </summary>
        private static void AppendAddFieldToSql( SqlBuilder sql, IDBProvider provider, string tableName, DBFieldDefinition field )
        {
            string fieldTypeSql = provider.BuildTypeNameSql(field.Type.Type, field.Type.MaxLength);
            sql.AppendName(field.Name).Append(' ').Append(fieldTypeSql);

            // A default clause is requested for non-nullable columns and for real defaults, and it
            // is appended only if the provider returns text.
            if ( ! field.Type.IsNullable || ( field.DefaultValue != null && ! DBNull.Value.Equals( field.DefaultValue ) ) )
            {
                string defOpt = provider.BuildDefaultClauseSql(tableName, field.Name, field.DefaultValue, field.Type.Type);
                if ( ! string.IsNullOrEmpty( defOpt ) )
                {
                    sql.Append( ' ' ).Append( defOpt );
                }
            }

            if ( ! field.Type.IsNullable )
            {
                sql.Append( " NOT NULL" );
            }
        }

        /// <summary>
        /// Drops columns after first dropping every constraint and index that mentions them. When
        /// the provider cannot drop columns, the table is rebuilt without them through a copy under
        /// a temporary name.
        /// </summary>
        private void DropTableFields( string tableName, IList<string> fieldNames )
        {
            if ( fieldNames.Count == 0 )
                return;

            DBConstraintOrIndexInfo[] constraints, indexes;
            string restrictToFieldName = null;      // simplify problem for single field
            if ( fieldNames.Count == 1 )
                restrictToFieldName = fieldNames[0];
            // For a single field the provider filters by that column. For several fields, every
            // constraint and index of the table is read and then filtered per field below.
            GetConstraintsAndIndexes(null, tableName, restrictToFieldName, out constraints, out indexes );

            // Names are collected once each, ignoring case, so an index covering two dropped
            // columns is dropped only once.
            List<string> dropConstraints = new List<string>(), dropIndexes = new List<string>();
            foreach ( string fieldName in fieldNames )
            {
                DBConstraintOrIndexInfo[] relevantConstraints, relevantIndexes;
                if ( fieldNames.Count == 1 )
                {
                    relevantConstraints = constraints;
                    relevantIndexes = indexes;
                }
                else
                {
                    // if multiple fields being dropped simultaneously,
                    // then the query above pulls back all, so we must isolate the ones for this single field
                    relevantConstraints = Array.FindAll( constraints,
                        constraint => GetConstraintOrIndexMentionsField( constraint, fieldName ) );
                    // Each field's relevant entries are those listing it among their key or
                    // include columns.
                    relevantIndexes = Array.FindAll( indexes,
                        index => GetConstraintOrIndexMentionsField( index, fieldName ) );
                }

                foreach ( DBConstraintOrIndexInfo constraint in relevantConstraints )
                {
                    if ( ! dropConstraints.Exists( name => string.Equals( constraint.Name, name, StringComparison.OrdinalIgnoreCase ) ) )
                    {
                        dropConstraints.Add( constraint.Name );
                    }
                }

                foreach ( DBConstraintOrIndexInfo index in relevantIndexes )
                {
                    if ( ! dropIndexes.Exists( name => string.Equals( index.Name, name, StringComparison.OrdinalIgnoreCase ) ) )
                    {
                        dropIndexes.Add( index.Name );
                    }
                }
            }

            // Constraints and indexes are removed before the columns they reference. An index over
            // a dropped column and a kept one is dropped entirely and is not recreated here.
            DropConstraints(tableName, dropConstraints);
            DropIndexes(tableName, dropIndexes);

            if ( _db.Provider.SupportsAlterTableDropColumn )
            {
                SqlBuilder sql = _db.CreateSqlBuilder();

                // With multi-column support, a single ALTER TABLE ... DROP COLUMN a,b statement is
                // used; otherwise there is one statement per column.
                if ( _db.Provider.SupportsAlterTableDropColumnMulti )
                {
                    sql.Append( "ALTER TABLE " ).AppendName(tableName)
                        .Append( " DROP COLUMN" );
                    char comma = ' ';
                    foreach ( string fieldName in fieldNames )
                    {
                        sql.Append( comma ).AppendName(fieldName);
                        comma = ',';
                    }
                    _db.Execute( sql.ToString() );
                }
                else
                {
                    foreach ( string fieldName in fieldNames )
                    {
                        // Note: in MS Access the column keyword is not accepted
                        sql.Length = 0;
                        sql.Append( "ALTER TABLE " ).AppendName(tableName)
                            .Append( " DROP COLUMN " ).AppendName(fieldName);
                        _db.Execute( sql.ToString() );
                    }
                }
            }
            else
            {
                // Can't directly drop a column, so we must do this via a temporary table

                string[] fieldNamesRemaining = GetTableFieldNames(tableName);
                // Each dropped name is removed from the current list by shifting later entries
                // left and shrinking the array by one, which keeps the column order. A name that
                // is not found throws before the table is rebuilt.
                for ( int j = 0; j < fieldNames.Count; ++j )
                {
                    bool found = false;
                    string fieldNameToDrop = fieldNames[j];
                    for ( int i = 0; i < fieldNamesRemaining.Length; ++i )
                    {
                        if ( string.Equals( fieldNamesRemaining[i], fieldNameToDrop, StringComparison.OrdinalIgnoreCase ) )
                        {
                            // For example, with remaining [A,B,C,D] and B dropped, C and D shift
                            // into positions 1 and 2, and the array then shrinks to [A,C,D].
                            Array.Copy(fieldNamesRemaining, i + 1, fieldNamesRemaining, i, fieldNamesRemaining.Length - i - 1);
                            Array.Resize(ref fieldNamesRemaining, fieldNamesRemaining.Length - 1);
                            found = true;
                            break;
                        }
                    }
                    if ( found == false )
                        throw new ArgumentOutOfRangeException( "fieldName", 
                            "Field not found in " + tableName + " = " + fieldNameToDrop );
                }

                // Definitions are read only for the remaining columns, in their remaining order.
                DBFieldDefinition[] fieldDefns = GetTableFieldDefinitions(tableName, fieldNamesRemaining);

                // A leftover table with the _Temp name is dropped first, so creating the copy
                // cannot collide with it.
                string tmpTableName = tableName + "_Temp";
                if ( CheckTableExists( tmpTableName ) )
                {
                    DropTable( tmpTableName );
                }

                // Add temp table that contains all fields from prior table
                AlterTableNameByAddCopyDrop( tableName, tmpTableName, fieldDefns, -1 );

                // Add yet another table that contains all and only fields for the new table
                AlterTableName( tmpTableName, tableName, fieldDefns );
            }
        }

        /// <summary>
        /// True when the field appears among the key columns or the include columns, ignoring case.
        /// </summary>
        private static bool GetConstraintOrIndexMentionsField( DBConstraintOrIndexInfo constraintOrIndex, string fieldName )
        {
            return IListIndexOf( constraintOrIndex.KeyColumnNames, fieldName, StringComparer.OrdinalIgnoreCase ) >= 0
                || IListIndexOf( constraintOrIndex.IncludeColumnNames, fieldName, StringComparer.OrdinalIgnoreCase ) >= 0;
        }

        /// <summary>
        /// A linear search with a comparer that returns the first matching index, or -1 if none
        /// matches. It works on any IList, which offers no IndexOf that takes a comparer.
        /// </summary>
        private static int IListIndexOf<T>( IList<T> list, T value, IComparer<T> comparer )
        {
            for ( int i = 0; i < list.Count; ++i )
            {
                if ( comparer.Compare( list[i], value ) == 0 )
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// There is no argument check; the name is quoted through AppendName and the statement is
        /// executed at once.
        /// </summary>
        public void DropTable( string tableName )
        {
            SqlBuilder sql = _db.CreateSqlBuilder();

            sql.Append("DROP TABLE ").AppendName(tableName);
            _db.Execute(sql.ToString());
        }

        public void DropTables( IList<string> tableNames )
        {
            if ( tableNames == null )
                throw new ArgumentNullException( "tableNames" );
            if ( tableNames.Count == 0 )
                return;

            // A single DROP TABLE a,b,c statement is used when the provider supports it; otherwise
            // DropTable runs once per name.
            if ( _db.Provider.SupportsDropTableMulti )
            {
                SqlBuilder sql = _db.CreateSqlBuilder();

                sql.Append("DROP TABLE");
                char comma = ' ';
                foreach ( string tableName in tableNames )
                {
                    sql.Append(comma);
                    sql.AppendName(tableName);
                    comma = ',';
                }
                _db.Execute(sql.ToString());
            }
            else
            {
                foreach ( string tableName in tableNames )
                {
                    DropTable( tableName );
                }
            }
        }

        public void DropView( string viewName )
        {
            DropView( null, viewName );
        }

        /// <param name="schemaName">Name of schema containing view.</param>
        public void DropView( string schemaName, string viewName )
        {
            // Builds DROP VIEW with an optional schema qualifier; for example, schema dbo and view
            // V give DROP VIEW <dbo>.<V>.
            SqlBuilder sql = _db.CreateSqlBuilder();

            sql.Append("DROP VIEW ");
            // The schema prefix is added only when one is provided; otherwise the bare view name
            // is used.
            if (! string.IsNullOrEmpty(schemaName))
            {
                sql.AppendName(schemaName).Append('.');
            }
            sql.AppendName(viewName);

            _db.Execute(sql.ToString());
        }

        /// <summary>
        /// The provider builds the whole statement and receives both the table and the index name.
        /// </summary>
        public void DropIndex( string tableName, string indexName )
        {
            string sql = _db.Provider.BuildDropIndexSql(tableName, indexName);
            _db.Execute(sql);
        }

        public void DropIndexes( string tableName, IList<string> indexNames )
        {
            if ( indexNames == null )
                throw new ArgumentNullException( "indexNames" );
            if ( indexNames.Count == 0 )
                return;

            // The provider may build one statement for all the names. An empty result means it
            // does not, and each index is then dropped with its own statement.
            string sql = _db.Provider.BuildDropIndexSql(tableName, indexNames);
            if ( string.IsNullOrEmpty( sql ) )
            {
                foreach ( string indexName in indexNames )
                {
                    DropIndex( tableName, indexName );
                }
            }
            else
            {
                _db.Execute( sql );
            }
        }

        public void DropConstraint( string tableName, string constraintName )
        {
            string sql = _db.Provider.BuildDropConstraintSql(tableName, constraintName);
            _db.Execute(sql);
        }

        public void DropConstraints( string tableName, IList<string> constraintNames )
        {
            if ( constraintNames == null )
                throw new ArgumentNullException( "constraintNames" );
            if ( constraintNames.Count == 0 )
                return;

            // Works like DropIndexes: a combined statement if the provider builds one, otherwise
            // one DropConstraint per name.
            string sql = _db.Provider.BuildDropConstraintSql(tableName, constraintNames);
            if ( string.IsNullOrEmpty( sql ) )
            {
                foreach ( string constraintName in constraintNames )
                {
                    DropConstraint( tableName, constraintName );
                }
            }
            else
            {
                _db.Execute( sql );
            }
        }

        /// <summary>
        /// Tables are looked up without a schema, while the view variant below passes one.
        /// </summary>
        public DBDataType[] GetTableFieldTypes( string tableName, string[] fieldNames )
        {
            return GetTableOrViewFieldTypes( null, tableName, false, fieldNames );
        }

        public DBDataType[] GetViewFieldTypes( string schemaName, string tableName, string[] fieldNames )
        {
            return GetTableOrViewFieldTypes( schemaName, tableName, true, fieldNames );
        }

        /// <summary>
        /// Reads full definitions without default values and keeps only the types, so no default
        /// text is parsed.
        /// </summary>
        private DBDataType[] GetTableOrViewFieldTypes( string schemaName, string parentName, bool parentIsView, string[] fieldNames )
        {
            DBFieldDefinition[] fieldDefns = GetTableOrViewFieldDefinitions(schemaName, parentName, parentIsView, fieldNames, false );
            DBDataType[] dataTypes = new DBDataType[fieldDefns.Length];
            for ( int i = 0; i < fieldDefns.Length; ++i )
                dataTypes[i] = fieldDefns[i].Type;
            return dataTypes;
        }

        public DBFieldDefinition[] GetTableFieldDefinitions( string tableName, string[] fieldNames )
        {
            return GetTableOrViewFieldDefinitions( null, tableName, false, fieldNames, true );
        }

        public DBFieldDefinition[] GetViewFieldDefinitions( string schemaName, string viewName, string[] fieldNames )
        {
            return GetTableOrViewFieldDefinitions( schemaName, viewName, true, fieldNames, true );
        }

        /// <summary>
        /// Returns one definition per requested field, or per column when fieldNames is null, in
        /// the requested order. Types come from the provider's columns schema row when it can
        /// decode them. Otherwise they come from an empty SELECT ... WHERE 1=2 whose result columns
        /// reveal .NET types and lengths. Nullability, defaults and comments come from the schema
        /// rows, matched to the requested names ignoring case, and a requested name with no schema
        /// row throws.
        /// </summary>
        private DBFieldDefinition[] GetTableOrViewFieldDefinitions( string schemaName, string parentName, bool parentIsView, string[] fieldNames, bool loadDefaultValues )
        {
            if ( string.IsNullOrEmpty(parentName) )
                throw new ArgumentException("Invalid table name (null or empty)", "parentName");
            // An empty, non-null list returns an empty array without touching the database, while
            // null means all columns.
            if ( fieldNames != null && fieldNames.Length == 0 )
                return new DBFieldDefinition[0];

            string restrictToFieldName = null;      // simplify problem for single field
            if ( fieldNames != null && fieldNames.Length == 1 )
                restrictToFieldName = fieldNames[0];            

            // Open the specific resource
            DataTable viewColumnsSchemaTable;
            string viewColumnNameName;
            if ( parentIsView )
            {
                viewColumnsSchemaTable = OpenSchemaDataTable_ViewColumns(schemaName, parentName, restrictToFieldName );
                // The column that holds view column names can differ between providers, so it is
                // detected from the schema table.
                viewColumnNameName = GetColumnNameNameForViewColumnsSchemaTable( viewColumnsSchemaTable );
            }
            else
            {
                viewColumnsSchemaTable = OpenSchemaDataTable_TableColumns(parentName, restrictToFieldName );
                viewColumnNameName = "COLUMN_NAME";
            }
            int numSchemaRows = viewColumnsSchemaTable.Rows.Count;

            // Get list of field names
            string[] fieldNamesToUse;
            // With fieldNames null, names come in schema row order and are not sorted by ordinal
            // position.
            if (fieldNames == null)
            {
                fieldNamesToUse = new string[numSchemaRows];

                for (int i = 0; i < numSchemaRows; ++i)
                {
                    DataRow schemaRow = viewColumnsSchemaTable.Rows[i];
                    string fieldName = schemaRow[viewColumnNameName].ToString();
                    fieldNamesToUse[i] = fieldName;
                }
            }
            else
            {
                fieldNamesToUse = fieldNames;
            }

            // Get best known and available .Net CLR types for every field
            Type[] fieldTypes = new Type[fieldNamesToUse.Length];
            int[] fieldMaxLengths = new int[fieldNamesToUse.Length];
            // The provider decides whether a schema row alone is enough to give the field type.
            bool supportsGetFieldTypeFromColumnsSchemaRow = _db.Provider.SupportsGetFieldTypeFromColumnsSchemaRow;
            if ( supportsGetFieldTypeFromColumnsSchemaRow == false )
            {
                // convoluted and rather slow means
                SqlBuilder sql = _db.CreateSqlBuilder();
                sql.Append("SELECT");
                if ( fieldNames == null )
                {
                    sql.Append(" *");
                }
                else
                {
                    char comma = ' ';
                    for ( int i = 0; i < fieldNames.Length; ++i )
                    {
                        if ( string.IsNullOrEmpty(fieldNames[i]) )
                            throw new ArgumentException( "Invalid field name (null or empty)", "fieldNames" );
                        sql.Append( comma ).AppendName(fieldNames[i]);
                        comma = ',';
                    }
                }
                sql.Append(" FROM ").AppendName(parentName);
                // WHERE 1=2 returns no rows, so only the result schema is fetched.
                // MissingSchemaAction.AddWithKey makes the fill add key and length information
                // such as MaxLength.
                sql.Append(" WHERE 1=2");
                DataTable trickSchemaTable = _db.OpenDataTable(sql.ToString(), null, MissingSchemaAction.AddWithKey);
                for ( int i = 0; i < fieldNamesToUse.Length; ++i )
                {
                    // The DataColumnCollection indexer falls back to a case-insensitive match when
                    // no column name matches exactly.
                    DataColumn trickColumn = trickSchemaTable.Columns[fieldNamesToUse[i]];
                    fieldTypes[i] = trickColumn.DataType;
                    fieldMaxLengths[i] = trickColumn.MaxLength;
                    // Lengths above 20000 are treated as unbounded and stored as -1, so very large
                    // text or binary columns report no limit.
                    if (fieldMaxLengths[i] > 20000)
                    {
                        fieldMaxLengths[i] = -1;
                    }
                }
                _db.CloseDataTable( trickSchemaTable );
                trickSchemaTable = null;
            }

            // Get remaining field information
            DBDataType[] dataTypes = new DBDataType[fieldNamesToUse.Length];
            string[] fieldComments = new string[fieldNamesToUse.Length];
            bool supportsGetFieldCommentFromColumnsSchemaRow = _db.Provider.SupportsGetFieldCommentFromColumnsSchemaRow;
            string[] fieldDefaultValueStrings = new string[fieldNamesToUse.Length];
            // The outer loop runs over schema rows and the inner loop over requested names. The
            // first name that matches, ignoring case, takes the row's data, and rows for columns
            // not requested are ignored.
            for (int i = 0; i < numSchemaRows; ++i)
            {
                DataRow schemaRow = viewColumnsSchemaTable.Rows[i];
                string fieldName = schemaRow[viewColumnNameName].ToString();
                for (int j = 0; j < fieldNamesToUse.Length; ++j)
                {
                    if ( string.Equals( fieldNamesToUse[j], fieldName, StringComparison.OrdinalIgnoreCase ) )
                    {
                        DBDataType dataType;
                        if ( supportsGetFieldTypeFromColumnsSchemaRow )
                        {
                            // A provider that claims to decode types must return one for every
                            // row; null is treated as an error.
                            dataType = _db.Provider.GetFieldTypeFromColumnsSchemaRow( schemaRow );
                            if ( dataType == null )
                                throw new InvalidOperationException( "Provider returned null type for field = " + fieldName );
                        }
                        else
                        {
                            // Without provider decoding, nullability comes from the text of
                            // IS_NULLABLE, and text that cannot be parsed throws FormatException.
                            object o2 = schemaRow["IS_NULLABLE"];
                            string isNullableStr = o2.ToString();
                            bool isNullable;
                            if ( DBFormattingInternal.TryParseBoolean( isNullableStr, out isNullable ) == false )
                                throw new FormatException( "Could not parse IS_NULLABLE value = " + isNullableStr );
                            dataType = new DBDataType( fieldTypes[j], fieldMaxLengths[j], isNullable );
                        }
                        dataTypes[j] = dataType;

                        if ( loadDefaultValues )
                        {
                            // Defaults are kept as raw strings here; DBNull means no default, and
                            // the entry stays null.
                            object defaultValueObject = schemaRow["COLUMN_DEFAULT"];
                            if ( DBNull.Value.Equals( defaultValueObject ) == false )
                            {
                                fieldDefaultValueStrings[j] = defaultValueObject.ToString();                                
                            }
                        }

                        // The comment is empty when the provider cannot supply comments.
                        string fieldComment = string.Empty;
                        if ( supportsGetFieldCommentFromColumnsSchemaRow )
                        {
                            fieldComment = _db.Provider.GetFieldCommentFromColumnsSchemaRow( schemaRow );
                        }
                        fieldComments[j] = fieldComment;

                        break;
                    }
                }
            }
            // The schema table is closed before the final loop, which can throw for a field that
            // was not found.
            CloseSchemaDataTable( viewColumnsSchemaTable );
            viewColumnsSchemaTable = null;

            DBFieldDefinition[] result = new DBFieldDefinition[fieldNamesToUse.Length];
            for ( int i = 0; i < fieldNamesToUse.Length; ++i )
            {
                DBDataType dataType = dataTypes[i];
                // A requested name that matched no schema row leaves a null type and throws here.
                if ( dataType == null )
                {
                    throw new InvalidOperationException( "Schema information not found for " + parentName + "." + fieldNamesToUse[i] );
                }
                // The raw default text is converted to the column's .NET type, and null stays
                // null.
                object defaultValue = ParseFieldDefaultValue( dataType.Type, fieldDefaultValueStrings[i] );
                result[i] = new DBFieldDefinition( fieldNamesToUse[i], dataType, defaultValue, fieldComments[i] );
            }
            return result;
        }

        /// <summary>
        /// Converts default-value text from the schema into a value of fieldType. It strips
        /// balanced outer parentheses, then an N or X prefix, then one pair of surrounding quotes,
        /// and then parses with the invariant culture. Unsupported types throw
        /// ArgumentOutOfRangeException, and text that cannot be parsed throws FormatException.
        /// </summary>
        private static object ParseFieldDefaultValue( Type fieldType, string defaultValueString )
        {
            if ( defaultValueString == null )
                return null;

            // strip off (( outer parentheses )) that SQL Server sometimes uses
            int outerParens = 0;
            // Counts pairs that open with ( and close with ) from both ends while enough
            // characters remain. For example, ((0)) gives outerParens 2 and leaves 0, and ('abc')
            // gives 1 and leaves 'abc'.
            while ( defaultValueString.Length >= (outerParens+1) * 2
                && defaultValueString[outerParens] == '('
                && defaultValueString[defaultValueString.Length-outerParens-1] == ')' )
            {
                ++outerParens;
            }
            if ( outerParens > 0 )
            {
                defaultValueString = defaultValueString.Substring( outerParens, defaultValueString.Length - 2*outerParens );
            }

            // strip off N' n' or X' x' foreign character set alteration notation
            if ( defaultValueString.Length >= 3
                && ( defaultValueString[0] == 'N' || defaultValueString[0] == 'n' || defaultValueString[0] == 'X' || defaultValueString[0] == 'x' )
                && defaultValueString[1] == '\''
                && defaultValueString[defaultValueString.Length-1] == '\'' )
            {
                // Only the prefix letter is dropped, which leaves the quoted text for the next
                // step; for example N'abc' becomes 'abc'.
                defaultValueString = defaultValueString.Substring( 1 );
            }

            // strip apostrophes or quotation marks from default value
            if ( defaultValueString.Length >= 2
                && ( ( defaultValueString[0] == '\'' && defaultValueString[defaultValueString.Length - 1] == '\'' )
                  || ( defaultValueString[0] == '\"' && defaultValueString[defaultValueString.Length - 1] == '\"' ) ) )
            {
                // One matching pair of single or double quotes is removed, so 'abc' and "abc" both
                // give abc.
                defaultValueString = defaultValueString.Substring( 1, defaultValueString.Length - 2 );
            }

            if ( fieldType == typeof( bool ) )
            {
                bool defaultValue;
                if ( DBFormattingInternal.TryParseBoolean( defaultValueString, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Boolean default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( byte ) )
            {
                byte defaultValue;
                // Integer types use NumberStyles.Integer, which allows an optional sign and
                // surrounding whitespace but no decimal point or thousands separator.
                if ( byte.TryParse( defaultValueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Byte default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( short ) )
            {
                short defaultValue;
                if ( short.TryParse( defaultValueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Int16 default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( int ) )
            {
                int defaultValue;
                if ( int.TryParse( defaultValueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Int32 default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( long ) )
            {
                long defaultValue;
                if ( long.TryParse( defaultValueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Int64 default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( float ) )
            {
                float defaultValue;
                // Floating types accept a decimal point, exponent, sign, thousands separators and
                // whitespace in invariant form, for example 1,234.5e2.
                if ( float.TryParse( defaultValueString,
                    NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign
                    | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite,
                    CultureInfo.InvariantCulture, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Single default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( double ) )
            {
                double defaultValue;
                if ( double.TryParse( defaultValueString,
                    NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign
                    | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite,
                    CultureInfo.InvariantCulture, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Double default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( string ) )
            {
                // already done, nothing to do
                return defaultValueString;
            }
            else if ( fieldType == typeof( DateTime ) )
            {
                DateTime defaultValue;
                // Any text that is not an invariant-culture date and time fails with
                // FormatException.
                if ( DateTime.TryParse( defaultValueString, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out defaultValue ) == false )
                    throw new FormatException( "Could not parse DateTime default value = " + defaultValueString );
                return defaultValue;
            }
            else if ( fieldType == typeof( byte[] ) )
            {
                // Binary defaults are hex digits with an optional 0x prefix. For example, 0x0AFF
                // gives the bytes 0A and FF, and an odd digit count throws.
                int pos = 0;
                int len = defaultValueString.Length;
                if ( defaultValueString.StartsWith( "0x", StringComparison.OrdinalIgnoreCase ) )
                {
                    pos += 2;
                    len -= 2;
                }
                if ( ( len % 2 ) != 0 )
                {
                    throw new FormatException( "Could not parse Byte[] default value (odd length) = " + defaultValueString );
                }
                byte[] defaultValue = new byte[len/2];
                int i = pos;
                for ( int j = 0; j < defaultValue.Length; ++j )
                {
                    string hex2 = defaultValueString.Substring(i, 2);
                    // Each pair of characters is parsed as one hexadecimal byte, and a pair that
                    // is not valid hex throws with that pair named.
                    if ( byte.TryParse( hex2, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out defaultValue[j] ) == false )
                    {
                        throw new FormatException( "Could not parse Byte[] default value (invalid byte = '" + hex2 + "') = " + defaultValueString );
                    }
                    i += 2;
                }
                return defaultValue;
            }
            else if ( fieldType == typeof( Guid ) )
            {
                Guid defaultValue;
                // The text must be one of the Guid formats that Guid.TryParse accepts.
                if ( Guid.TryParse( defaultValueString, out defaultValue ) == false )
                    throw new FormatException( "Could not parse Guid default value = " + defaultValueString );
                return defaultValue;
            }
            else
            {
                throw new ArgumentOutOfRangeException( "fieldType", "Unexpected field type = " + fieldType.Name );
            }
        }

        /// <summary>
        /// Uses the provider's rename when it is supported and, if it needs exclusive access, the
        /// database is opened exclusively. Otherwise the table is rebuilt under the new name by
        /// create, copy and drop, which needs the field definitions. The fields argument is
        /// required either way, though only the fallback reads it.
        /// </summary>
        public void AlterTableName( string oldTableName, string newTableName, IList<DBFieldDefinition> fields )
        {
            if ( string.IsNullOrEmpty( oldTableName ) )
                throw new ArgumentNullException( "oldTableName" );
            if ( string.IsNullOrEmpty( newTableName ) )
                throw new ArgumentNullException( "newTableName" );
            if ( fields == null )
                throw new ArgumentNullException( "fields" );

            bool renameTableSupported, renameTableRequiresExclusive;
            _db.Provider.GetRenameTableSupport(out renameTableSupported, out renameTableRequiresExclusive);

            bool shouldUseRenameTable = false;
            if ( renameTableSupported )
            {
                if ( renameTableRequiresExclusive )
                {
                    shouldUseRenameTable = _db.IsExclusive;
                }
                else
                {
                    shouldUseRenameTable = true;
                }
            }

            if ( shouldUseRenameTable )
            {
                _db.Provider.RenameTable( _db, oldTableName, newTableName );
            }
            else
            {
                AlterTableNameByAddCopyDrop( oldTableName, newTableName, fields,-1 );
            }
        }

        /// <summary>
        /// Creates the new table from fields, copies the listed columns with one INSERT ... SELECT,
        /// drops the old table, then recreates the constraints and indexes read beforehand. When
        /// takeSubstringOfFieldIndex is not -1, that field's source column is wrapped in the
        /// provider's substring expression, cut to the new MaxLength.
        /// </summary>
        private void AlterTableNameByAddCopyDrop( string oldTableName, string newTableName, IList<DBFieldDefinition> fields, int takeSubstringOfFieldIndex )
        {
            DBConstraintOrIndexInfo[] constraints, indexes;
        
            // These are read before the drop, because the schema rows go away with the old table.
            GetConstraintsAndIndexes( null, oldTableName, null, out constraints, out indexes );

            // CREATE Temp TABLE
            CreateTable(newTableName, fields);

            // INSERT INTO Temp
            SqlBuilder sql = _db.CreateSqlBuilder();
            // For fields A and B this produces INSERT INTO New (A,B) SELECT A,B  FROM Old.
            sql.Append("INSERT INTO ").AppendName(newTableName).Append(' ');
            char comma = '(';
            for ( int i = 0; i < fields.Count; ++i )
            {
                sql.Append(comma).AppendName(fields[i].Name);
                comma = ',';
            }
            sql.Append( ") SELECT" );

            // SELECT FROM OLD
            comma = ' ';
            for ( int i = 0; i < fields.Count; ++i )
            {
                sql.Append(comma);
                // For example, with index 1 and MaxLength 10, the second column is selected as the
                // provider's substring of B from position 1 for 10 characters.
                if ( i == takeSubstringOfFieldIndex )
                {
                    // Used when field size is decreased to avoid SQL exceptions
                    DBFieldDefinition field = fields[i];
                    SqlBuilder expr = _db.CreateSqlBuilder();
                    expr.AppendName(field.Name);
                    sql.Append(_db.Provider.BuildMidSql(expr.ToString(), 1, field.Type.MaxLength ) );
                }
                else
                {
                    sql.AppendName(fields[i].Name);
                }
                comma = ',';
            }

            sql.Append( "  FROM " ).AppendName(oldTableName);
            _db.Execute( sql.ToString() );

            // DROP TABLE OLD
            DropTable(oldTableName);

            // recreate relational integrity constraints and indexes
            for ( int i = 0; i < constraints.Length; ++i )
            {
                // Each constraint is recreated through CreatePrimaryKey, under the name PK_ plus
                // the new table name and with the constraint's key columns.
                CreatePrimaryKey( newTableName, "PK_" + newTableName, constraints[i].KeyColumnNames );
            }
            for ( int i = 0; i < indexes.Length; ++i )
            {
                // Indexes keep their names, key columns and include columns; a fill factor of 0
                // leaves the option out.
                CreateIndex( newTableName, indexes[i].Name, indexes[i].KeyColumnNames, indexes[i].IncludeColumnNames, 0 );
            }
        }

        /// <summary>
        /// Renames a column natively when the provider supports it and any required exclusive
        /// access is held. Otherwise it adds the new column, copies the values and drops the old
        /// column, and that drop also drops the constraints and indexes mentioning it.
        /// </summary>
        public void AlterTableFieldName( string tableName, string oldFieldName, DBFieldDefinition field )
        {
            if ( string.IsNullOrEmpty( tableName ) )
                throw new ArgumentNullException( "tableName" );
            if ( string.IsNullOrEmpty( oldFieldName ) )
                throw new ArgumentNullException( "oldFieldName" );
            if ( field == null )
                throw new ArgumentNullException( "field" );
            // Only the new name is validated; the old name only has to be non-empty.
            if ( ! ValidateNewFieldName( field.Name ) )
            {
                throw new ArgumentException( "Field names must neither start nor end with whitespace", "field" );
            }

            bool renameColumnSupported, renameColumnRequiresExclusive;
            _db.Provider.GetRenameColumnSupport(out renameColumnSupported, out renameColumnRequiresExclusive);

            bool shouldUseRenameColumn = false;
            if ( renameColumnSupported )
            {
                if ( renameColumnRequiresExclusive )
                {
                    shouldUseRenameColumn = _db.IsExclusive;
                }
                else
                {
                    shouldUseRenameColumn = true;
                }
            }

            if ( shouldUseRenameColumn )
            {
                _db.Provider.RenameColumn( _db, tableName, oldFieldName, field.Name );
            }
            else
            {
                // Sadly our database does not provide a true opaque "field rename" statement
                AlterTableFieldByAddCopyDrop( tableName, oldFieldName, field, false );
            }
        }

        /// <summary>
        /// A valid new name is non-empty and neither starts nor ends with whitespace, while inner
        /// spaces are allowed: "First Name" passes and " Name" fails.
        /// </summary>
        static bool ValidateNewFieldName( string fieldName )
        {
            if ( string.IsNullOrEmpty( fieldName ) )
                return false;
            if ( char.IsWhiteSpace( fieldName[0] ) || char.IsWhiteSpace( fieldName[fieldName.Length-1] ) )
                return false;
            return true;
        }

        /// <summary>
        /// The order matters: the new column must exist before the UPDATE copies into it, and the
        /// old column is dropped only after the copy.
        /// </summary>
        private void AlterTableFieldByAddCopyDrop( string tableName, string oldFieldName, DBFieldDefinition field, bool takeSubstring )
        {
            // Passing false skips the UPDATE that fills in defaults, because the next statement
            // overwrites every row anyway.
            AddTableFields(tableName, new[] { field }, false);

            SqlBuilder sql = _db.CreateSqlBuilder();
            // This UPDATE has no WHERE clause. Every row gets new = old, or new = substring(old,
            // 1, MaxLength) when the column is shrinking.
            sql.Append("UPDATE ").AppendName(tableName).Append(" SET ").AppendName(field.Name).Append( '=' );
            if ( takeSubstring )
            {
                // Used when field size is decreased to avoid SQL exceptions
                SqlBuilder expr = _db.CreateSqlBuilder();
                expr.AppendName(oldFieldName);
                sql.Append(_db.Provider.BuildMidSql(expr.ToString(), 1, field.Type.MaxLength ) );
            }
            else
            {
                sql.AppendName(oldFieldName);
            }

            _db.Execute(sql.ToString());

            // Dropping the old column also drops the constraints and indexes that mention it,
            // through DropTableFields.
            DropTableFields(tableName, new[] { oldFieldName } );
        }

        /// <summary>
        /// First tries ALTER TABLE ... ALTER COLUMN, when the provider supports it and no shrink is
        /// detected. If that is ruled out or the statement throws, it copies just the column when
        /// columns can be dropped, and otherwise the whole table.
        /// </summary>
        public void AlterTableFieldType( string tableName, DBFieldDefinition field )
        {
            if ( string.IsNullOrEmpty( tableName ) )
                throw new ArgumentNullException( "tableName" );
            if ( field == null )
                throw new ArgumentNullException( "field" );
            if ( ! ValidateNewFieldName( field.Name ) )
            {
                throw new ArgumentException( "Field names must neither start nor end with whitespace", "field" );
            }

            // Avoid ALTER COLUMN shrinkage size errors
            bool copyDropNeeded = false;
            // Shrink detection applies to string and binary columns whose type stays the same,
            // when the new length is bounded but either smaller than the old one or the old one
            // was unbounded. For example, string 100 to 50 takes the copy with truncation, while
            // 50 to 100 does not.
            if ( field.Type.Type == typeof(String) || field.Type.Type == typeof(byte[]) )
            {
                // Reads the current type of just this column, and a missing column makes the
                // lookup throw.
                DBDataType[] prevDataTypes = GetTableFieldTypes(tableName, new[] { field.Name });
                DBDataType prevDataType = prevDataTypes[0];
                if (prevDataType.Type == field.Type.Type)
                {
                    if (field.Type.MaxLength > 0)
                    {
                        if (prevDataType.MaxLength <= 0 || prevDataType.MaxLength > field.Type.MaxLength)
                        {
                            // Pointless to consider ALTER COLUMN in this situation
                            copyDropNeeded = true;
                        }
                    }
                }
            }
            if ( copyDropNeeded == false && _db.Provider.SupportsAlterTableAlterColumn)
            {
                DBDataType targetDataType = field.Type;
                Type fieldType = targetDataType.Type;
                int maxLength = targetDataType.MaxLength;
                object defaultValue = field.DefaultValue;
                // Uses the same boolean-as-string mapping as CreateTable: a one-character string
                // with a CToYN default.
                if ( _db.BooleansAsStrings && fieldType == typeof( Boolean ) )
                {
                    fieldType = typeof( String );
                    maxLength = 1;
                    if ( ! targetDataType.IsNullable || ( defaultValue != null && DBNull.Value.Equals( defaultValue ) == false ) )
                        defaultValue = DBFormattingInternal.CToYN( (Boolean) defaultValue ).ToString();
                }
                string fieldTypeName = _db.Provider.BuildTypeNameSql(fieldType, maxLength);
                string defaultOption = null;
                if ( ! targetDataType.IsNullable || ( defaultValue != null && DBNull.Value.Equals( defaultValue ) == false ) )
                {
                    defaultOption = _db.Provider.BuildDefaultClauseSql(tableName, field.Name, defaultValue, fieldType );
                }

                SqlBuilder sql = _db.CreateSqlBuilder();
                sql.Append("ALTER TABLE ").AppendName(tableName);
                sql.Append(" ALTER COLUMN ").AppendName(field.Name).Append(' ').Append(fieldTypeName);
                if ( ! targetDataType.IsNullable )
                {
                    sql.Append(" NOT NULL");
                }
                if ( string.IsNullOrEmpty( defaultOption ) == false )
                {
                    sql.Append(' ').Append(defaultOption);		
                }
                // Any failure of ALTER COLUMN is swallowed and the copy path below runs instead,
                // with takeSubstring false, since copyDropNeeded was false to get here.
                try
                {
                    _db.Execute( sql.ToString() );
                    return;
                }
                catch ( Exception )
                {
                    ; // ignore, execute DROP + ADD instead
                }
            }
            // Column copy when the provider can drop columns; otherwise the whole table is
            // rebuilt.
            if ( _db.Provider.SupportsAlterTableDropColumn )
            {
                AlterTableFieldTypeByAddCopyDropField(tableName, field, copyDropNeeded);
            }
            else
            {
                AlterTableFieldTypeByAddCopyDropTable(tableName, field, copyDropNeeded);
            }
        }

        /// <summary>
        /// Changes a column's type by copying it into Name_Temp, dropping the original and renaming
        /// the copy back. Indexes on the column are dropped first and recreated at the end with the
        /// same names and columns.
        /// </summary>
        private void AlterTableFieldTypeByAddCopyDropField(string tableName, DBFieldDefinition field, bool takeSubstring)
        {
            string copyName = field.Name + "_Temp";
            // A leftover Name_Temp column is dropped first, so adding it cannot collide.
            if ( CheckTableFieldExists( tableName, copyName ) )
            {
                DropTableFields(tableName, new[] { copyName } );
            }

            // Indexes are read before the column goes away, because dropping it removes them.
            DBConstraintOrIndexInfo[] relevantIndexes = GetIndexes(null, tableName, field.Name );
            if ( relevantIndexes.Length > 0 )
            {
                string[] indexNames = Array.ConvertAll( relevantIndexes, index => index.Name );
                DropIndexes(tableName, indexNames );
            }

            DBFieldDefinition copyField = new DBFieldDefinition( copyName, field.Type, field.DefaultValue );
            // Adds Name_Temp with the new type, copies the values (truncated if needed) and drops
            // the original column, together with its constraints.
            AlterTableFieldByAddCopyDrop(tableName, field.Name, copyField, takeSubstring );

            // Renames Name_Temp back to the original name; without native rename support this is
            // itself another add-copy-drop.
            AlterTableFieldName(tableName, copyName, field );

            foreach ( DBConstraintOrIndexInfo index in relevantIndexes )
            {
                // Recreated indexes use fill factor 0, so no FILLFACTOR option is written.
                CreateIndex( tableName, index.Name, index.KeyColumnNames, index.IncludeColumnNames, 0 );
            }
        }

        /// <summary>
        /// The whole-table variant for providers without DROP COLUMN. It substitutes the new
        /// definition into the full column list, copies into Table_Temp and renames that back to
        /// the original name.
        /// </summary>
        private void AlterTableFieldTypeByAddCopyDropTable(string tableName, DBFieldDefinition field, bool takeSubstring)
        {
            DBFieldDefinition[] fieldDefns = GetTableFieldDefinitions(tableName, null);

            // The column is found ignoring case, and its definition is replaced in place, so the
            // column keeps its position.
            int index = Array.FindIndex( fieldDefns, f => string.Equals( f.Name, field.Name, StringComparison.OrdinalIgnoreCase ) );
            if ( index < 0 )
                throw new ArgumentException( "Missing field = " + tableName + "." + field.Name, "field" );
            fieldDefns[index] = field;

            string tmpTableName = tableName + "_Temp";
            if ( CheckTableExists( tmpTableName ) )
            {
                DropTable( tmpTableName );
            }

            // Add temp table that contains all fields from prior table
            int clauseIndex = takeSubstring ? index : -1;
            // The substring clause targets the altered column's position only when truncation is
            // needed; otherwise -1 copies every column as it is.
            AlterTableNameByAddCopyDrop(tableName, tmpTableName, fieldDefns, clauseIndex );

            // Add yet another table that contains all and only fields for the new table
            AlterTableName(tmpTableName, tableName, fieldDefns );
        }

        #endregion // Data Definition Language (DDL)

        #region Metadata

        // REMEMBER: avoid instance variables!

        public bool CheckDatabaseExists( string databaseName )
        {
            // Existence checks open a provider schema table restricted by name and report whether
            // it has any row, and the table is closed before returning.
            DataTable schemaTable = OpenSchemaDataTable_Databases(databaseName);
            bool exists = schemaTable.Rows.Count > 0;
            CloseSchemaDataTable( schemaTable );
            return exists;
        }

        public bool CheckSchemaExists( string schemaName )
        {
            DataTable schemaTable = OpenSchemaDataTable_Schemas(schemaName);
            bool exists = schemaTable.Rows.Count > 0;
            CloseSchemaDataTable( schemaTable );
            return exists;
        }

        public bool CheckTableExists( string tableName )
        {
            System.Data.DataTable schemaTable = OpenSchemaDataTable_Tables(tableName);
            // Existence is judged by row count alone, so the provider's restriction must do the
            // filtering by name.
            bool exists = CheckTableOrViewExistsFromSchemaTable( schemaTable, tableName );
            CloseSchemaDataTable( schemaTable );
            return exists;
        }

        public bool CheckTableFieldExists( string tableName, string fieldName )
        {
            System.Data.DataTable schemaTable = OpenSchemaDataTable_TableColumns(tableName, fieldName);
            // The restriction passes both table and field, and any returned row counts as the
            // field existing.
            bool exists = CheckTableOrViewFieldExistsFromSchemaTable( schemaTable, tableName, fieldName, "COLUMN_NAME" );
            CloseSchemaDataTable( schemaTable );
            return exists;
        }

        public bool CheckViewExists( string viewName )
        {
            return CheckViewExists(null, viewName);
        }

        public bool CheckViewExists( string schemaName, string viewName )
        {
            // Views are looked up directly through the provider, with an optional schema.
            DataTable schemaTable = _db.Provider.OpenViewsSchemaTable(_db, schemaName, viewName);
            bool exists = CheckTableOrViewExistsFromSchemaTable( schemaTable, viewName );
            CloseSchemaDataTable( schemaTable );
            return exists;
        }

        public bool CheckViewFieldExists( string viewName, string fieldName )
        {
            return CheckViewFieldExists(null, viewName, fieldName);
        }

        public bool CheckViewFieldExists( string schemaName, string viewName, string fieldName )
        {
            System.Data.DataTable schemaTable = OpenSchemaDataTable_ViewColumns(schemaName, viewName, fieldName);
            // The view-column name column is detected as in GetViewFieldNames.
            bool exists = CheckTableOrViewFieldExistsFromSchemaTable( schemaTable, viewName, fieldName, GetColumnNameNameForViewColumnsSchemaTable( schemaTable ) );
            CloseSchemaDataTable( schemaTable );
            return exists;
        }

        private static bool CheckTableOrViewExistsFromSchemaTable(DataTable schemaTable, string name)
        {
            // Any row in the restricted schema table counts as existence.
            return schemaTable.Rows.Count > 0;
        }

        private static bool CheckTableOrViewFieldExistsFromSchemaTable(DataTable schemaTable, string parentName, string fieldName, string columnNameName)
        {
            return schemaTable.Rows.Count > 0;
        }

        public bool CheckIndexExists( string tableName, string indexName )
        {
            bool indexExists;

            // Reads the raw index-field rows for this table and name. Only rows not flagged
            // PRIMARY_KEY or UNIQUE are counted, so a constraint of that name reports false here.
            System.Data.DataTable rawIndexFieldsSchemaTable = _db.Provider.OpenRawIndexFieldsSchemaTable(_db, tableName, indexName, null );

            // The DataView is disposed before the underlying schema table is closed.
            using ( System.Data.DataView indexFieldsSchemaTable = CreateViewOfRawIndexFieldsSchemaTable_IndexFields( rawIndexFieldsSchemaTable ) )
            {
                indexExists = indexFieldsSchemaTable.Count > 0;
            }

            CloseSchemaDataTable( rawIndexFieldsSchemaTable );

            return indexExists;
        }

        public bool CheckConstraintExists( string tableName, string constraintName )
        {
            bool constraintExists;

            System.Data.DataTable rawIndexFieldsSchemaTable = _db.Provider.OpenRawIndexFieldsSchemaTable(_db, tableName, constraintName, null );

            // This is the counterpart filter: only rows flagged PRIMARY_KEY or UNIQUE count.
            using ( System.Data.DataView indexFieldsSchemaTable = CreateViewOfRawIndexFieldsSchemaTable_ConstraintFields( rawIndexFieldsSchemaTable ) )
            {
                constraintExists = indexFieldsSchemaTable.Count > 0;
            }

            CloseSchemaDataTable( rawIndexFieldsSchemaTable );

            return constraintExists;
        }

        public string[] GetDatabaseNames()
        {
            DataTable schemaTable = OpenSchemaDataTable_Databases( null );

            int numSchemaRows = schemaTable.Rows.Count;
            // One name per schema row, in the order the provider returns them.
            string[] names = new string[numSchemaRows];
            for ( int i = 0; i < numSchemaRows; ++i )
            {
                names[i] = schemaTable.Rows[i]["DATABASE_NAME"].ToString();
            }

            CloseSchemaDataTable( schemaTable );

            return names;
        }

        public string[] GetSchemaNames()
        {
            DataTable schemaTable = OpenSchemaDataTable_Schemas( null );

            int numSchemaRows = schemaTable.Rows.Count;
            string[] names = new string[numSchemaRows];
            for ( int i = 0; i < numSchemaRows; ++i )
            {
                names[i] = schemaTable.Rows[i]["SCHEMA_NAME"].ToString();
            }

            CloseSchemaDataTable( schemaTable );

            return names;
        }

        public string[] GetTableNames()
        {
            DataTable schemaTable = OpenSchemaDataTable_Tables( null );

            int numSchemaRows = schemaTable.Rows.Count;
            string[] names = new string[numSchemaRows];
            for ( int i = 0; i < numSchemaRows; ++i )
            {
                // Table names are read from the TABLE_NAME column of each row.
                names[i] = schemaTable.Rows[i]["TABLE_NAME"].ToString();
            }

            CloseSchemaDataTable( schemaTable );

            return names;
        }

        public string[] GetTableFieldNames( string tableName )
        {
            DataTable schemaTable = OpenSchemaDataTable_TableColumns(tableName, null);
            // Table column names come back sorted by ordinal position when the schema provides it.
            string[] names = GetFieldNamesFromTableOrViewColumnsSchemaTable( schemaTable, "COLUMN_NAME" );
            CloseSchemaDataTable( schemaTable );
            return names;
        }

        public string[] GetViewFieldNames( string viewName )
        {
            return GetViewFieldNames(null, viewName);
        }

        public string[] GetViewFieldNames( string schemaName, string viewName )
        {
            DataTable schemaTable = OpenSchemaDataTable_ViewColumns(schemaName, viewName, null);
            string[] names = GetFieldNamesFromTableOrViewColumnsSchemaTable( schemaTable, GetColumnNameNameForViewColumnsSchemaTable( schemaTable ) );
            CloseSchemaDataTable( schemaTable );
            return names;
        }

        /// <summary>
        /// Chooses the column that holds view column names by checking which columns the schema
        /// table has.
        /// </summary>
        private static string GetColumnNameNameForViewColumnsSchemaTable( DataTable viewColumnsSchemaTable )
        {
            if ( viewColumnsSchemaTable.Columns.IndexOf( "VIEW_COLUMN_NAME" ) >= 0 ) // MS SQL Server special situation
                return "VIEW_COLUMN_NAME";
            else
                return "COLUMN_NAME"; // general rule
        }

        /// <summary>
        /// Returns column names in ORDINAL_POSITION order when that column exists and every row has
        /// a value. If any row holds DBNull, the sort is abandoned and schema row order is kept.
        /// For example, rows (B,2) and (A,1) give [A,B].
        /// </summary>
        private static string[] GetFieldNamesFromTableOrViewColumnsSchemaTable( DataTable columnSchemaTable, string columnNameName )
        {
            int ordinalPositionPos = columnSchemaTable.Columns.IndexOf( "ORDINAL_POSITION" );
            int numSchemaRows = columnSchemaTable.Rows.Count;
            string[] names = new string[numSchemaRows];
            int[] ordinalPositions = null;
            if ( ordinalPositionPos >= 0 )
            {
                ordinalPositions = new int[numSchemaRows];
            }
            for ( int i = 0; i < numSchemaRows; ++i )
            {
                DataRow schemaRow = columnSchemaTable.Rows[i];
                names[i] = schemaRow[columnNameName].ToString();
                if ( ordinalPositionPos >= 0 )
                {
                    object o = schemaRow[ordinalPositionPos];
                    if ( DBNull.Value.Equals( o ) )
                    {
                        // Setting the position to -1 stops further reads and also skips the final
                        // sort.
                        ordinalPositionPos = -1;
                    }
                    else
                    {
                        ordinalPositions[i] = Convert.ToInt32( o );
                    }
                }
            }
            if ( ordinalPositionPos >= 0 )
            {
                // Array.Sort with keys and items reorders the names together with their positions.
                Array.Sort( ordinalPositions, names );
            }

            return names;
        }

        public string[] GetViewNames( string schemaName )
        {
            DataTable schemaTable = _db.Provider.OpenViewsSchemaTable(_db, schemaName, null);

            int numSchemaRows = schemaTable.Rows.Count;
            string[] names = new string[numSchemaRows];
            for ( int i = 0; i < numSchemaRows; ++i )
            {
                // View names also come from TABLE_NAME, the column used by the provider's views
                // schema table.
                names[i] = schemaTable.Rows[i]["TABLE_NAME"].ToString();
            }

            CloseSchemaDataTable( schemaTable );

            return names;
        }

        public DBConstraintOrIndexInfo[] GetConstraints(string restrictToConstraintName, string restrictToTableName, string restrictToColumnName)
        {
            DBConstraintOrIndexInfo[] result;

            // A null restriction argument means that property is not filtered.
            System.Data.DataTable rawIndexFieldsSchemaTable = _db.Provider.OpenRawIndexFieldsSchemaTable(_db, restrictToTableName, restrictToConstraintName, restrictToColumnName );

            using ( System.Data.DataView constraintFieldsSchemaTable = CreateViewOfRawIndexFieldsSchemaTable_ConstraintFields( rawIndexFieldsSchemaTable ) )
            {
                result = BuildConstraintOrIndexInfo(constraintFieldsSchemaTable, _db.Provider.SupportsIndexIncludeFields );
            }

            CloseSchemaDataTable( rawIndexFieldsSchemaTable );

            return result;
        }

        public DBConstraintOrIndexInfo[] GetIndexes(string restrictToIndexName, string restrictToTableName, string restrictToColumnName)
        {
            DBConstraintOrIndexInfo[] result;

            System.Data.DataTable rawIndexFieldsSchemaTable = _db.Provider.OpenRawIndexFieldsSchemaTable(_db, restrictToTableName, restrictToIndexName, restrictToColumnName );

            using ( System.Data.DataView indexFieldsSchemaTable = CreateViewOfRawIndexFieldsSchemaTable_IndexFields( rawIndexFieldsSchemaTable ) )
            {
                result = BuildConstraintOrIndexInfo(indexFieldsSchemaTable, _db.Provider.SupportsIndexIncludeFields );
            }

            CloseSchemaDataTable( rawIndexFieldsSchemaTable );

            return result;
        }

        public void GetConstraintsAndIndexes(string restrictToConstraintOrIndexName, string restrictToTableName, string restrictToColumnName,
            out DBConstraintOrIndexInfo[] constraints, out DBConstraintOrIndexInfo[] indexes)
        {
            // The raw table is read once and split into a constraint view and an index view, so
            // the provider is queried only once.
            System.Data.DataTable rawIndexFieldsSchemaTable = _db.Provider.OpenRawIndexFieldsSchemaTable(_db, restrictToTableName, restrictToConstraintOrIndexName, restrictToColumnName );

            using ( System.Data.DataView constraintFieldsSchemaTable = CreateViewOfRawIndexFieldsSchemaTable_ConstraintFields( rawIndexFieldsSchemaTable ) )
            {
                constraints = BuildConstraintOrIndexInfo( constraintFieldsSchemaTable, _db.Provider.SupportsIndexIncludeFields );
            }

            using ( System.Data.DataView indexFieldsSchemaTable = CreateViewOfRawIndexFieldsSchemaTable_IndexFields( rawIndexFieldsSchemaTable ) )
            {
                indexes = BuildConstraintOrIndexInfo( indexFieldsSchemaTable, _db.Provider.SupportsIndexIncludeFields);
            }

            CloseSchemaDataTable( rawIndexFieldsSchemaTable );
        }

        /// <summary>
        /// Groups consecutive rows of the sorted view by INDEX_NAME into one info object per name;
        /// sorting by INDEX_NAME, TABLE_NAME keeps each name's rows together. A row's column is a
        /// key column unless ordinal positions are in use and its value is 0 or less, which marks
        /// an include column.
        /// </summary>
        private static DBConstraintOrIndexInfo[] BuildConstraintOrIndexInfo(DataView schemaView, bool dbProviderSupportsIndexIncludeFields)
        {
            // Ordinal positions are read only when the provider supports include fields; otherwise
            // every column counts as a key.
            int ordinalPositionIndex = dbProviderSupportsIndexIncludeFields ? schemaView.Table.Columns.IndexOf( "ORDINAL_POSITION" ) : -1;

            List<DBConstraintOrIndexInfo> allConstraintsOrIndexes = new List<DBConstraintOrIndexInfo>();
            string constraintOrIndexName = null;
            string tableName = null;
            List<string> keyFields = new List<string>(), includeFields = new List<string>();

            foreach ( System.Data.DataRowView schemaRow in schemaView )
            {
                // The casts require these schema cells to hold strings.
                string rowConstraintName = (string) schemaRow["INDEX_NAME"];
                string rowTableName = (string) schemaRow["TABLE_NAME"];
                string rowColumnName = (string) schemaRow["COLUMN_NAME"];
                // For example, rows for index IX with ordinals 1, 2 and 0 give two key columns and
                // one include column.
                bool rowKeyOrInclude = ( ordinalPositionIndex >= 0 ) ? ( Convert.ToInt32( schemaRow[ordinalPositionIndex] ) > 0 ) : true;
                // Names are compared ordinally, so a new group starts whenever the name changes in
                // any way, case included.
                if ( string.Equals( rowConstraintName, constraintOrIndexName, StringComparison.Ordinal ) == false )
                {
                    if ( constraintOrIndexName != null )
                    {
                        // A group with only include columns has them promoted to keys, so every
                        // info object built here has at least one key when it has any column.
                        if ( keyFields.Count == 0 && includeFields.Count > 0 )
                        {
                            // edge case: cannot have just includes, but no keys
                            keyFields = includeFields;
                            includeFields = new List<string>();
                        }
                        allConstraintsOrIndexes.Add( new DBConstraintOrIndexInfo( constraintOrIndexName, tableName, keyFields, includeFields ) );
                    }
                    constraintOrIndexName = rowConstraintName;
                    tableName = rowTableName;
                    keyFields = new List<string>();
                    includeFields = new List<string>();
                }
                if ( rowKeyOrInclude )
                {
                    keyFields.Add( rowColumnName );
                }
                else
                {
                    includeFields.Add( rowColumnName );
                }
            }

            // Flushes the last group, which the loop cannot close because no later row changes the
            // name.
            if ( constraintOrIndexName != null )
            {
                if ( keyFields.Count == 0 && includeFields.Count > 0 )
                {
                    // edge case: cannot have just includes, but no keys
                    keyFields = includeFields;
                    includeFields = new List<string>();
                }
                allConstraintsOrIndexes.Add( new DBConstraintOrIndexInfo( constraintOrIndexName, tableName, keyFields, includeFields ) );
            }

            return allConstraintsOrIndexes.ToArray();
        }

        private DataTable OpenSchemaDataTable_Databases( string restrictToDatabaseName )
        {
            return _db.Provider.OpenDatabasesSchemaTable(_db, restrictToDatabaseName);
        }

        private DataTable OpenSchemaDataTable_Schemas( string restrictToSchemaName )
        {
            return _db.Provider.OpenSchemasSchemaTable(_db, restrictToSchemaName);
        }

        private DataTable OpenSchemaDataTable_Tables( string restrictToTable )
        {
            return _db.Provider.OpenTablesSchemaTable(_db, restrictToTable);
        }

        private DataTable OpenSchemaDataTable_TableColumns( string restrictToTableName, string restrictToFieldName )
        {
            return _db.Provider.OpenTableColumnsSchemaTable(_db, restrictToTableName, restrictToFieldName );
        }

        private DataTable OpenSchemaDataTable_ViewColumns( string restrictToSchemaName, string restrictToViewName, string restrictToFieldName )
        {
            return _db.Provider.OpenViewColumnsSchemaTable(_db, restrictToSchemaName, restrictToViewName, restrictToFieldName );
        }

        private static DataView CreateViewOfRawIndexFieldsSchemaTable_ConstraintFields( DataTable rawIndexFieldsSchemaTable )
        {
            // The filter keeps rows whose PRIMARY_KEY or UNIQUE column is true. Sorting by
            // INDEX_NAME, then TABLE_NAME, groups each constraint's rows for
            // BuildConstraintOrIndexInfo.
            return new DataView( rawIndexFieldsSchemaTable, "PRIMARY_KEY OR UNIQUE", "INDEX_NAME, TABLE_NAME", DataViewRowState.CurrentRows );
        }

        private static DataView CreateViewOfRawIndexFieldsSchemaTable_IndexFields( DataTable rawIndexFieldsSchemaTable )
        {
            // The complementary filter keeps plain indexes, with the same sort order.
            return new DataView( rawIndexFieldsSchemaTable, "NOT (PRIMARY_KEY OR UNIQUE)", "INDEX_NAME, TABLE_NAME", DataViewRowState.CurrentRows );
        }

        private void CloseSchemaDataTable( DataTable schemaDataTable )
        {
            // Schema tables are released through the database's CloseDataTable, the same call that
            // closes the data table read in GetTableOrViewFieldDefinitions.
            _db.CloseDataTable( schemaDataTable );
        }

        #endregion // Metadata
    }
}
