/*
 * A two-valued choice between the decoding and encoding direction.
 */
namespace DalneTor.Utilities
{
    public enum EncodingMode
    {
        Decode,
        Encode
    }
}
