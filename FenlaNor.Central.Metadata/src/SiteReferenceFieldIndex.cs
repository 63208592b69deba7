/*
 * Gives each SiteReference field a zero-based position, from fldSiteReferenceId at 0 to
 * fldLogCloudEncryptionKey at 8.
 */
namespace FenlaNor.Central.Metadata
{
    using DalneTor.Metadata;
    using System.Reflection;
    
    
    [Obfuscation(Exclude=true)]
    public enum SiteReferenceFieldIndex
    {
        
        fldSiteReferenceId = 0,
        
        fldName,
        
        fldIsActive,
        
        fldDescription,
        
        fldForeColorArgb,
        
        fldBackColorArgb,
        
        fldLogCloudUrl,
        
        fldLogCloudEncryptionVersion,
        
        fldLogCloudEncryptionKey,
        
        /// <summary>
        /// Count follows the last field, so its value, 9, is the field total.
        /// </summary>
        Count,
    }
}
