using System;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	///  Specifies how a layout is allowed to be used.
	/// </summary>
	[Flags]
	public enum ReportLayoutAccessFlags
	{
		/// <summary>All flags are cleared.</summary>
		None = 0,

		/// <summary>Indicates that the user can view the assessment or response for persons in the user's region.</summary>
		CanViewGroupsMyRegion = 0x01,

		/// <summary>Indicates that the users can view the assessment or response for persons in other regions.</summary>
		CanViewGroupsOtherRegions = 0x02,

		/// <summary>Indicates that the user can view the response if the user created it.</summary>
		CanViewIfCreatedByMe = 0x04,

		/// <summary>Indicates that the user can view the response if it is about the user.</summary>
		CanViewIfAboutMe = 0x08,

		/// <summary>Indicates that the layout can be used in the report.</summary>
		Existence = 0x10,
	}
}
