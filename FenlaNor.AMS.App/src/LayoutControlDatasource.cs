/*
 * Bundles a layout, its fields, permission, role-to-role access, user context and descendant
 * region ids, each stored by the constructor in a readonly field and exposed through a getter.
 * Only the assessment field persons array can be replaced afterwards, and MainAssessmentPersonId
 * derives a person id from it on each read.
 */
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
	public class LayoutControlDatasource
	{
		readonly Layout _layout;
		readonly LayoutField[] _layoutFields;
		readonly LayoutPermission _layoutPermission;
		readonly LayoutRole2RoleAccess[] _role2RoleAccess;
		readonly UserContext _userContext;
		readonly int[] _descendantRegionIds;
		/// <summary>
		/// The only writable field; it stays null until the setter runs, so MainAssessmentPersonId
		/// returns FP.UnknownId before that.
		/// </summary>
		AssessmentFieldPerson[] _assessmentFieldPersons;

		public int[] DescendantRegionIds
		{
			get { return _descendantRegionIds; }
		}

		public Layout Layout
		{
			get { return _layout; }
		}

		public LayoutField[] LayoutFields
		{
			get { return _layoutFields; }
		}

		public UserContext UserContext
		{
			get { return _userContext; }
		}

	    public LayoutPermission LayoutPermission
	    {
	        get { return _layoutPermission; }
	    }

		public LayoutRole2RoleAccess[] LayoutRole2RoleAccess
		{
			get { return _role2RoleAccess; }
		}

		public AssessmentFieldPerson[] AssessmentFieldPersons
		{
			get { return _assessmentFieldPersons; }
			set { _assessmentFieldPersons = value; }
		}

		public int MainAssessmentPersonId
		{
			get
			{
				int id = FP.UnknownId;

				if(_assessmentFieldPersons != null)
				{
					// Takes the first entry whose own Id equals FP.UnknownId; when none matches,
					// the result stays FP.UnknownId.
					AssessmentFieldPerson item = _assessmentFieldPersons.Where(x => x.Id == FP.UnknownId).FirstOrDefault();

					if(item != null)
						id = item.PersonId;
				}
				
				return id;
			}
		}

		public LayoutControlDatasource(Layout layout, LayoutField[] layoutFields, LayoutPermission layoutPermission, LayoutRole2RoleAccess[] role2RoleAccess, UserContext userContext, int[] descendantRegionIds)
		{
		    _descendantRegionIds = descendantRegionIds;
		    _layout = layout;
			_layoutFields = layoutFields;
		    _layoutPermission = layoutPermission;
		    _role2RoleAccess = role2RoleAccess;
		    _userContext = userContext;
		}
	}
}
