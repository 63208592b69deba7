/*
 * Numbers system-parameter fields by position from 0: a key, two version fields, then five each of
 * long, text and memo slots. Count therefore ends at 18.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum SystemParamsFieldIndex
    {
        fldKey,
        fldCurrentVersion,
        fldCurrentVersionDate,
        fldLong0,
        fldLong1,
        fldLong2,
        fldLong3,
        fldLong4,
        fldText0,
        fldText1,
        fldText2,
        fldText3,
        fldText4,
        fldMemo0,
        fldMemo1,
        fldMemo2,
        fldMemo3,
        fldMemo4,

        Count
    }
}
