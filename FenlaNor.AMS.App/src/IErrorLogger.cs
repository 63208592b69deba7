/*
 * Receives exceptions for logging through a single method that takes the Exception.
 */
using System;

namespace FenlaNor.AMS.App
{
    public interface IErrorLogger
    {
        void LogError(Exception ex);
    }
}
