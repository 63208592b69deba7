/*
 * Chooses the output of FormatMatchDescription: description alone, id-prefixed description, or id
 * alone.
 */
namespace DalneTor.Utilities
{
    public enum MatchDescriptionFormat
    {
        Description = 1, IdDescription = 3, Id = 5
    }
}
