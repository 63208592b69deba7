namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Stored codes kept below 200, per the note, so sorting in the side screen stays simple.
    /// </summary>
    public enum ThrowEventId
    {   // See GameAnalysis.Core.FielderEventATypeId.cs

        // Id > 0 : Concerns batting team
        // Id < 0 : Concerns fielding team

        // Id already used at level of DalneTor.GameAnalysis.Core.ThrowEventATypeIdEnum.cs are not included here for clarity. It could push the id to > 200 making sort difficult in the side screen

        ErrorThrow = 79,
        GoodThrow = 80,
        ThrowHit = 81,
        ThrowMiss = 82,
        ThrowWasBackedUp = 83,
        ThrowWasNotBackedUp = 84
    }
}
