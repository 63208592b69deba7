/*
 * Immutable entry combining an id, a description and an InjuryCode metadata object, all fixed in
 * the constructor and exposed read-only.
 */
namespace FenlaNor.AMS.Layouts
{
   public sealed class InjuryCodeDictionaryItem
   {
      private readonly int _id;
      private readonly string _description;
      /// <summary>
      /// Stored as given, with no check that it matches _id or _description.
      /// </summary>
      private readonly FenlaNor.AMS.Metadata.InjuryCode _injuryCode;

      public InjuryCodeDictionaryItem( int id, string description, FenlaNor.AMS.Metadata.InjuryCode injuryCode )
      {
         _id = id;
         _description = description;
         _injuryCode = injuryCode;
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
      
      public FenlaNor.AMS.Metadata.InjuryCode InjuryCode
      {
         get
         {
            return _injuryCode;
         }
      }
   }
}
