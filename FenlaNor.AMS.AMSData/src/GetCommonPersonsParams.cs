namespace FenlaNor.AMS.AMSData
{
	using System;
	using System.Collections.Generic;

	
	/// <summary>
	/// Query options for person searches; no defaults are set, so collections start null and
	/// booleans false.
	/// </summary>
	public sealed class GetCommonPersonsParams
	{
		/// <summary> <para>
		/// Represents the SelectRoleMember::SelectedPersonIds list (RoleMember[PersonId] context)</para>
		/// <para>
		/// return only exact SelectedPersonIds in combobox::_GroopPerson</para></summary>
		public IList<int> PersonIds { get; set; }
		
		/// <summary>
		/// 20120913 Added for searching Flags by roles
		/// </summary>
		public ICollection<int> RoleIds { get; set; }

		/// <summary>
		/// 20180308 Added for assaigning Screening Assessments by roles
		/// </summary>
		public ICollection<int> GroupIds { get; set; }

		/// <summary>
		/// 20120913 Added for searching Flags by roles
		/// </summary>
		public ICollection<int> RegionIds { get; set; }

		public string SearchText { get; set; }
		/// <summary>
		/// Null means no gender filter is given.
		/// </summary>
		public int[] Genders { get; set; }
		public bool CurrentRoleRequired { get; set; }
		public bool CurrentGroupRequired { get; set; }
		public bool HideAthletesInNoGroups { get; set; }
		public bool IncludeSoundEx { get; set; }
		public bool IncludeSelf { get; set; }

		public GetCommonPersonsParams()
		{
		}
	}
}
