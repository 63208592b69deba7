/*
 * Gives each User field a zero-based position, from fldUserId at 0 to fldIsActive at 5.
 */
namespace FenlaNor.Central.Metadata
{
    using DalneTor.Metadata;
    using System.Reflection;
    
    
    [Obfuscation(Exclude=true)]
    public enum UserFieldIndex
    {
        fldUserId = 0,
        
        fldUsername,
        
        fldName,
        
        fldEmail,
        
        fldPasswordHash,
        
        fldIsActive,
        
        /// <summary>
        /// Count, placed last, equals 6, the number of fields.
        /// </summary>
        Count,
    }
}
