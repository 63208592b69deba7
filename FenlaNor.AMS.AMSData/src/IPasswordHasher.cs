/*
 * Declares a disposable hasher that turns password and salt bytes into hash bytes.
 */
using System;

namespace FenlaNor.AMS.AMSData
{
    public interface IPasswordHasher : IDisposable
    {
        byte[] ComputeHash(byte[] password, byte[] salt);
    }
}
