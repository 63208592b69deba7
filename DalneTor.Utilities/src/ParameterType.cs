/*
 * Value kinds for ParameterStore parameters; None and Count bound the range accepted when loading.
 */
namespace DalneTor.Utilities
{
    public enum ParameterType
    {
        None = -1,
        Int32 = 0,
        String  = 1,
        Double  = 2,
        Boolean  = 3,
        DateTime  = 4,
        Int32Array = 5,
        StringArray = 6,
        BooleanArray = 7,
        Count = 8
    }
}
