/*
 * Gives each FatalLog field a zero-based position, from fldId at 0 to fldLogDateString at 10.
 */
namespace FenlaNor.Central.Metadata
{
    using DalneTor.Metadata;
    using System.Reflection;
    
    
    [Obfuscation(Exclude=true)]
    public enum FatalLogFieldIndex
    {
        fldId = 0,
        
        fldDateTimeUtc,
        
        fldSiteId,
        
        fldErrorText,
        
        fldPersonId,
        
        fldPersonName,
        
        fldUrl,
        
        fldAppType,
        
        fldAppVersion,
        
        fldLogSuffix,
        
        fldLogDateString,
        
        /// <summary>
        /// Count follows the last field, so its value, 11, is the number of fields.
        /// </summary>
        Count,
    }
}
