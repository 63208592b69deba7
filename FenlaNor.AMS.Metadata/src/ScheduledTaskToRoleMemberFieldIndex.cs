using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the ScheduledTaskToRoleMemberEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum ScheduledTaskToRoleMemberFieldIndex
	{
		/// <summary>The fldScheduledTask field.</summary>
		fldScheduledTask,
		/// <summary>The fldRoleMembership field.</summary>
		fldRoleMembership,
		/// <summary>
		/// fldScheduledTask is 0 and fldRoleMembership is 1, so Count is 2.
		/// </summary>
		Count
	};
}
