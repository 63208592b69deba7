/*
 * Numbers the four App fields from zero; Count comes last and equals four.
 */
namespace FenlaNor.Central.Metadata
{
    using DalneTor.Metadata;
    using System.Reflection;
    
    
    [Obfuscation(Exclude=true)]
    public enum AppFieldIndex
    {
        fldPlatform = 0,
        
        fldUrl,
        
        fldMessage,
        
        fldVersion,
        
        Count,
    }
}
