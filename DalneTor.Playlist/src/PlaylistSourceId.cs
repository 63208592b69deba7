namespace DalneTor.Playlist
{
   public enum PlaylistSourceId
   {
      /// <summary>
      /// Several names share one value, so Standard and Edl are the same source, as are Xml and
      /// DalneTorXml, and Sportscode and SportscodeLegacy.
      /// </summary>
      Unknown = 28,
      Standard = 100,
      Edl = 100,
      DalneTorXml = 120,
      Xml = 120,
      Csv = 140,
      TabDelimited = 160,
      Angles = 200,
      SportscodeLegacy = 250,
      Sportscode = 250,
      Dartfish = 300,
      OptaInjuriesCards = 400
   }
}
