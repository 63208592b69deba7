using System;
using System.Linq;
using DalneTor.Core;
using DalneTor.Metadata;
using System.Runtime.CompilerServices;

namespace FenlaNor.Central.Metadata
{
    /// <summary>
    /// Represents the User metadata.
    /// </summary>
    public static class UserMetadata
    {
        #region [  Properties  ]

        /// <summary>Gets the name of the table associated with the metadata.</summary>
        public const String TableName = "tblUser";

        /// <summary>Gets metadata obtained from the invariant definition as a RecordInvariantMetadata instance.</summary>
        public static RecordInvariantMetadata Invariant
        {
            // Both singletons are built once by static initializers. _invariantInstance is
            // declared first, so it exists before _instance is built from it.
            get { return _invariantInstance; }
        }

        /// <summary>Gets metadata for the current version as a RecordMetadata instance.</summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        #endregion
        #region [  Invariant Instance Construction  ]

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Field order here fixes the positions the User property accessors use, from 0 for
            // UserId through 5 for IsActive. Reordering the fields would shift every accessor.
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // String fields take an empty default and a maximum length, for example 64 for the
            // user name. The user id field is given an Int32 value, and the active flag defaults
            // to false.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata(UserFieldIndex.fldUserId.ToString(),  FP.UnknownId),
                new FieldInvariantMetadata(UserFieldIndex.fldUsername.ToString(),  "", 64),
                new FieldInvariantMetadata(UserFieldIndex.fldName.ToString(),  "", 60),
                new FieldInvariantMetadata(UserFieldIndex.fldEmail.ToString(),  "", 64),
                new FieldInvariantMetadata(UserFieldIndex.fldPasswordHash.ToString(),  "", 64),
                new FieldInvariantMetadata(UserFieldIndex.fldIsActive.ToString(), false)
                    };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // The value passed is 1, taken as given by RecordPrimaryKey.
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Null means no secondary indexes are declared for tblUser.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Null means no foreign keys are declared for tblUser.
            return null;
        }

        /// <summary>Gets singleton invariant metadata.</summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>Gets singleton instance metadata.</summary>
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        #endregion
        #region [  Nested Classes  ]

        /// <summary>Provides names for each field.</summary>
        public static class FieldNames
        {
            /// <summary>Name of the UserId field.</summary>
            public const String fldUserId = "fldUserId";
            /// <summary>Name of the UserName field.</summary>
            public const String fldUsername = "fldUsername";
            /// <summary>Name of the Name field.</summary>
            public const String fldName = "fldName";
            /// <summary>Name of the Email field.</summary>
            public const String fldEmail = "fldEmail";
            /// <summary>Name of the PasswordHash field.</summary>
            public const String fldPasswordHash = "fldPasswordHash";
            /// <summary>Name of the IsActive field.</summary>
            public const String fldIsActive = "fldIsActive";
        }
        #endregion
    }
}
