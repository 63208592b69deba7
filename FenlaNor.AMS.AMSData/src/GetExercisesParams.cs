/*
 * Holds the options for IDataAccess.GetExercises; the constructor sets defaults that callers
 * override with object initializers, as AddValuesForSCExercise does.
 */
namespace FenlaNor.AMS.AMSData
{
	using DalneTor.Core;
	using FenlaNor.AMS.Metadata;
	using System.Collections.Generic;

	
	/// <summary>
	/// Class usage: 20140927 added OrderByFieldIndexes to enable the sort order
	/// </summary>
	public sealed class GetExercisesParams
	{
		public GetExercisesParams()
		{
			this.SearchText = null;
			// Defaults: an unknown creator, the exercise library video type only, no person or
			// region lists, only the caller's own or their persons' exercises, and no items of
			// visible creators.
			this.CreatedBy = FP.UnknownId;
			this.VideoType = VideoType.ExerciseLibrary;
			this.PersonIds = null;
			this.RegionIds = null;
			this.OrderByFieldIndexes = null;
			this.OnlyMeCreatorOrMyPersons = true;
			this.IncludeItemsForCreatorsICanSee = false;
		}

		public string SearchText { get; set; }
		public int CreatedBy { get; set; }
		public VideoType VideoType { get; set; }
		public IList<int> PersonIds { get; set; }
		public IList<int> RegionIds { get; set; }
		public IList<SCExerciseFieldIndex> OrderByFieldIndexes { get; set; }
		public bool OnlyMeCreatorOrMyPersons { get; set; }
		public bool IncludeItemsForCreatorsICanSee { get; set; }
	}
}
