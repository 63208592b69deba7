using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
   /// <summary>
   /// Represents PersonIdentity record.
   /// </summary>
   public sealed class PersonIdentity
   {
      /// <summary>
      /// Every property reads and writes this record data, so Clone and the ORM see the same values
      /// as the properties.
      /// </summary>
      private readonly RecordData _data;

      /// <summary>
      /// A new record starts from the defaults declared in PersonIdentityMetadata.
      /// </summary>
      public PersonIdentity()
      {
         _data = new RecordData(PersonIdentityMetadata.Invariant);
      }

      /// <summary>
      /// The data is checked against PersonIdentity metadata before use, so record data for another
      /// table is refused here instead of failing at a later field access.
      /// </summary>
      public PersonIdentity(RecordData data)
      {
         Utilities.ValidateRecordData(data, PersonIdentityMetadata.Invariant);
         // The caller's instance is kept as it is, so changes made through this object are visible
         // to anyone else holding that record data.
         _data = data;
      }

      public static PersonIdentity Create(RecordData data)
      {
         return new PersonIdentity(data);
      }

      public RecordData RecordData
      {
         get { return _data; }
      }

      public PersonIdentity Clone()
      {
         // Clones the underlying data so the copy can be changed without touching this record.
         return Create(_data.Clone());
      }

      /// <summary>
      /// Represents interface to fldPersonIdentityId field.
      /// </summary>
      public Int32 PersonIdentityId
      {
         // The numbers passed to the accessors are field positions and must follow the order of
         // GetFields in PersonIdentityMetadata, from 0 to 11.
         get { return _data.GetInt32(0); }
         set { _data.SetInt32(0, value); }
      }

      /// <summary>
      /// Represents interface to fldPersonId field.
      /// </summary>
      public Int32 PersonId
      {
         get { return _data.GetInt32(1); }
         set { _data.SetInt32(1, value); }
      }

      /// <summary>
      /// Represents interface to fldExternalId field.
      /// </summary>
      public String ExternalId
      {
         get { return _data.GetString(2); }
         set { _data.SetString(2, value); }
      }

      /// <summary>
      /// Represents interface to fldIdentityProvider field.
      /// </summary>
      public Int32 IdentityProvider
      {
         get { return _data.GetInt32(3); }
         set { _data.SetInt32(3, value); }
      }

      /// <summary>
      /// Represents interface to fldDisplayName field.
      /// </summary>
      public String DisplayName
      {
         get { return _data.GetString(4); }
         set { _data.SetString(4, value); }
      }

      /// <summary>
      /// Represents interface to fldEmailAddresses field.
      /// </summary>
      public String EmailAddresses
      {
         get { return _data.GetString(5); }
         set { _data.SetString(5, value); }
      }

      /// <summary>
      /// Represents interface to fldGivenName field.
      /// </summary>
      public String GivenName
      {
         get { return _data.GetString(6); }
         set { _data.SetString(6, value); }
      }

      /// <summary>
      /// Represents interface to fldSurname field.
      /// </summary>
      public String Surname
      {
         get { return _data.GetString(7); }
         set { _data.SetString(7, value); }
      }

      /// <summary>
      /// Represents interface to fldDateCreatedUTC field.
      /// </summary>
      public DateTime DateCreatedUTC
      {
         get { return _data.GetDateTime(8); }
         set { _data.SetDateTime(8, value); }
      }

      /// <summary>
      /// Represents interface to fldCreatorId field.
      /// </summary>
      public Int32 CreatorId
      {
         get { return _data.GetInt32(9); }
         set { _data.SetInt32(9, value); }
      }

      /// <summary>
      /// Represents interface to fldDateModifiedUTC field.
      /// </summary>
      public DateTime DateModifiedUTC
      {
         get { return _data.GetDateTime(10); }
         set { _data.SetDateTime(10, value); }
      }

      /// <summary>
      /// Represents interface to fldModifiedById field.
      /// </summary>
      public Int32 ModifiedById
      {
         get { return _data.GetInt32(11); }
         set { _data.SetInt32(11, value); }
      }
   }
}
