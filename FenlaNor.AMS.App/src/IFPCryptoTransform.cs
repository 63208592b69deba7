/*
 * Encrypt and decrypt transforms over byte arrays; ISettingsManager.Init accepts one next to its
 * file storage.
 */
namespace FenlaNor.AMS.App
{
    public interface IFPCryptoTransform
    {
        byte[] Encrypt(byte[] value);
        byte[] Decrypt(byte[] value);
    }
}
