/*
 * Ends a console process after a fatal error. It passes the app, licence and database details
 * together with the exception to ErrorHelper.ReportFatalAndGetErrorText. It then prints the
 * returned text, pauses for two seconds and exits with code 1. If the report call throws, a fixed
 * generic message is printed instead, and the exit still happens.
 */
using System;
using System.IO;

namespace DalneTor.GameAnalysis.Utilities
{
    public sealed class ConsoleErrorHandler
    {
        /// <summary>
        /// Never returns to its caller, because Environment.Exit ends the process.
        /// </summary>
        public static void Fatal(
			// From AppEnvironment
            string companyName,
            int productNumber,
            string productDisplayName,
            string productShortName,
            int appNumber,
            string appShortName,
            string programFolder,
            string iniFileName,
            System.Reflection.Assembly applicationAssembly,
            string envXml,
            string currentDatabaseVersion,
            string currentDatabaseFullName,
            string currentDatabasePassword,
            // From licence
            int licenceNumber,
            string licenceeName,
            System.DateTime licenceExpiryDate,
            int licenceOptionsMask,
            byte licenceCallTypeMask,
            int licenceOptionsByCallTypeRaw,
            string licenceKey,
            // Actual exception and possible error bug stream 
            System.Exception exception
            )
        {
            // Nothing in this method assigns bugStream, so it is passed to the report call as
            // null.
            MemoryStream bugStream = null;
            // try to create bug stream,  Exception generating bug stream, should not stop us from trying to descibe the original error too
            string description = "This application has encountered a problem and needs to close.";
            // The catch swallows any failure of the report step, so the default description is
            // still printed and the process still exits.
            try
            {
                var getDatabaseVersion = currentDatabaseVersion;
                description = ErrorHelper.ReportFatalAndGetErrorText(
                    companyName,
                    productNumber,
                    productDisplayName,
                    productShortName,
                    appNumber,
                    appShortName,
                    programFolder,
                    iniFileName,
                    applicationAssembly,
                    envXml,
                    getDatabaseVersion,
                    currentDatabaseFullName,
                    currentDatabasePassword,
                    // From licence
                    licenceNumber,
                    licenceeName,
                    licenceExpiryDate,
                    licenceOptionsMask,
                    licenceCallTypeMask,
                    licenceOptionsByCallTypeRaw,
                    licenceKey, 
                    // Actual exception and possible error bug stream 
                    exception,
                    bugStream
                    );
            }
            catch
            {
                // ignore any other exception
            }
            Console.WriteLine(description);
            // Pauses for two seconds after the message is printed, before the process terminates.
            System.Threading.Thread.Sleep(2000);
            // Exit code 1 reports failure to whatever started the process.
            Environment.Exit(1);
        }
    }
}
