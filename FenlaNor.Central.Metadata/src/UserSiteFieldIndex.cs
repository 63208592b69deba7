/*
 * Numbers the UserSite fields from 0, the first value when none is written; UserSiteOrm casts
 * these to int for its IOrm calls.
 */
namespace FenlaNor.Central.Metadata
{
    using DalneTor.Metadata;
    using System.Reflection;
    
    
    [Obfuscation(Exclude=true)]
    public enum UserSiteFieldIndex
    {
        
        fldUserSiteId,
        
        fldUserId,
        
        fldSiteReferenceId,
        
        fldCreatorId,
        
        fldDateCreated,
        
        fldDateLastUpdated,
        
        fldIsActive,
        
        fldUserName,
        
        fldLastUpdatedById,
        
        /// <summary>
        /// Count is 9, one past fldLastUpdatedById at 8.
        /// </summary>
        Count,
    }
}
