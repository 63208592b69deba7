/*
 * Reads layouts, permissions, fields, validation rules, benchmarks, codes, groups, group members
 * and clubs from the table store in _db. Each method names a DbTable, a Create factory that builds
 * the typed record and, for most, a predicate that picks which rows are kept. Collection arguments
 * are first copied into HashSets so each scanned row costs one lookup. Single-id overloads wrap
 * their id in a one-element array and reuse the batch method. A -1 id matches every row in some
 * layout and group-member lookups. FindAllByLayouts is static and queries through the IDataAccess
 * it is given rather than _db.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.SC;

namespace FenlaNor.AMS.App
{
  public sealed partial class DbAccessLayer
  {
    public Layout[] GetLayouts( LayoutType layoutType )
    {
      // Rows store LayoutType as an int, so the enum argument is cast to int before comparing.
      return _db.GetItems<Layout>( (int)DbTable.Layout, new DbAccess.CreateRecordDelegate<Layout>( Layout.Create ),
        item =>
        {
          return item.LayoutType == (int)layoutType;
        } );
    }

    public Layout[] GetLayouts( LayoutType layoutType, int siteId )
    {
      return _db.GetItems<Layout>( (int)DbTable.Layout, new DbAccess.CreateRecordDelegate<Layout>( Layout.Create ),
        item =>
        {
          return item.LayoutType == (int)layoutType && item.SiteId == siteId;
        } );
    }

    public Layout[] GetLayoutsByLayoutId( int layoutId )
    {
      return _db.GetItems<Layout>( (int)DbTable.Layout, new DbAccess.CreateRecordDelegate<Layout>( Layout.Create ),
        item =>
        {
          // Passing -1 makes the predicate true for every row, so this returns all layouts instead
          // of one.
          return ( item.LayoutId == layoutId ) || ( layoutId == -1 );
        } );
    }

    public Layout[] GetLayoutsByParentLayoutId( int layoutId )
    {
      return _db.GetItems<Layout>( (int)DbTable.Layout, new DbAccess.CreateRecordDelegate<Layout>( Layout.Create ),
        item =>
        {
          return ( item.ParentLayoutId == layoutId );
        } );
    }

    public Layout FindLayout( int layoutId )
    {
      // Looks the layout up by its key value rather than scanning with a predicate.
      return _db.FindItem<Layout>( (int)DbTable.Layout, new DbAccess.CreateRecordDelegate<Layout>( Layout.Create ), layoutId );
    }

    public Layout[] GetLayoutsWithWizards( ICollection<LayoutType> layoutTypes )
    {
      // Copying the types into a HashSet gives one lookup per scanned row and collapses duplicate
      // types.
      var layoutTypesHashSet = new HashSet<LayoutType>( layoutTypes );
      Layout[] layouts = _db.GetItems<Layout>( (int)DbTable.Layout, new DbAccess.CreateRecordDelegate<Layout>( Layout.Create ),
        item =>
        {
          return layoutTypesHashSet.Contains( (LayoutType)item.LayoutType );
        } );

      // The wizard group template layouts are fetched so their ParentLayoutId values can show
      // which layouts own a wizard.
      Layout[] allWizardGroupTemplates = GetLayouts( new LayoutType[] { LayoutType.WizardGroupTemplate } );
      HashSet<int> ids = new HashSet<int>( allWizardGroupTemplates.Select( x => x.ParentLayoutId ).Distinct().ToArray() );

      // Keeps only requested layouts that are a parent of some template. For example, with layouts
      // 5 and 7 requested and templates whose ParentLayoutId is 5, only layout 5 is returned.
      Layout[] filteredLayouts = layouts.Where( x => ids.Contains( x.LayoutId ) ).ToArray();

      return filteredLayouts;
    }

    public LayoutPermission[] GetLayoutPermissions()
    {
      return _db.GetItems<LayoutPermission>( (int)DbTable.LayoutPermission, new DbAccess.CreateRecordDelegate<LayoutPermission>( LayoutPermission.Create ), null );
    }

    public LayoutPermission[] GetLayoutPermissions( int layoutId, int roleId )
    {
      return _db.GetItems<LayoutPermission>( (int)DbTable.LayoutPermission, new DbAccess.CreateRecordDelegate<LayoutPermission>( LayoutPermission.Create ),
            item =>
            {
              return ( item.LayoutId == layoutId && item.RoleId == roleId );
            } );
    }

    public LayoutPermission[] GetLayoutPermissions( int roleId )
    {
      return _db.GetItems<LayoutPermission>( (int)DbTable.LayoutPermission, new DbAccess.CreateRecordDelegate<LayoutPermission>( LayoutPermission.Create ),
        item =>
        {
          return ( item.RoleId == roleId );
        } );
    }

    public LayoutPermission[] GetLayoutPermissionsByLayoutId( int layoutId )
    {
      // Wraps the id in a one-element array so single and batch lookups go through the same
      // key-prefix path.
      return GetLayoutPermissionsByLayoutIds( new int[] { layoutId } );
    }

    public LayoutPermission[] GetLayoutPermissionsByLayoutIds( ICollection<int> layoutIds )
    {
      // Hands the ids to GetItemsByPrimaryKeyPrefixIds with LayoutId as the key selector, instead
      // of filtering the whole table with a predicate as the role-based overloads do.
      return GetItemsByPrimaryKeyPrefixIds( layoutIds, (int)DbTable.LayoutPermission, LayoutPermission.Create, item => item.LayoutId );
    }

    public LayoutPermission[] GetLayoutPermissions( ICollection<int> layoutIds, int roleId )
    {
      HashSet<int> layoutIdsHashSet = new HashSet<int>( layoutIds );

      return _db.GetItems<LayoutPermission>( (int)DbTable.LayoutPermission, new DbAccess.CreateRecordDelegate<LayoutPermission>( LayoutPermission.Create ),
        item =>
        {
          // A row must match both a listed layout and the role. An empty layoutIds collection
          // therefore yields no permissions.
          return ( layoutIdsHashSet.Contains( item.LayoutId ) && item.RoleId == roleId );
        } );
    }

    public InjuryCode[] GetInjuryCodes()
    {
      return _db.GetItems<InjuryCode>( (int)DbTable.InjuryCode, new DbAccess.CreateRecordDelegate<InjuryCode>( InjuryCode.Create ), null );
    }

    public LayoutFieldRolePermission[] GetLayoutFieldRolePermissions()
    {
      return _db.GetItems<LayoutFieldRolePermission>( (int)DbTable.LayoutFieldRolePermission, new DbAccess.CreateRecordDelegate<LayoutFieldRolePermission>( LayoutFieldRolePermission.Create ), null );
    }

    public LayoutFieldRolePermission[] GetLayoutFieldRolePermissions( ICollection<int> layoutIds, int roleId )
    {
      HashSet<int> layoutIdsHashSet = new HashSet<int>( layoutIds );

      return _db.GetItems<LayoutFieldRolePermission>( (int)DbTable.LayoutFieldRolePermission, new DbAccess.CreateRecordDelegate<LayoutFieldRolePermission>( LayoutFieldRolePermission.Create ),
        item =>
        {
          // Same layout-and-role filter as the layout permission lookup, applied to per-field role
          // permissions.
          return ( layoutIdsHashSet.Contains( item.LayoutId ) && item.RoleId == roleId );
        } );
    }

    public LayoutFieldRolePermission[] GetLayoutFieldRolePermissions( int layoutId, int roleId )
    {
      return _db.GetItems<LayoutFieldRolePermission>( (int)DbTable.LayoutFieldRolePermission, new DbAccess.CreateRecordDelegate<LayoutFieldRolePermission>( LayoutFieldRolePermission.Create ),
        item =>
        {
          return ( item.LayoutId == layoutId && item.RoleId == roleId );
        } );
    }

    public SiteParams[] GetSiteParams()
    {
      return _db.GetItems<SiteParams>( (int)DbTable.SiteParams, new DbAccess.CreateRecordDelegate<SiteParams>( SiteParams.Create ), null );
    }

    public LayoutField[] GetLayoutFieldsByLayoutIdsControlTypes( ICollection<int> layoutIds, ICollection<FPControlType> controlTypes )
    {
      HashSet<int> layoutIdsHashSet = new HashSet<int>( layoutIds );
      HashSet<FPControlType> controlTypesHashSet = new HashSet<FPControlType>( controlTypes );

      return _db.GetItems<LayoutField>( (int)DbTable.LayoutField, new DbAccess.CreateRecordDelegate<LayoutField>( LayoutField.Create ),
        item =>
        {
          // Both sets must contain the row's value, so an empty controlTypes collection returns
          // nothing even when layouts match.
          return ( layoutIdsHashSet.Contains( item.LayoutId ) && controlTypesHashSet.Contains( item.ControlType ) );
        } );
    }

    public LayoutField[] GetLayoutFieldsByMedicalFieldType( MedicalField medicalField )
    {
      // MedicalFieldType is stored as an int, so the enum is cast before comparing.
      return _db.GetItems<LayoutField>( (int)DbTable.LayoutField, new DbAccess.CreateRecordDelegate<LayoutField>( LayoutField.Create ), item => item.MedicalFieldType == (int)medicalField );
    }

    public LayoutField[] GetLayoutFields()
    {
      return _db.GetItems<LayoutField>( (int)DbTable.LayoutField, new DbAccess.CreateRecordDelegate<LayoutField>( LayoutField.Create ), null );
    }

    public LayoutField[] GetLayoutFieldsByLayoutId( int layoutId )
    {
      // Reuses the collection overload with a one-element array.
      return GetLayoutFieldsByLayoutId( new int[] { layoutId } );
    }

    public LayoutField[] GetLayoutFieldsByLayoutId( ICollection<int> layoutIds )
    {
      // Fields are fetched through the key-prefix helper with LayoutId as the selector, like the
      // layout permission batch lookup.
      return GetItemsByPrimaryKeyPrefixIds( layoutIds, (int)DbTable.LayoutField,
              LayoutField.Create, delegate ( LayoutField item ) { return item.LayoutId; } );

    }

    public LayoutValidationRule[] GetLayoutValidationRulesByLayoutId( int layoutId )
    {
      return _db.GetItems<LayoutValidationRule>( (int)DbTable.LayoutValidationRule, new DbAccess.CreateRecordDelegate<LayoutValidationRule>( LayoutValidationRule.Create ),
            item =>
            {
              return ( item.LayoutId == layoutId );
            } );
    }

    public Benchmark[] GetBenchmarks()
    {
      return _db.GetItems<Benchmark>( (int)DbTable.Benchmark, new DbAccess.CreateRecordDelegate<Benchmark>( Benchmark.Create ), null );
    }

    public Benchmark[] GetBenchmarks( ICollection<int> benchmarkSetIds )
    {
      HashSet<int> benchmarkSetIdsHashSet = new HashSet<int>( benchmarkSetIds );

      // Keeps benchmarks whose BenchmarkSetId is in the given set. Duplicate ids in the argument
      // collapse in the HashSet.
      return _db.GetItems<Benchmark>( (int)DbTable.Benchmark, new DbAccess.CreateRecordDelegate<Benchmark>( Benchmark.Create ),
        item =>
        {
          return benchmarkSetIdsHashSet.Contains( item.BenchmarkSetId );
        } );
    }

    /// <summary>
    /// Collects the benchmark set ids named by the given fields and asks dal for their benchmarks.
    /// For example, fields with set ids 3, FP.UnknownId and 3 produce the array [3, 3].
    /// </summary>
    public static IList<Benchmark> FindAllByLayouts( IDataAccess dal, IList<LayoutField> layoutFields )
    {
      LayoutField[] layoutFieldArr = layoutFields.ToArray();
      // Sized for the worst case of every field having a set. cnt tracks how many slots are
      // filled.
      int[] benchmarkSetIds = new int[layoutFieldArr.Length];

      int cnt = 0;
      for ( int i = 0; i < layoutFieldArr.Length; i++ )
      {
        LayoutField layoutField = layoutFieldArr[i];
        // Fields without a benchmark set (BenchmarkSetId 28) are skipped.
        // Duplicate set ids are not removed and are passed on as they stand.
        if ( layoutField.BenchmarkSetId != FP.UnknownId )
        {
          benchmarkSetIds[cnt] = layoutField.BenchmarkSetId;
          cnt++;
        }
      }

      if ( cnt > 0 )
      {
        // Trims the unfilled tail. Without this, the leftover default zeros would be passed on as
        // set ids.
        Array.Resize( ref benchmarkSetIds, cnt );
        return dal.GetBenchmarksByBenchmarkSetIds( benchmarkSetIds );
      }
      else
      {
        // When no field has a set, dal is not called and an empty array is returned.
        return new Benchmark[] { };
      }
    }

    public Code[] GetCodes()
    {
      return _db.GetItems<Code>( (int)DbTable.Code, new DbAccess.CreateRecordDelegate<Code>( Code.Create ), null );
    }

    public Code[] GetCodes( ICollection<int> codeTypeIds )
    {
      HashSet<int> codeTypeIdsHashSet = new HashSet<int>( codeTypeIds );

      return _db.GetItems<Code>( (int)DbTable.Code, new DbAccess.CreateRecordDelegate<Code>( Code.Create ),
        item =>
        {
          return codeTypeIdsHashSet.Contains( item.CodeTypeId );
        } );
    }

    public Code[] GetCodes( int codeTypeId )
    {
      return _db.GetItems<Code>( (int)DbTable.Code, new DbAccess.CreateRecordDelegate<Code>( Code.Create ),
        item =>
        {
          return item.CodeTypeId == codeTypeId;
        } );
    }

    public Code FindCode( int codeTypeId, int codeId )
    {
      // FindItem takes the code type id and code id in that order as the two parts of the record's
      // key.
      return _db.FindItem<Code>( (int)DbTable.Code, new DbAccess.CreateRecordDelegate<Code>( Code.Create ), codeTypeId, codeId );
    }

    public CodeType[] GetCodeTypes()
    {
      return _db.GetItems<CodeType>( (int)DbTable.CodeType, new DbAccess.CreateRecordDelegate<CodeType>( CodeType.Create ), null );
    }

    public CodeType[] GetCodeTypes( ICollection<int> codeTypeIds )
    {
      HashSet<int> codeTypeIdsHashSet = new HashSet<int>( codeTypeIds );

      return _db.GetItems<CodeType>( (int)DbTable.CodeType, new DbAccess.CreateRecordDelegate<CodeType>( CodeType.Create ),
        item =>
        {
          return codeTypeIdsHashSet.Contains( item.CodeTypeId );
        } );
    }

    public CodeType FindCodeType( int codeTypeId )
    {
      // Looks up a single code type by its key. The array overload above filters by a set of ids
      // instead.
      return _db.FindItem<CodeType>( (int)DbTable.CodeType, new DbAccess.CreateRecordDelegate<CodeType>( CodeType.Create ), codeTypeId );
    }

    public Group[] GetGroups()
    {
      return _db.GetItems<Group>( (int)DbTable.Group, new DbAccess.CreateRecordDelegate<Group>( Group.Create ), null );
    }

    public Group[] GetGroupsByGroupIds( ICollection<int> groupIds )
    {
      HashSet<int> groupIdsHashSet = new HashSet<int>( groupIds );

      return _db.GetItems<Group>( (int)DbTable.Group, new DbAccess.CreateRecordDelegate<Group>( Group.Create ),
        item =>
        {
          return groupIdsHashSet.Contains( item.GroupId );
        } );
    }

    public Group FindGroup( int groupId )
    {
      // Finds one group by its key. GetGroupsByGroupIds scans and filters by a set of ids.
      return _db.FindItem<Group>( (int)DbTable.Group, new DbAccess.CreateRecordDelegate<Group>( Group.Create ), groupId );
    }

    public GroupMember[] GetGroupMembers()
    {
      return _db.GetItems<GroupMember>( (int)DbTable.GroupMember, new DbAccess.CreateRecordDelegate<GroupMember>( GroupMember.Create ), null );
    }

    public GroupMember[] GetGroupMembersByRoleMembershipId( int roleMembershipId )
    {
      return _db.GetItems<GroupMember>( (int)DbTable.GroupMember, new DbAccess.CreateRecordDelegate<GroupMember>( GroupMember.Create ),
        item =>
        {
          return item.RoleMembershipId == roleMembershipId;
        } );
    }

    public GroupMember[] GetGroupMembersByRoleMembershipIds( ICollection<int> roleMembershipIds )
    {
      HashSet<int> roleMembershipIdsHashSet = new HashSet<int>( roleMembershipIds );

      return _db.GetItems<GroupMember>( (int)DbTable.GroupMember, new DbAccess.CreateRecordDelegate<GroupMember>( GroupMember.Create ),
        item =>
        {
          // Matches any of the given role membership ids. Duplicates in the argument do not
          // duplicate results.
          return roleMembershipIdsHashSet.Contains( item.RoleMembershipId );
        } );
    }

    public GroupMember[] GetGroupMembers( int groupId )
    {
      return _db.GetItems<GroupMember>( (int)DbTable.GroupMember, new DbAccess.CreateRecordDelegate<GroupMember>( GroupMember.Create ),
        item =>
        {
          // A groupId of -1 makes the predicate true for every member, whatever group it is in.
          return ( groupId == -1 ) || ( item.GroupId == groupId );
        } );
    }

    public GroupMember[] GetGroupMembers( ICollection<int> groupIds )
    {
      HashSet<int> groupIdsHashSet = new HashSet<int>( groupIds );

      return _db.GetItems<GroupMember>( (int)DbTable.GroupMember, new DbAccess.CreateRecordDelegate<GroupMember>( GroupMember.Create ),
        item =>
        {
          // If the collection contains -1 anywhere, every member matches regardless of the other
          // ids.
          return groupIdsHashSet.Contains( -1 ) || groupIdsHashSet.Contains( item.GroupId );
        } );
    }

    public GroupMember[] GetGroupMembers( ICollection<int> groupIds, bool currentGroupMembersOnly )
    {
      // Read once before the scan so every row is compared against the same instant.
      DateTime now = DateTime.UtcNow;

      if ( currentGroupMembersOnly )
      {
        HashSet<int> groupIdsHashSet = new HashSet<int>( groupIds );
        return _db.GetItems<GroupMember>( (int)DbTable.GroupMember, new DbAccess.CreateRecordDelegate<GroupMember>( GroupMember.Create ),
        item =>
        {
          // A member is current when its start is at or before now and its end is strictly after
          // now. With start 10:00 and end 12:00, a member checked at 12:00 is excluded.
          return ( groupIdsHashSet.Contains( -1 ) || groupIdsHashSet.Contains( item.GroupId ) ) &&
                    ( currentGroupMembersOnly && item.DateStartCentral <= now && item.DateEndCentral > now );
        } );
      }
      else
      {
        // Without the current-only filter, this falls back to the overload that keeps every member
        // of the groups, including the -1 match-all.
        return GetGroupMembers( groupIds );
      }
    }

    public GroupMember[] GetGroupMembers( ICollection<int> groupIds, DateTime fromDate, DateTime toDate )
    {
      HashSet<int> groupIdsHashset = new HashSet<int>( groupIds );

      // Keeps members whose period overlaps fromDate..toDate, with both ends inclusive. There is
      // no -1 match-all here, so only listed group ids match.
      return _db.GetItems<GroupMember>( (int)DbTable.GroupMember, new DbAccess.CreateRecordDelegate<GroupMember>( GroupMember.Create ),
        item =>
        {
          if ( !groupIdsHashset.Contains( item.GroupId ) )
            return false;
          // A member starting after the window's end is dropped. FP.UnknownDate as toDate disables
          // this bound.
          if ( toDate != FP.UnknownDate && toDate < item.DateStartCentral )
            return false;
          // A member that ended before the window starts is dropped. For example, a member ending
          // on day 20 is excluded when fromDate is day 21 but kept when fromDate is day 20.
          if ( fromDate != FP.UnknownDate && fromDate > item.DateEndCentral )
            return false;
          return true;
        } );
    }

    public Club[] GetClubs()
    {
      // Delegates to the id-based lookup, passing null instead of an id collection.
      return GetClubsByClubIds( null );
    }

    public Club[] GetClubsByClubIds( ICollection<int> clubIds )
    {
      // Uses the primary-key helper with ClubId as the key selector.
      return GetItemsByPrimaryKeyIds( clubIds, (int)DbTable.Club, Club.Create, delegate( Club club ) { return club.ClubId; } );
    }

  }
}
