/*
 * Numbers the two SiteReferencePlatform fields, 0 and 1; Count equals 2.
 */
namespace FenlaNor.Central.Metadata
{
    using DalneTor.Metadata;
    using System.Reflection;
    
    
    [Obfuscation(Exclude=true)]
    public enum SiteReferencePlatformFieldIndex
    {
        
        fldSiteReferenceId = 0,
        
        fldPlatform,
        
        Count,
    }
}
