/*
 * Immutable record of one medical event for dictionary use: its id, description, injury code
 * abbreviation, the person id it belongs to, and the injury date and time. The constructor takes
 * all five values as given, without checks, and they are only read afterwards.
 */
using System;

namespace FenlaNor.AMS.Layouts
{
   public sealed class MedicalEventDictionaryItem
   {
      private readonly int _id;
      private readonly string _description;
      private readonly string _injuryCodeAbbreviation;
      private readonly int _personId;
      /// <summary>
      /// DateTime is a value type, so each item keeps its own copy of the timestamp.
      /// </summary>
      private readonly DateTime _injuryDateTime;

      public MedicalEventDictionaryItem( int id, string description, string injuryCodeAbbreviation, int personId, DateTime injuryDateTime )
      {
         _id = id;
         _description = description;
         _injuryCodeAbbreviation = injuryCodeAbbreviation;
         _personId = personId;
         _injuryDateTime = injuryDateTime;
      }

      public int Id
      {
         get
         {
            return _id;
         }
      }

      public string Description
      {
         get
         {
            return _description;
         }
      }

      public string InjuryCodeAbbreviation
      {
         get
         {
            return _injuryCodeAbbreviation;
         }
      }

      public int PersonId
      {
         get
         {
            return _personId;
         }
      }

      public DateTime InjuryDateTime
      {
         get
         {
            return _injuryDateTime;
         }
      }
   }
}
