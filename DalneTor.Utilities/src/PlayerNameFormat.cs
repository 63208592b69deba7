/*
 * Layouts for FormatPlayerName, named by sample output. The four descriptive aliases reuse earlier
 * values, so the formatter treats them identically.
 */
namespace DalneTor.Utilities
{
    public enum PlayerNameFormat
    {
        SmithCommaJ = 1, SmithJ = 2, SmithJohn = 3, JSmith = 4, JohnS = 5, John = 6, Smith = 7,
        JohnSmith = 8, IdSmithCommaJ = 9, SmithCommaJohn = 10, IdSmithCommaJohn = 11,
        // Descriptive names for the same formats.
        LastNameSpaceInitial = SmithJ, LastNameFirstName = SmithJohn, SpaceInitialLastName = JSmith,
        FirstNameLastName = JohnSmith
    }
}
