/*
 * Defines index positions for known external identifiers per call-type, plus fixed person ids for
 * known STD sources. Indexes differ by call-type: OptaLegacyId is 3 for STD and IPA but 0 for
 * OPRL.
 */
namespace DalneTor.GameAnalysis
{
    public enum KnownExternalIdIndex_STD
    {
        Cricket21Id = 0,
        PcsId       = 1,
        OptaUuid    = 2,
        OptaLegacyId= 3,
        SportradarId= 4,
        HawkeyeId   = 5,
        CricInfoId  = 6,
        SportradarUuid = 7,
        WisdenId    = 8,
        CricSheetId = 9,
        CricWizId   = 10,
        /// <summary>
        /// CricVizId is an alias of CricWizId, so both names give index 10.
        /// </summary>
        CricVizId   = KnownExternalIdIndex_STD.CricWizId,
        PlayHqId    = 11
    }

    public enum KnownExternalIdIndex_IPA
    {
        OptaLegacyId = 3,
        OptaUuid     = 4,
   }
//
    public enum KnownExternalIdIndex_OPRL
    {
        OptaLegacyId = 0,
   }
//
    public enum KnownGaPersonId_STD : int
    {
        Agaram              = 2790324,
        Cricket21           = 119,
        Opta                = 4352092,
        Pcs                 = 22158,
        Sportradar          = 4352093,
        SportsMechanics     = 2793868,
        Csr                 = 4352127,   
        Hawkeye             = 4354649,  
        Cricket21Converter  = 4354652,
        CricketAustraliaReviewer = 4354653,
        CricViz             = 4354674
   }

}
