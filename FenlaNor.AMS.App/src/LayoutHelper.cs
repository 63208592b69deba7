/*
 * Holds the layout helpers for the assessment screens. One instance caches layouts loaded by id,
 * and the static members work out date bounds and font scale, build list items, and save
 * assessments. InsertAssessment and UpdateAssessment follow the same path: they build field arrays
 * aligned by index to the layout's data fields, let UpdateFormulaValues fill the formula slots in
 * place, then add ORM rows and write pending-upload records in a fixed order, with attachment
 * streams stored through StoredFileHelper. The validation methods collect the person ids that the
 * person fields point to and check layout access before running Validator for each person.
 * GetDbAccessLayerSaveParams turns a SyncParams batch into parallel arrays of tables and key
 * ranges, and the remaining methods convert between assessment fields, typed values and pairs of
 * wizard and source fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.SC;

namespace FenlaNor.AMS.App
{
	/// <summary>
	/// The only instance state is the data access and the layout cache. Every static member takes
	/// its data access as a parameter and never touches them.
	/// </summary>
	public class LayoutHelper
	{
		/// <summary>
		/// The data access whose ORM GetLayout queries when a layout is not yet cached.
		/// </summary>
		IDataAccess _dal;
		/// <summary>
		/// Maps a layout id to a Layout that was found. Only successful lookups are stored and
		/// nothing here removes entries, so a found layout is loaded at most once for each helper
		/// instance.
		/// </summary>
		Dictionary<int, Layout> _cache;

		public LayoutHelper(IDataAccess dal)
		{
			_dal = dal;
			_cache = new Dictionary<int, Layout>();
		}

		/// <summary>
		/// Returns the cached layout, or loads it with LayoutOrm.Find and caches it. A layout that
		/// is not found returns null and is not cached, so every later call for that id queries the
		/// ORM again.
		/// </summary>
		public Layout GetLayout(int id)
		{
			Layout layout;
			if (!_cache.TryGetValue(id, out layout))
			{
				var x = new Layout();
				bool found = LayoutOrm.Find(x, _dal.Orm, id, false);
				if (found)
				{
					_cache.Add(id, x);
					layout = x;
				}
				else
				{
					layout = null;
				}
			}
			return layout;
		}

		/// <summary>
		/// Parses the SVG settings from an XML string. The reader is disposed when the using block
		/// ends, so SvgSettings.CreateFromXml must finish reading before it returns. A null def
		/// fails in the StringReader constructor.
		/// </summary>
		public static SvgSettings CreateSVGSettings(string def)
		{
			using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(new System.IO.StringReader(def)))
			{
				return SvgSettings.CreateFromXml(xr);
			}
		}

		/// <summary>
		/// The first item is the "all layouts" entry with Value -1. The sort is applied only to the
		/// layout items added after it, so that entry stays first. Layouts show GetName, which
		/// prefers ShortName.
		/// </summary>
		public static IList<IListItem> GetListItems(IAMSStrings amsStrings, IList<Layout> layouts)
		{
			var list = new List<IListItem>();
			list.Add(new ListControlValue { Text = amsStrings.All + " " + amsStrings.Layouts, Value = -1 });
			list.AddRange(layouts.Select(x => new ListControlValue(GetName(x), x.LayoutId)).OrderBy(x => x.Text).ToList());
			return list;
		}

		/// <summary>
		/// The earliest allowed test date is the later of 1950-01-01 and today minus
		/// (AllowPastDateDays + 1). A negative setting counts as zero. Example: with
		/// AllowPastDateDays = 7, n becomes 8, so the bound is today minus 8 days. With 0 the bound
		/// is yesterday.
		/// </summary>
		public static DateTime GetMinDate(Layout layout)
		{
			DateTime min = new DateTime(1950, 1, 1);
			DateTime now = DateTime.Now.Date;
			int n = layout.AllowPastDateDays;
			if (n < 0)
				n = 0;
			// The extra day means even a zero setting leaves one day before today inside the
			// bound.
			n++;
			var d2 = now.AddDays(0 - n);
			// The fixed floor wins only when the computed date falls before it.
			if (min < d2)
				min = d2;
			return min;
		}

		/// <summary>
		/// The mirror of GetMinDate: the earlier of 2050-01-01 and today plus (AllowFutureDateDays
		/// + 1), with negatives treated as zero. Example: AllowFutureDateDays = 3 gives today plus
		/// 4 days, and 0 gives tomorrow.
		/// </summary>
		public static DateTime GetMaxDate(Layout layout)
		{
			DateTime max = new DateTime(2050, 1, 1);
			DateTime now = DateTime.Now.Date;
			int n = layout.AllowFutureDateDays;
			if (n < 0)
				n = 0;
			n++;
			var d2 = now.AddDays(n);
			if (max > d2)
				max = d2;
			return max;
		}

		/// <summary>
		/// Returns the factor that shrinks or grows the layout so its limiting side matches the
		/// device. Example: a 1000x500 layout on an 800x600 device is landscape with ratio 0.5, and
		/// 800*0.5 = 400 &lt;= 600, so width limits and the scale is 800/1000 = 0.8. A zero layout
		/// dimension gives an infinite or NaN float instead of an exception.
		/// </summary>
		public static float GetFontScale(int layoutWidth, int layoutHeight, int deviceWidth, int deviceHeight)
		{
			float scale = 1.0f;
			// find how much we can scale down to fit on device
			if (WidthIsLimitingFactor(layoutWidth, layoutHeight, deviceWidth, deviceHeight))
			{
				scale = deviceWidth / ((float)layoutWidth);
			}
			else
			{
				scale = deviceHeight / ((float)layoutHeight);
			}
			return scale;
		}

		/// <summary>
		/// Compares the layout's short/long side ratio with the device. For portrait, the layout
		/// scaled to the device height is deviceHeight*ratio wide, and if that is wider than the
		/// device, width limits. For landscape or square, the layout scaled to the device width is
		/// deviceWidth*ratio tall, and if that fits the device height, width limits. Example: a
		/// 500x1000 layout on a 400x900 device gives 900*0.5 = 450 &gt; 400, so the result is true.
		/// </summary>
		public static bool WidthIsLimitingFactor(int layoutWidth, int layoutHeight, int deviceWidth, int deviceHeight)
		{
			bool widthIsLimitingFactor = false;

			double nonDeviceDimensionRatio = 1.0;
			bool isPortrait = false;

			if (layoutHeight > layoutWidth) // portrait
            {
				nonDeviceDimensionRatio = layoutWidth / ((double)layoutHeight);
				isPortrait = true;
            }
			else
            {
				nonDeviceDimensionRatio = layoutHeight / ((double)layoutWidth);
			}

			if (isPortrait)
            {
				// This test is strict while the landscape one uses <=. On an exact fit the two
				// choices give the same scale, so the different tie handling does not change
				// GetFontScale.
				if ((deviceHeight * nonDeviceDimensionRatio) > deviceWidth)
                {
					widthIsLimitingFactor = true;
				}
            }
            else
            {
				if ((deviceWidth * nonDeviceDimensionRatio) <= deviceHeight)
				{
					widthIsLimitingFactor = true;
				}
			}

			return widthIsLimitingFactor;
		}

		/// <summary>
		/// Loads every layout and filters in memory to the given layout plus the layouts whose
		/// ParentLayoutId is that id. Only direct children are included, not grandchildren.
		/// </summary>
		public static IList<Layout> GetLayoutsForEvaluateFormula(IDataAccess dal, int layoutId)
		{
			return LayoutOrm.FindAll(dal.Orm).Where(x => x.ParentLayoutId == layoutId || x.LayoutId == layoutId).ToList();
		}

		/// <summary>
		/// Each Attachment field's DefaultStringValue is read as a stored file id. int.Parse throws
		/// on an empty, null or non-numeric value, so every attachment field must carry a numeric
		/// default.
		/// </summary>
		public static IList<int> GetStoredFileIds(IList<LayoutField> layoutFields)
		{
			return layoutFields.Where(x => x.ControlType == FPControlType.Attachment).ToList().Select(x => int.Parse(x.DefaultStringValue)).ToList();
		}

		/// <summary>
		/// Uses the same id extraction as GetStoredFileIds, then loads all the files with one
		/// data-access call.
		/// </summary>
		public static IList<StoredFile> GetStoredFiles(IDataAccess dal, IList<LayoutField> layoutFields)
		{
			List<int> storedFileIds = layoutFields.Where(x => x.ControlType == FPControlType.Attachment).ToList().Select(x => int.Parse(x.DefaultStringValue)).ToList();
			return dal.GetStoredFiles(storedFileIds);
		}

		/// <summary>
		/// Uses ShortName when it is non-empty and Name otherwise. A null layout gives an empty
		/// string rather than throwing.
		/// </summary>
		public static string GetName(Layout layout)
		{
			var name = string.Empty;
			if (layout != null)
			{
				if (string.IsNullOrEmpty(layout.ShortName))
				{
					name = layout.Name;
				}
				else
				{
					name = layout.ShortName;
				}
			}
			return name;
		}

		/// <summary>
		/// Builds an unsaved Assessment. TestId is the id the caller supplies, which
		/// InsertAssessment takes from its reserved block. The created and modified timestamps are
		/// read separately, so they can differ by a few ticks. The batch id is FP.UnknownId and the
		/// assessment is not a draft.
		/// </summary>
		public static Assessment GetAssessment(IDataAccess dal, UserContext userContext, DateTime testDate, int layoutId, int personId, int testId)
		{
			return new Assessment { AssessmentLayoutId = layoutId, AthleteId_NotRequired = personId, BatchId = FP.UnknownId, ModifiedById = userContext.User, CreatorId = userContext.User, DateCreatedUTC = DateTime.UtcNow, IsDraft = false, TestId = testId, DateModifiedUTC = DateTime.UtcNow, TestDate = testDate };
		}

		/// <summary>
		/// Keeps the input order, uses the full Name and adds no "all" entry, unlike GetListItems.
		/// </summary>
		public static IList<IListItem> ToListItems(IList<Layout> layouts)
		{
			return layouts.Select(x => GetItem(x)).ToList();
		}

		public static IListItem GetItem(Layout layout)
		{
			return new ListControlValue { Text = layout.Name, Value = layout.LayoutId };
		}

		/// <summary>
		/// Builds a StoredFile record whose description is the file name. Both save methods
		/// overwrite Folder right after this call. The upload date stays FP.UnknownDate,
		/// ResourceDate is today's local date, and the modified time is the current UTC time.
		/// </summary>
		public static StoredFile CreateStoredFile(int nextNumber, UserContext userContext, string filename, double length)
		{
			var storedFile = new StoredFile { StoredFileId = nextNumber, CreatorId = userContext.User, FileName = filename, FileSize = length, ModifiedById = userContext.User };
			storedFile.Description = storedFile.FileName;
			storedFile.Folder = FP.UnknownId; //temporarily Invalid
			storedFile.DateUploadedUTC = FP.UnknownDate;
			storedFile.DateModifiedUTC = DateTime.UtcNow;
			storedFile.ResourceDate = DateTime.Now.Date;
			storedFile.AllowDownload = true;

			return storedFile;
		}

		/// <summary>
		/// for offline mode use
		/// </summary>
		public static void UpdateFormulaValues(LayoutField[] layoutDataFields, IExpressionFunctions externalFunctions, EntityDictionary layoutFieldEntityDictionary, IList<Assessment> assessments, Layout layout, Dictionary<int, AssessmentField[]> newAssessmentFields, IDictionary<int, IDictionary<string, ExpressionValue>> assessmentExtraValues)
		{
			// Parses the layout's formulas once, then recomputes the formula slots of each
			// assessment's field array in place. The callers read the results back from the same
			// arrays. Any exception is caught and ignored, so a failure leaves the arrays as they
			// were at that point and the save goes on.
			try
			{
				int formulaCount;
				int[] formulaFieldIndexes;
				FPValueType[] formulaValueTypes;
				Expression[] formulaExpressions;
				// The outputs are the formula count, each formula's index into layoutDataFields,
				// its value type and its parsed expression. All later calls are indexed by these.
				LayoutFormulae.PopulateFormulaValues_Prepare(layoutDataFields, externalFunctions, out formulaCount, out formulaFieldIndexes, out formulaValueTypes, out formulaExpressions);
				LayoutValueNameTable formulaNameTable = null;
				// The name table is only needed to evaluate formulas. With no formulas it stays
				// null, and PopulateDerivedAssessmentFields then does nothing.
				if (formulaCount > 0)
				{
					formulaNameTable = new LayoutValueNameTable(layoutDataFields, layoutFieldEntityDictionary, true);
				}

				foreach (var a in assessments)
				{
					AssessmentField[] newAssessmentFieldsForThisAssessment;
					// Both maps are keyed by the assessment's TestId. An assessment without an
					// entry gets an empty array.
					if (!newAssessmentFields.TryGetValue(a.TestId, out newAssessmentFieldsForThisAssessment))
					{
						newAssessmentFieldsForThisAssessment = new AssessmentField[0];
					}
					IDictionary<string, ExpressionValue> extraValuesForThisAssessment;
					// The extra values can stay null. Both save methods store null for every
					// assessment.
					assessmentExtraValues.TryGetValue(a.TestId, out extraValuesForThisAssessment);
					PopulateDerivedAssessmentFields(layout, layoutDataFields, formulaCount, formulaFieldIndexes, formulaValueTypes, formulaExpressions, formulaNameTable, a.TestId, newAssessmentFieldsForThisAssessment, extraValuesForThisAssessment);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Clears the formula slots, evaluates one row through an AssessmentLayoutValues wrapped
		/// around the same array, then stamps each resulting field with the assessment id and its
		/// layout field id. Those fields become rows that can be saved for that assessment.
		/// </summary>
		private static void PopulateDerivedAssessmentFields(Layout layout, LayoutField[] layoutFields, int formulaCount, int[] formulaFieldIndexes, FPValueType[] formulaValueTypes, Expression[] formulaExpressions, LayoutValueNameTable formulaNameTable, int assessmentId, AssessmentField[] assessmentFields, IDictionary<string, ExpressionValue> extraValues)
		{
			if (formulaCount > 0)
			{
				for (int i = 0; i < formulaCount; i++)
				{
					int fieldIndex = formulaFieldIndexes[i];
					// The old formula results are removed before evaluation, so they cannot feed
					// into the new values.
					assessmentFields[fieldIndex] = null;
				}
				var imv = new AssessmentLayoutValues(assessmentFields);
				LayoutFormulae.PopulateFormulaValues_OneRow(imv, formulaCount, formulaFieldIndexes, formulaValueTypes, formulaExpressions, formulaNameTable, extraValues);
				for (int i = 0; i < formulaCount; i++)
				{
					int fieldIndex = formulaFieldIndexes[i];
					var assessmentField = assessmentFields[fieldIndex];
					// A slot left null after evaluation has no result and is skipped, and the save
					// loops skip null slots too.
					if (assessmentField != null)
					{
						assessmentField.TestId = assessmentId;
						assessmentField.Id = layoutFields[fieldIndex].FieldId;
					}
				}
			}
		}

		/// <summary>
		/// Creates one assessment per person, and all of them share the entered field values and
		/// attachment files. The ids come from one reserved block: with 3 persons and GetNextNumber
		/// returning 500, the TestIds are 500, 501 and 502. A first pass builds the fields, folder
		/// and files for each assessment. UpdateFormulaValues then fills the formula slots, and a
		/// second pass adds the rows and pending uploads for each assessment and stores its
		/// attachments.
		/// </summary>
		public static SaveAssessmentResult InsertAssessment(IDataAccess dal, UserContext userContext, Layout layout, IList<int> personIds, DateTime testDate, IList<LayoutField> layoutFields, Dictionary<int, AssessmentField> layoutFieldIdToAssessmentField, Dictionary<int, MediaFile> layoutFieldIdToFile, int siteId, IFPFileStorage store, EntityDictionary entityDictionary, IExpressionFunctions externalFunctions, PreferencesHelper preferencesHelper)
		{
			// Only data-field controls take part. The saved field arrays are aligned by index with
			// this array.
			LayoutField[] layoutDataFields = layoutFields.Where(x => LayoutField.ControlTypeIsDataField(x.ControlType)).ToArray();
			var newAssessments = new List<Assessment>();
			// This map and the personIdTo maps below are all keyed by the new assessment's TestId.
			var layoutFieldIdToAssessmentFields = new Dictionary<int, AssessmentField[]>();
			var personIdToPersonFolder = new Dictionary<int, PersonFolder>();

			var personIdToAssessmentFieldPersons = new Dictionary<int, List<AssessmentFieldPerson>>();
			var personIdToStoredFiles = new Dictionary<int, List<StoredFile>>();

			var personIdToExpressionValues = new Dictionary<int, IDictionary<string, ExpressionValue>>();
			var attachments = new Dictionary<int, System.IO.Stream>();

			// Reserves one assessment number per person, and nextNumber++ hands them out in order.
			int nextNumber = dal.GetNextNumber(AutoNumberType.Assessment, personIds.Count);
			foreach (var personId in personIds)
			{
				Assessment newAssessment = GetAssessment(dal, userContext, testDate, layout.LayoutId, personId, nextNumber++);
				var assessmentFields = new List<AssessmentField>();
				// Each assessment gets its own copy of every entered field, stamped with its
				// TestId. The caller's AssessmentField objects are left unchanged here.
				foreach (var kvp in layoutFieldIdToAssessmentField)
				{
					var field = kvp.Value;
					var assessmentField = new AssessmentField
					{
						BooleanValue = field.BooleanValue,
						DateTimeValue = field.DateTimeValue,
						FloatValue = field.FloatValue,
						Id = field.Id,
						IntegerValue = field.IntegerValue,
						StringValue = field.StringValue,
						TestId = newAssessment.TestId
					};
					assessmentFields.Add(assessmentField);
				}
				// Files are stored only when a file map is given and a root AssessmentFiles folder
				// exists. Otherwise no folder or StoredFile is made and the fields keep their
				// entered values.
				if (layoutFieldIdToFile != null)
				{
					var pf = dal.FindRootByFolderType(null, -1, FPFolderType.AssessmentFiles).FirstOrDefault();
					if (pf != null)
					{
						// Counting the non-null files sizes the id block reserved below. When the
						// count is zero, no folder is made.
						int nFiles = layoutFieldIdToFile.Where(x => x.Value != null).Count();
						if (nFiles > 0)
						{
							// Each assessment gets its own folder under the root. Its name is the
							// TestId in invariant-culture digits, and its owner id is the TestId.
							PersonFolder personFolder = new PersonFolder { CreatorId = userContext.User, ModifiedById = userContext.User, DateCreatedUTC = DateTime.UtcNow, DateModifiedUTC = DateTime.UtcNow, FolderType = FPFolderType.AssessmentFiles };
							personFolder.Name = newAssessment.TestId.ToString(System.Globalization.CultureInfo.InvariantCulture);
							personFolder.ParentFolderId = pf.PersonFolderId;
							// The folder id and the file ids below come from the same Folder
							// counter, in two separate reservations.
							personFolder.PersonFolderId = dal.GetNextNumber(AutoNumberType.Folder, 1);
							personFolder.PersonOrGroupId = newAssessment.TestId;
							personIdToPersonFolder[newAssessment.TestId] = personFolder;
							// A new block is reserved for each person. With 2 files and 3 persons
							// there are 3 blocks of 2 ids, and each assessment gets its own
							// StoredFile rows.
							int nextFileNumber = dal.GetNextNumber(AutoNumberType.Folder, nFiles);
							foreach (var kvp in layoutFieldIdToFile)
							{
								var file = kvp.Value;
								int fieldId = kvp.Key;
								if (file != null)
								{
									// The same MediaFile stream serves every person's copy of the
									// file. Each new stored file id is mapped to that stream in
									// the attachments map.
									var stream = file.Source;
									// Only the file-name part of the source path is kept as the
									// stored name.
									var destName = System.IO.Path.GetFileName(file.Path);
									var storedFile = CreateStoredFile(nextFileNumber++, userContext, destName, stream.Length);
									storedFile.Folder = personFolder.PersonFolderId;
									List<StoredFile> files;
									if (!personIdToStoredFiles.TryGetValue(newAssessment.TestId, out files))
									{
										files = new List<StoredFile>();
										personIdToStoredFiles.Add(newAssessment.TestId, files);
									}
									files.Add(storedFile);
									// associate assessmentField with the file
									var assessmentField = assessmentFields.FirstOrDefault(x => x.Id == fieldId);
									if (assessmentField == null)
									{
										assessmentFields.Add(new AssessmentField { TestId = newAssessment.TestId, Id = fieldId, IntegerValue = storedFile.StoredFileId });
									}
									else
									{
										assessmentField.IntegerValue = storedFile.StoredFileId;
									}
									attachments[storedFile.StoredFileId] = stream;
								}
							}
						}
					}
				}

				newAssessments.Add(newAssessment);
				// Each slot holds the field whose Id matches the data field at the same index, or
				// null. Only these arrays are saved later, so entered fields without a matching
				// data field are not written.
				var values = new AssessmentField[layoutDataFields.Length];
				for (int i = 0; i < layoutDataFields.Length; i++)
				{
					var layoutField = layoutDataFields[i];
					values[i] = assessmentFields.Where(x => x.Id == layoutField.FieldId).FirstOrDefault();
				}
				// The person links are built from the caller's original field map, not from the
				// per-assessment copies.
				personIdToAssessmentFieldPersons[newAssessment.TestId] = GetAssessmentPersonIds(personId, layoutFieldIdToAssessmentField, layoutFields);
				layoutFieldIdToAssessmentFields[newAssessment.TestId] = values;
				personIdToExpressionValues[newAssessment.TestId] = null;
			}
			// Fills the formula slots of every array in layoutFieldIdToAssessmentFields in place,
			// before anything is written.
			UpdateFormulaValues(layoutDataFields, externalFunctions, entityDictionary, newAssessments, layout, layoutFieldIdToAssessmentFields, personIdToExpressionValues);
			foreach (var newAssessment in newAssessments)
			{
				AssessmentField[] assessmentFields;
				if (!layoutFieldIdToAssessmentFields.TryGetValue(newAssessment.TestId, out assessmentFields))
				{
					assessmentFields = new AssessmentField[0];
				}
				List<StoredFile> storedFiles;
				if (!personIdToStoredFiles.TryGetValue(newAssessment.TestId, out storedFiles))
				{
					storedFiles = new List<StoredFile>();
				}
				List<AssessmentFieldPerson> assessmentPersons;
				if (!personIdToAssessmentFieldPersons.TryGetValue(newAssessment.TestId, out assessmentPersons))
				{
					assessmentPersons = new List<AssessmentFieldPerson>();
				}
				PersonFolder personFolder;
				personIdToPersonFolder.TryGetValue(newAssessment.TestId, out personFolder);
				// Maps the StoredFileHelper name of each of this assessment's stored files to its
				// stream, so only this assessment's attachments are saved below.
				Dictionary<string, System.IO.Stream> attachments2 = new Dictionary<string, System.IO.Stream>();
				foreach (var storedFile in storedFiles)
				{
					System.IO.Stream stream;
					if (attachments.TryGetValue(storedFile.StoredFileId, out stream))
					{
						var name = StoredFileHelper.GetStoredFileName(storedFile.StoredFileId);
						attachments2[name] = stream;
					}
				}
				AssessmentOrm.AddNew(newAssessment, dal.Orm);
				// Reserves one pending-upload number for the assessment, one for each stored file
				// and one for the folder if there is one. Example: 2 files and a folder reserve 4
				// numbers. Field and field-person rows get no pending-upload record here.
				int nPendingUploads = dal.GetNextNumber(AutoNumberType.PendingUpload, 1 + storedFiles.Count + ((personFolder == null) ? 0 : 1));
				SyncParams.WritePendingUpload(dal, newAssessment.RecordData, nPendingUploads++);
				foreach (var assessmentField in assessmentFields)
				{
					// Formula slots left empty and unmatched data fields are null and are not
					// written.
					if (assessmentField != null)
					{
						AssessmentFieldOrm.AddNew(assessmentField, dal.Orm);
					}
				}
				foreach (var storedFile in storedFiles)
				{
					StoredFileOrm.AddNew(storedFile, dal.Orm);
					SyncParams.WritePendingUpload(dal, storedFile.RecordData, nPendingUploads++);
				}
				// The folder row and its upload record come after its files, so they take the last
				// reserved number.
				if (personFolder != null)
				{
					PersonFolderOrm.AddNew(personFolder, dal.Orm);
					SyncParams.WritePendingUpload(dal, personFolder.RecordData, nPendingUploads++);
				}
				foreach (var assessmentPerson in assessmentPersons)
				{
					// The link rows get the assessment id only now, because GetAssessmentPersonIds
					// ran before the id mattered to them.
					assessmentPerson.AssessmentId = newAssessment.TestId;
					AssessmentFieldPersonOrm.AddNew(assessmentPerson, dal.Orm);
				}
				// Runs once for each assessment, after its rows are added. An assessment with no
				// files passes an empty map.
				StoredFileHelper.SaveAttachments(store, attachments2, siteId, preferencesHelper);
			}
			// Gathers every stored file from all the assessments into one list for the result.
			var storedFiles2 = new List<StoredFile>();
			foreach (var kvp in personIdToStoredFiles)
			{
				storedFiles2.AddRange(kvp.Value);
			}
			return new SaveAssessmentResult { NewAssessments = newAssessments, StoredFiles = storedFiles2, Folders = personIdToPersonFolder.Values.ToList() };
		}

		/// <summary>
		/// Replaces a stored assessment's fields and person links completely. It loads the current
		/// row as the old state, updates the assessment row, deletes all of its field and
		/// field-person rows, then adds the recomputed fields and new links. Unlike
		/// InsertAssessment, it changes the caller's AssessmentField objects and saves them
		/// directly. The old assessment, fields and links come back in the result beside the new
		/// ones.
		/// </summary>
		public static SaveAssessmentResult UpdateAssessment(IDataAccess dal, UserContext userContext, Layout layout, int personId, DateTime testDate, IList<LayoutField> layoutFields, Dictionary<int, AssessmentField> layoutFieldIdToAssessmentFields, Dictionary<int, MediaFile> layoutFieldIdToFile, int siteId, IFPFileStorage store, EntityDictionary entityDictionary, IExpressionFunctions externalFunctions, Assessment newAssessment, PreferencesHelper preferencesHelper)
		{
			LayoutField[] layoutDataFields = layoutFields.Where(x => LayoutField.ControlTypeIsDataField(x.ControlType)).ToArray();
			var newStoredFiles = new List<StoredFile>();
			var newPersonFolders = new List<PersonFolder>();
			var attachments = new Dictionary<int, System.IO.Stream>();

			var existingAssessment = new Assessment();
			// The row is loaded before newAssessment is changed, so the result can report the
			// earlier state.
			AssessmentOrm.Find(existingAssessment, dal.Orm, newAssessment.TestId, true);
			newAssessment.AthleteId_NotRequired = personId;
			newAssessment.TestDate = testDate;
			newAssessment.DateModifiedUTC = DateTime.UtcNow;
			newAssessment.ModifiedById = userContext.User;
			var assessmentFields = new List<AssessmentField>();
			foreach (var kvp in layoutFieldIdToAssessmentFields)
			{
				// Stamps the caller's own field objects with the assessment id, and these same
				// objects are saved below.
				kvp.Value.TestId = newAssessment.TestId;
				assessmentFields.Add(kvp.Value);
			}
			if (layoutFieldIdToFile != null)
			{
				var pf = dal.FindRootByFolderType(null, -1, FPFolderType.AssessmentFiles).FirstOrDefault();
				if (pf != null)
				{
					int nFiles = layoutFieldIdToFile.Where(x => x.Value != null).Count();
					if (nFiles > 0)
					{
						// Reuses the folder this assessment already owns, matched on
						// PersonOrGroupId. A folder is created and queued only when none exists,
						// so only new folders are written and returned.
						var personFolder = dal.GetPersonFolders(FPFolderType.AssessmentFiles).Where(x => x.PersonOrGroupId == newAssessment.TestId).FirstOrDefault();
						if (personFolder == null)
						{
							personFolder = new PersonFolder { CreatorId = userContext.User, ModifiedById = userContext.User, DateCreatedUTC = DateTime.UtcNow, DateModifiedUTC = DateTime.UtcNow, FolderType = FPFolderType.AssessmentFiles };
							personFolder.Name = newAssessment.TestId.ToString(System.Globalization.CultureInfo.InvariantCulture);
							personFolder.ParentFolderId = pf.PersonFolderId;
							personFolder.PersonFolderId = dal.GetNextNumber(AutoNumberType.Folder, 1);
							personFolder.PersonOrGroupId = newAssessment.TestId;
							newPersonFolders.Add(personFolder);
						}
						// File ids are reserved from the Folder counter, the same as in
						// InsertAssessment.
						int nextFileNumber = dal.GetNextNumber(AutoNumberType.Folder, nFiles);
						foreach (var kvp in layoutFieldIdToFile)
						{
							var file = kvp.Value;
							int fieldId = kvp.Key;
							if (file != null)
							{
								var stream = file.Source;
								var destName = System.IO.Path.GetFileName(file.Path);
								var storedFile = CreateStoredFile(nextFileNumber++, userContext, destName, stream.Length);
								storedFile.Folder = personFolder.PersonFolderId;
								newStoredFiles.Add(storedFile);
								// associate assessmentField with the file
								var assessmentField = assessmentFields.FirstOrDefault(x => x.Id == fieldId);
								if (assessmentField == null)
								{
									assessmentFields.Add(new AssessmentField { TestId = newAssessment.TestId, Id = fieldId, IntegerValue = storedFile.StoredFileId });
								}
								else
								{
									assessmentField.IntegerValue = storedFile.StoredFileId;
								}
								attachments[storedFile.StoredFileId] = stream;
							}
						}
					}
				}
			}
			AssessmentOrm.Update(newAssessment, dal.Orm);
			// Reserves numbers for the assessment, each new stored file and each new folder. A
			// reused folder takes no number.
			int nPendingUploads = dal.GetNextNumber(AutoNumberType.PendingUpload, 1 + newStoredFiles.Count + newPersonFolders.Count);
			SyncParams.WritePendingUpload(dal, newAssessment.RecordData, nPendingUploads++);


			// The existing fields are read before they are deleted, and they are returned as
			// OldAssessmentFields.
			var existingAssessmentFields = dal.FindAssessmentFieldsByAssessmentId(newAssessment.TestId);
			foreach (var assessmentField in existingAssessmentFields)
			{
				AssessmentFieldOrm.Delete(assessmentField, dal.Orm, false);
			}
			var existingAssessmentFieldPersons = dal.GetAssessmentFieldPersonsByAssessmentIds(newAssessment.TestId);
			foreach (var item in existingAssessmentFieldPersons)
			{
				AssessmentFieldPersonOrm.Delete(item, dal.Orm, false);
			}
			var layoutFieldIdToAssessmentFields2 = new Dictionary<int, AssessmentField[]>();
			var personIdToExpressionValues = new Dictionary<int, IDictionary<string, ExpressionValue>>();
			// Aligns the fields by index with layoutDataFields, as UpdateFormulaValues requires.
			// Fields without a matching data field are not re-added.
			var values = new AssessmentField[layoutDataFields.Length];
			for (int i = 0; i < layoutDataFields.Length; i++)
			{
				var layoutField = layoutDataFields[i];
				values[i] = assessmentFields.Where(x => x.Id == layoutField.FieldId).FirstOrDefault();
			}
			layoutFieldIdToAssessmentFields2[newAssessment.TestId] = values;
			personIdToExpressionValues[newAssessment.TestId] = null;
			UpdateFormulaValues(layoutDataFields, externalFunctions, entityDictionary, new Assessment[] { newAssessment }, layout, layoutFieldIdToAssessmentFields2, personIdToExpressionValues);
			// The array was changed in place by UpdateFormulaValues, so it now holds the computed
			// formula fields.
			var assessmentFields2 = layoutFieldIdToAssessmentFields2[newAssessment.TestId];

			foreach (var assessmentField in assessmentFields2)
			{
				if (assessmentField != null)
				{
					AssessmentFieldOrm.AddNew(assessmentField, dal.Orm);
				}
			}
			// The links come from the caller's field map, so a stored file id put into a field
			// here does not reach them.
			List<AssessmentFieldPerson> assessmentPersons = GetAssessmentPersonIds(personId, layoutFieldIdToAssessmentFields, layoutFields);
			foreach (var item in assessmentPersons)
			{
				item.AssessmentId = newAssessment.TestId;
				AssessmentFieldPersonOrm.AddNew(item, dal.Orm);
			}
			// Only new stored files are saved as attachments. Their streams are written before the
			// folder rows are added below.
			var attachments2 = new Dictionary<string, System.IO.Stream>();
			foreach (var storedFile in newStoredFiles)
			{
				System.IO.Stream stream;
				if (attachments.TryGetValue(storedFile.StoredFileId, out stream))
				{
					var name = StoredFileHelper.GetStoredFileName(storedFile.StoredFileId);
					attachments2[name] = stream;
				}
				StoredFileOrm.AddNew(storedFile, dal.Orm);
				SyncParams.WritePendingUpload(dal, storedFile.RecordData, nPendingUploads++);
			}
			StoredFileHelper.SaveAttachments(store, attachments2, siteId, preferencesHelper);
			foreach (var x in newPersonFolders)
			{
				PersonFolderOrm.AddNew(x, dal.Orm);
				SyncParams.WritePendingUpload(dal, x.RecordData, nPendingUploads++);
			}
			return new SaveAssessmentResult { NewAssessments = new List<Assessment> { newAssessment }, OldAssessments = new List<Assessment> { existingAssessment }, OldAssessmentFields = existingAssessmentFields, OldAssessmentFieldPersons = existingAssessmentFieldPersons, StoredFiles = newStoredFiles, Folders = newPersonFolders };
		}

		/// <summary>
		/// Ensure that Athlete always sees their own assessment
		/// </summary>
		static List<AssessmentFieldPerson> GetAssessmentPersonIds(int personId, Dictionary<int, AssessmentField> layoutFieldIdToAssessmentFields, IList<LayoutField> layoutFields)
		{
			// The first link is always the assessment's own person, with Id FP.UnknownId. After it
			// comes one link for each IncludeInAssessmentPerson field that has an entered value,
			// and the field's IntegerValue is taken as the person id as it stands.
			var list = new List<AssessmentFieldPerson>();
			list.Add(new AssessmentFieldPerson { Id = FP.UnknownId, PersonId = personId });
			foreach (var layoutField in layoutFields)
			{
				AssessmentField assessmentField;
				if (layoutField.IncludeInAssessmentPerson)
				{
					if (layoutFieldIdToAssessmentFields.TryGetValue(layoutField.FieldId, out assessmentField))
					{
						int testPersonId = assessmentField.IntegerValue;
						list.Add(new AssessmentFieldPerson { Id = layoutField.FieldId, PersonId = testPersonId });
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Builds the sync save request. For each table in the fixed order, it adds the table only
		/// when its id list is non-empty, and adds one row of key ranges per id. Each row has one
		/// DbValueRange per key column, and null leaves that column unconstrained. tables[k] and
		/// valueRanges[k] always describe the same table.
		/// </summary>
		public static DbAccessLayerSaveParams GetDbAccessLayerSaveParams(SyncParams syncParams)
		{
			var assessmentIds = syncParams.Assessments.Select(x => x.TestId).ToArray();
			var storedFileIds = syncParams.StoredFiles.Select(x => x.StoredFileId).ToArray();
			var personFolderIds = syncParams.PersonFolders.Select(x => x.PersonFolderId).ToArray();
			// The preferences are kept as objects because their rows need three key values each,
			// not one id.
			var personPreferences = syncParams.PersonPreferences;
			var notificationIds = syncParams.Notifications.Select(x => x.NotificationId).ToList();
			var personScheduleItemIds = syncParams.PersonScheduleItems.Select(x => x.PersonScheduleItemId).ToList();
			var personSessionIds = syncParams.PersonSessions.Select(x => x.PersonSessionId).ToList();
			var deleteQueueIds = syncParams.DeleteQueueItems.Select(x => x.DeleteQueueId).ToList();
			var healthDataPointIds = syncParams.HealthDataPoints.Select(x => x.HealthDataPointId).ToList();
			var consultationIds = syncParams.Consultations.Select(x => x.ConsultationId).ToList();
			var medicalEventIds = syncParams.MedicalEvents.Select(x => x.MedicalEventId).ToList();
			var conversationIds = syncParams.Conversations.Select(x => x.Id).ToList();
			var conversationThreadIds = syncParams.ConversationThreads.Select(x => x.Id).ToList();
			var conversationThreadCommentIds = syncParams.ConversationThreadComments.Select(x => x.Id).ToList();
			var conversationThreadRoles = syncParams.ConversationThreadRoles.ToList();
			var personLegalAgreementIds = syncParams.PersonLegalAgreements.Select(x => x.PersonLegalAgreementId).ToList();
			var auditIds = syncParams.Audits.Select(x => x.AuditId).ToList();
			var exerciseIds = syncParams.Exercises.Select(x => x.ExerciseId).ToList();
			var exerciseTagIds = syncParams.ExerciseTags.Select(x => x.ExerciseTagId).ToList();
			var entitySessionExcerciseIds = syncParams.EntitySessionExercises.Select(x => x.EntitySessionExerciseId).ToArray();
			var personSessionHistoryIds = syncParams.PersonSessionHistories.Select(x => x.HistoryId).ToArray();
			var personIds = syncParams.Persons.Select(x => x.PersonId).ToList();
			var batchIds = syncParams.PersonSessionBatches.Select(x => x.BatchId).ToArray();
			var exerciseCommentIds = syncParams.ExerciseComments.Select(x => x.ExerciseCommentId).ToArray();
			//this is the logical order in which to do things
			var dbTables = new DbTable[] {
				DbTable.Assessment, DbTable.AssessmentField, DbTable.StoredFile, DbTable.PersonPreference, DbTable.Notification,
				DbTable.PersonScheduleItem, DbTable.SCPersonSession, DbTable.AssessmentFieldPerson, DbTable.DeleteQueue, DbTable.HealthDataPoint,
				DbTable.HealthDataField, DbTable.Consultation, DbTable.ConsultationField, DbTable.MedicalEvent, DbTable.MedicalEventField,
				DbTable.Conversation, DbTable.ConversationThread, DbTable.ConversationThreadComment, DbTable.PersonLegalAgreement, DbTable.Audit,
				DbTable.SCExercise,DbTable.SCExerciseToPerson, DbTable.SCExerciseToExerciseTag, DbTable.SCExerciseTag, DbTable.SCEntitySessionExercise, DbTable.SCEntitySessionExerciseField,
		        DbTable.SCPersonSessionHistory, DbTable.SCEntitySessionExerciseHistory, DbTable.SCEntitySessionExerciseFieldHistory, DbTable.Person, DbTable.SCPersonSessionBatch,
				DbTable.SCEntitySessionField, DbTable.PersonFolder, DbTable.ConversationThreadRole, DbTable.SCExerciseComment
			};
			// Both arrays are sized for every table. n counts the slots filled, so tables that are
			// skipped leave no gap.
			var tables = new DbTable[dbTables.Length];
			// The index levels are table slot, then row, then key column.
			var valueRanges = new DbValueRange[dbTables.Length][][];
			int n = 0;
			foreach (var dbTable in dbTables)
			{
				switch (dbTable)
				{
					case DbTable.SCExercise:
						{
							var exerciseIds2 = exerciseIds;
							if (exerciseIds2 != null && exerciseIds2.Count > 0)
							{
								tables[n] = dbTable;
								// Array.Resize creates the array when the slot is still null, so
								// every row array starts at the needed length.
								Array.Resize(ref valueRanges[n], exerciseIds2.Count);
								for (int i = 0; i < exerciseIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(exerciseIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.SCExerciseComment:
						{
							var exerciseCommentIds2 = exerciseCommentIds;
							if (exerciseCommentIds2 != null && exerciseCommentIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], exerciseCommentIds2.Length);
								for (int i = 0; i < exerciseCommentIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(exerciseCommentIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.SCExerciseToPerson:
						{
							var exerciseIds2 = exerciseIds;
							if (exerciseIds2 != null && exerciseIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], exerciseIds2.Count);
								for (int i = 0; i < exerciseIds2.Count; i++)
								{
									// The exercise id constrains the first key column, and the
									// second column is left open.
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(exerciseIds2[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.SCExerciseToExerciseTag:
						{
							var exerciseIds2 = exerciseIds;
							if (exerciseIds2 != null && exerciseIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], exerciseIds2.Count);
								for (int i = 0; i < exerciseIds2.Count; i++)
								{
									// Here the exercise id goes in the second key column and the
									// first column is open, the reverse of SCExerciseToPerson.
									valueRanges[n][i] = new DbValueRange[] { null, new DbValueRange(exerciseIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.SCExerciseTag:
						{
							var exerciseTagIds2 = exerciseTagIds;
							if (exerciseTagIds2 != null && exerciseTagIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], exerciseTagIds2.Count);
								for (int i = 0; i < exerciseTagIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(exerciseTagIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.Assessment:
						{
							var assessmentIds2 = assessmentIds;
							if (assessmentIds2 != null && assessmentIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], assessmentIds2.Length);
								for (int i = 0; i < assessmentIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(assessmentIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.AssessmentField:
						{
							var assessmentIds2 = assessmentIds;
							if (assessmentIds2 != null && assessmentIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], assessmentIds2.Length);
								for (int i = 0; i < assessmentIds2.Length; i++)
								{
									// Selects every field of each assessment: the assessment id is
									// fixed and the field column is open.
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(assessmentIds2[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.ConsultationField:
						{
							if (consultationIds != null && consultationIds.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], consultationIds.Count);
								for (int i = 0; i < consultationIds.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(consultationIds[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.SCEntitySessionField:
						{
							if (personSessionIds != null && personSessionIds.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personSessionIds.Count);
								for (int i = 0; i < personSessionIds.Count; i++)
								{
									// Session fields are selected by person session id, the same
									// ids used for SCPersonSession.
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personSessionIds[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.MedicalEventField:
						{
							if (medicalEventIds != null && medicalEventIds.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], medicalEventIds.Count);
								for (int i = 0; i < medicalEventIds.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(medicalEventIds[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.SCEntitySessionExercise:
						{
							var entitySessionExcerciseIds2 = entitySessionExcerciseIds;
							if (entitySessionExcerciseIds2 != null && entitySessionExcerciseIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], entitySessionExcerciseIds2.Length);
								for (int i = 0; i < entitySessionExcerciseIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(entitySessionExcerciseIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.SCPersonSessionHistory:
						{
							var personSessionHistoryIds2 = personSessionHistoryIds;
							if (personSessionHistoryIds2 != null && personSessionHistoryIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personSessionHistoryIds2.Length);
								for (int i = 0; i < personSessionHistoryIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personSessionHistoryIds2[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.SCEntitySessionExerciseHistory:
						{
							var personSessionHistoryIds2 = personSessionHistoryIds;
							if (personSessionHistoryIds2 != null && personSessionHistoryIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personSessionHistoryIds2.Length);
								for (int i = 0; i < personSessionHistoryIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personSessionHistoryIds2[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.SCEntitySessionExerciseFieldHistory:
						{
							var personSessionHistoryIds2 = personSessionHistoryIds;
							if (personSessionHistoryIds2 != null && personSessionHistoryIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personSessionHistoryIds2.Length);
								for (int i = 0; i < personSessionHistoryIds2.Length; i++)
								{
									// One history id fixes the first of three key columns, and the
									// other two stay open.
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personSessionHistoryIds2[i]), null, null };
								}
								n++;
							}
						}
						break;
					case DbTable.SCEntitySessionExerciseField:
						{
							var entitySessionExcerciseIds2 = entitySessionExcerciseIds;
							if (entitySessionExcerciseIds2 != null && entitySessionExcerciseIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], entitySessionExcerciseIds2.Length);
								for (int i = 0; i < entitySessionExcerciseIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(entitySessionExcerciseIds2[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.AssessmentFieldPerson:
						{
							var assessmentIds2 = assessmentIds;
							if (assessmentIds2 != null && assessmentIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], assessmentIds2.Length);
								for (int i = 0; i < assessmentIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(assessmentIds2[i]), null };
								}
								n++;
							}
						}
						break;
					case DbTable.StoredFile:
						{
							var storedFileIds2 = storedFileIds;
							if (storedFileIds2 != null && storedFileIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], storedFileIds2.Length);
								for (int i = 0; i < storedFileIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(storedFileIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.PersonPreference:
						{
							var personPreferences2 = personPreferences;
							if (personPreferences2 != null && personPreferences2.Count() > 0)
							{
								// The preferences are copied to an array once, so the length and
								// the indexing below use the same snapshot.
								var personPreferences3 = personPreferences2.ToArray();
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personPreferences3.Length);
								for (int i = 0; i < personPreferences3.Length; i++)
								{
									// Each preference row is exact on all three key columns.
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personPreferences3[i].PersonId), new DbValueRange(personPreferences3[i].RoleMembershipId), new DbValueRange(personPreferences3[i].PreferenceId) };
								}
								n++;
							}
						}
						break;
					case DbTable.Notification:
						{
							var notificationIds2 = notificationIds;
							if (notificationIds2 != null && notificationIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], notificationIds2.Count);
								for (int i = 0; i < notificationIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(notificationIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.PersonLegalAgreement:
						{
							if (personLegalAgreementIds != null && personLegalAgreementIds.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personLegalAgreementIds.Count);
								for (int i = 0; i < personLegalAgreementIds.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personLegalAgreementIds[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.Audit:
						{
							if (auditIds != null && auditIds.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], auditIds.Count);
								for (int i = 0; i < auditIds.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(auditIds[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.Conversation:
						{
							var conversationIds2 = conversationIds;
							if (conversationIds2 != null && conversationIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], conversationIds2.Count);
								for (int i = 0; i < conversationIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(conversationIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.Person:
						{
							var personIds2 = personIds;
							if (personIds2 != null && personIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personIds2.Count);
								for (int i = 0; i < personIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.PersonFolder:
						{
							var personFolderIds2 = personFolderIds;
							if (personFolderIds2 != null && personFolderIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personFolderIds2.Length);
								for (int i = 0; i < personFolderIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personFolderIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.ConversationThread:
						{
							var conversationThreadIds2 = conversationThreadIds;
							if (conversationThreadIds2 != null && conversationThreadIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], conversationThreadIds2.Count);
								for (int i = 0; i < conversationThreadIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(conversationThreadIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.ConversationThreadComment:
						{
							var conversationThreadCommentIds2 = conversationThreadCommentIds;
							if (conversationThreadCommentIds2 != null && conversationThreadCommentIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], conversationThreadCommentIds2.Count);
								for (int i = 0; i < conversationThreadCommentIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(conversationThreadCommentIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.ConversationThreadRole:
						{
							var conversationThreadRoles2 = conversationThreadRoles;
							if (conversationThreadRoles2 != null && conversationThreadRoles2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], conversationThreadRoles2.Count);
								for (int i = 0; i < conversationThreadRoles2.Count; i++)
								{
									// Thread roles use a composite key of thread id and role type
									// id.
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(conversationThreadRoles2[i].ThreadId), new DbValueRange(conversationThreadRoles2[i].RoleTypeId) };
								}
								n++;
							}
						}
						break;
					case DbTable.PersonScheduleItem:
						{
							var personScheduleItemIds2 = personScheduleItemIds;
							if (personScheduleItemIds2 != null && personScheduleItemIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personScheduleItemIds2.Count);
								for (int i = 0; i < personScheduleItemIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personScheduleItemIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.SCPersonSession:
						{
							var personSessionIds2 = personSessionIds;
							if (personSessionIds2 != null && personSessionIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], personSessionIds2.Count);
								for (int i = 0; i < personSessionIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(personSessionIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.DeleteQueue:
						{
							var deleteQueueIds2 = deleteQueueIds;
							if (deleteQueueIds2 != null && deleteQueueIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], deleteQueueIds2.Count);
								for (int i = 0; i < deleteQueueIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(deleteQueueIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.HealthDataPoint:
						{
							var ids = healthDataPointIds;
							if (ids != null && ids.Count > 0)
							{
								tables[n] = dbTable;
								// Health data points are sent as runs of consecutive ids, not one
								// row per id. Example: ids 9, 3, 4, 5 become [3..5] and [9..9].
								valueRanges[n] = GetRange(ids).ToArray();
								n++;
							}
						}
						break;
					case DbTable.HealthDataField:
						{
							var ids = healthDataPointIds;
							if (ids != null && ids.Count > 0)
							{
								tables[n] = dbTable;
								// GetRange has already sorted this same list in place, so the
								// field rows follow the same ranges with the second key column
								// open.
								valueRanges[n] = GetRangeWithNull(ids).ToArray();
								n++;
							}
						}
						break;
					case DbTable.Consultation:
						{
							var consultationIds2 = consultationIds;
							if (consultationIds2 != null && consultationIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], consultationIds2.Count);
								for (int i = 0; i < consultationIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(consultationIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.MedicalEvent:
						{
							var medicalEventIds2 = medicalEventIds;
							if (medicalEventIds2 != null && medicalEventIds2.Count > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], medicalEventIds2.Count);
								for (int i = 0; i < medicalEventIds2.Count; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(medicalEventIds2[i]) };
								}
								n++;
							}
						}
						break;
					case DbTable.SCPersonSessionBatch:
						{
							var batchIds2 = batchIds;
							if (batchIds2 != null && batchIds2.Length > 0)
							{
								tables[n] = dbTable;
								Array.Resize(ref valueRanges[n], batchIds2.Length);
								for (int i = 0; i < batchIds2.Length; i++)
								{
									valueRanges[n][i] = new DbValueRange[] { new DbValueRange(batchIds2[i]) };
								}
								n++;
							}
						}
						break;
					default:
						// Reached only if a table is added to the order list without a matching
						// case.
						throw new InvalidOperationException("Unexpected table = " + dbTable.ToString());
				}
			}
			//
			// shorten arrays in case of skipped tables
			//
			Array.Resize(ref tables, n);
			Array.Resize(ref valueRanges, n);
			// The sync policy is passed through unchanged beside the trimmed arrays.
			return new DbAccessLayerSaveParams { DbTables = tables, DbValueRanges = valueRanges, DynamicPolicy = syncParams.SyncPolicy };
		}


		/// <summary>
		/// Sorts the caller's list in place and then closes a range wherever the next id is not the
		/// current one plus one. -1 marks that no range is open. Trace for 3, 4, 5, 9: the range
		/// opens at 3 and stays open through 4 and 5, is added as [3,5] when 9 follows, and the
		/// last id adds [9,9]. An empty list gives no ranges.
		/// </summary>
		static List<DbValueRange[]> GetRange(List<int> ids)
		{
			ids.Sort();
			var list = new List<DbValueRange[]>();
			int rangeBegin = -1;
			for (int i = 0; i < ids.Count; i++)
			{
				int x = ids[i];
				if (rangeBegin == -1)
				{
					rangeBegin = x;
				}
				if (i + 1 < ids.Count)
				{
					int y = ids[i + 1];
					if ((x + 1) != y)
					{
						list.Add(new DbValueRange[] { new DbValueRange(rangeBegin, x) });
						rangeBegin = -1;
					}
				}
				else
				{
					list.Add(new DbValueRange[] { new DbValueRange(rangeBegin, x) });
				}
			}
			return list;
		}

		/// <summary>
		/// The same run grouping as GetRange, but every row has a second, open key column.
		/// </summary>
		static List<DbValueRange[]> GetRangeWithNull(List<int> ids)
		{
			ids.Sort();
			var list = new List<DbValueRange[]>();
			int rangeBegin = -1;
			for (int i = 0; i < ids.Count; i++)
			{
				int x = ids[i];
				if (rangeBegin == -1)
				{
					rangeBegin = x;
				}
				if (i + 1 < ids.Count)
				{
					int y = ids[i + 1];
					if ((x + 1) != y)
					{
						list.Add(new DbValueRange[] { new DbValueRange(rangeBegin, x), null });
						rangeBegin = -1;
					}
				}
				else
				{
					list.Add(new DbValueRange[] { new DbValueRange(rangeBegin, x), null });
				}
			}
			return list;
		}

		/// <summary>
		/// Builds new and old value arrays aligned with all the layout fields, not only the data
		/// fields. The old values come from the fields stored under assessmentId. An id with no
		/// stored fields gives all-null old values. The two arrays are then wrapped and passed to
		/// ValidateGenericMulti.
		/// </summary>
		public static IList<string> AssessmentValidateMulti(IDataAccess dal, IGADataAccess dataAccessGA, UserContext userContext, Layout layout, PageAction pageAction, IList<int> personIds, DateTime date, EntityDictionary entityDictionary, IList<AssessmentField> assessmentFields, IList<LayoutField> layoutFields, int creatorId, IExpressionFunctions externalFunctions, int assessmentId, DateTime dateCreatedUTC, DateTime dateUpdatedUTC, int entityId, Sport sport, Dictionary<int, MediaFile> layoutFieldIdToFile)
		{
			AssessmentField[] oldAssessmentFields = dal.FindAssessmentFieldsByAssessmentId(assessmentId);
			var newValues = new AssessmentField[layoutFields.Count];
			var oldValues = new AssessmentField[layoutFields.Count];
			for (int i = 0; i < layoutFields.Count; i++)
			{
				// FirstOrDefault runs the query at once, so each lambda sees the current i.
				newValues[i] = assessmentFields.Where(x => x.Id == layoutFields[i].FieldId).FirstOrDefault();
				oldValues[i] = oldAssessmentFields.Where(x => x.Id == layoutFields[i].FieldId).FirstOrDefault();
			}
			var imv = new AssessmentLayoutValues(newValues);
			var oldValuesx = new AssessmentLayoutValues(oldValues);
			return ValidateGenericMulti(dal, dataAccessGA, userContext, layout, pageAction, personIds, date, entityDictionary, imv, layoutFields, creatorId, externalFunctions, oldValuesx, dateCreatedUTC, dateUpdatedUTC, entityId, sport, layoutFieldIdToFile);
		}

		/// <summary>
		/// Validates the same values once for each selected person and gathers all the messages.
		/// The permission, rules, accessible regions, access type and role access are loaded once
		/// before the loop, because they do not depend on the person.
		/// </summary>
		public static IList<string> ValidateGenericMulti(IDataAccess dal, IGADataAccess dataAccessGA, UserContext userContext, Layout layout, PageAction pageAction, IList<int> personIds, DateTime testDate, EntityDictionary entityDictionary, ILayoutValues values, IList<LayoutField> layoutFields, int creatorId, IExpressionFunctions externalFunctions, ILayoutValues oldValues, DateTime dateCreatedUTC, DateTime dateUpdatedUTC, int entityId, Sport sport, Dictionary<int, MediaFile> layoutFieldIdToFile)
		{
			var result = new List<string>();
			//
			// these are independent of person, but ValidateGeneric needs them
			//
			var layoutPermission = LayoutPermissionDB.GetPermissionByLayout(dal, layout.LayoutId, userContext.Role);
			var layoutValidationRules = dal.GetLayoutValidationRulesByLayoutId(layout.LayoutId);
			var regionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(userContext.Region, false, true);
			var layoutAccessType = LayoutDataAccess.GetAccessType(pageAction, (LayoutType)layout.LayoutType);
			var allRoles = dal.FindAllToRoleIdsByLayoutIdFromRoleId(layout.LayoutId, userContext.Role, layoutAccessType);
			foreach (var person in personIds)
			{
				var newPersonIds = new List<int>();
				var oldPersonIds = new List<int>();
				newPersonIds.Add(person);
				oldPersonIds.Add(person);
				// Collects the people that person-type IncludeInAssessmentPerson fields point to,
				// from both the new and old values, and skips FP.UnknownId. Both lists start with
				// the selected person.
				for (int i = 0; i < layoutFields.Count; i++)
				{
					LayoutField layoutField = layoutFields[i];
					if (layoutField.EntityType == EntityType.Person && layoutField.IncludeInAssessmentPerson)
					{
						if (values.GetFieldIsPresent(i))
						{
							var personId = values.GetInt32Value(i);
							if (personId != FP.UnknownId)
							{
								newPersonIds.Add(personId);
							}
						}
						if (oldValues.GetFieldIsPresent(i))
						{
							var personId = oldValues.GetInt32Value(i);
							if (personId != FP.UnknownId)
							{
								oldPersonIds.Add(personId);
							}
						}
					}
				}
				// Role memberships are grouped by person. A person with no memberships has no key,
				// and ValidateGeneric leaves such a person out of the access check.
				var personRoleMembersCache = dal.GetRoleMembersByPersonIds(null, newPersonIds).GroupBy(x => x.PersonId).ToDictionary(x => x.Key, x => x.ToList());
				// The count of existing assessments for this layout, person and day feeds the
				// per-day maximum check.
				int countPerDate = dal.GetAssessmentsByLayoutIdPersonIdDate(layout.LayoutId, person, testDate.Date).Length;
				var p = new Person();
				string personName = string.Empty;
				if (PersonOrm.Find(p, dal.Orm, person, false))
				{
					personName = PersonHelper.GetName(p);
				}
				else
				{
					personName = "Person (" + person.ToString() + ")";
				}
				var referencedFieldNames = GetReferencedFieldNames(layoutFields, layoutValidationRules, externalFunctions);
				var context = new LayoutContext { CreatorId = creatorId, Date = testDate, DateCreatedUTC = dateCreatedUTC, DateModifiedUTC = dateUpdatedUTC, EntityId = entityId, PersonId = person };
				// The formula context is keyed by entityId with the values being checked. It uses
				// the site's central time zone offset.
				var formulaValuesDictionary = FormulaValuesDictionary.CreateForLayoutValues(dal, dataAccessGA, new LayoutContext[] { context }, new Dictionary<int, ILayoutValues> { { entityId, values } }, userContext.User, FP.UnknownId, sport, layoutFields, false, entityDictionary, referencedFieldNames, userContext.Role, userContext.GetStore().SiteCentralTimeZoneOffsetMinutes);
				// Both id lists are sorted, so ValidateGeneric's SequenceEqual finds them equal
				// when only the field order differs.
				var messages = ValidateGeneric(userContext, layout, pageAction, testDate, entityDictionary, layoutFields, layoutPermission, layoutValidationRules, regionIds, allRoles, newPersonIds.OrderBy(x => x).ToList(), oldPersonIds.OrderBy(x => x).ToList(), personRoleMembersCache, countPerDate, values, creatorId, externalFunctions, formulaValuesDictionary, entityId, layoutFieldIdToFile);
				result.AddRange(messages);
			}
			return result;
		}

		static List<string> ValidateGeneric(UserContext userContext, Layout layout, PageAction pageAction, DateTime testDate, EntityDictionary entityDictionary, IList<LayoutField> layoutFields, LayoutPermission layoutPermission, IList<LayoutValidationRule> layoutValidationRules, int[] regionIds, LayoutRole2RoleAccess[] role2RoleAccess, List<int> newPersonIds, List<int> oldPersonIds, Dictionary<int, List<RoleMember>> personRoleMembers, int countForPersonDate, ILayoutValues values, int creatorId, IExpressionFunctions externalFunctions, FormulaValuesDictionary formulaValuesDictionary, int entityId, Dictionary<int, MediaFile> layoutFieldIdToFile)
		{
			// Only persons that have role memberships add an entry. If none do, the list is empty
			// and All returns true, so the access check passes.
			var canAccessList = new List<bool>();
			foreach (int personId in newPersonIds)
			{
				List<RoleMember> roleMembers;
				if (personRoleMembers.TryGetValue(personId, out roleMembers))
				{
					var roleIds = roleMembers.Select(x => x.RoleId).ToList();
					var regionIds2 = roleMembers.Select(x => x.RegionId).ToList();
					bool canAccess = LayoutDataAccess.GetCanAccessLayout(userContext.User, userContext.Role, regionIds, personId, roleIds, regionIds2, pageAction, layout.LayoutId, role2RoleAccess, layoutPermission, creatorId: creatorId, layoutType: (LayoutType)layout.LayoutType);
					canAccessList.Add(canAccess);
				}
			}
			var messages = new List<string>();
			// Access passes when every checked person is accessible. For an edit, it also passes
			// when at least one person is accessible and the referenced persons have not changed.
			if (canAccessList.All(x => x) || (pageAction == PageAction.Edit && (canAccessList.Any(x => x) && newPersonIds.SequenceEqual(oldPersonIds))))
			{
				int nAssessments = 0;
				// The existing daily count is passed on only when adding and when a positive
				// maximum is set. Otherwise 0 is passed.
				if ((layout.MaximumAssessmentsPerDay > 0) && (pageAction == FenlaNor.AMS.Core.PageAction.Add))
				{
					nAssessments = countForPersonDate;
				}
				foreach (var id in newPersonIds)
				{
					// Every person in the new list, including those referenced by fields, is
					// validated. PageAction.Add is passed whatever the page action is.
					var range = Validator.Validate(userContext, id, testDate.Date, layoutFields, PageAction.Add, layoutValidationRules, layout, entityDictionary, nAssessments, values, externalFunctions, formulaValuesDictionary, entityId, layoutFieldIdToFile);
					messages.AddRange(range);
				}
			}
			else
			{
				// One message for the whole set, not one for each person.
				messages.Add("Insufficient access to layout for person");
			}
			return messages;
		}

		/// <summary>
		/// Returns one entry per layout field, in order, matched by both FieldId and LayoutId, with
		/// null where no test field matches. The public overload below does the same, and the order
		/// of the arguments decides which one is called.
		/// </summary>
		static IList<AssessmentField> GetAssessmentFields(IList<LayoutField> allLayoutFields, IList<LayoutFieldTestField> layoutFieldTestFields)
		{
			return allLayoutFields.Select(x =>
			{
				var x2 = layoutFieldTestFields.Where(z => (z.LayoutField.FieldId == x.FieldId) && (z.LayoutField.LayoutId == x.LayoutId)).FirstOrDefault();
				if (x2 == null)
				{
					return null;
				}
				return x2.AssessmentField;
			}).ToList();
		}

		/// <summary>
		/// This is the public form of the same alignment: the list is as long as allLayoutFields,
		/// with null for fields that have no value.
		/// </summary>
		public static List<AssessmentField> GetAssessmentFields(IList<LayoutFieldTestField> layoutFieldTestFields, IList<LayoutField> allLayoutFields)
		{
			var result = new List<AssessmentField>();
			foreach (var lf in allLayoutFields)
			{
				var x = layoutFieldTestFields.Where(z => (z.LayoutField.FieldId == lf.FieldId) && (z.LayoutField.LayoutId == lf.LayoutId)).FirstOrDefault();
				if (x == null)
				{
					result.Add(null);
				}
				else
				{
					var fieldx = x.AssessmentField;
					result.Add(fieldx);
				}
			}
			return result;
		}

		/// <summary>
		/// The parse error message is thrown away. Callers such as GetReferencedFieldNames drop any
		/// expression that comes back null.
		/// </summary>
		public static Expression GetExpression(string expressionText, IExpressionFunctions externalFunctions)
		{
			Expression expression;
			string msg;
			Expression.TryParse(expressionText, externalFunctions, out expression, out msg);
			return expression;
		}

		public static List<string> GetReferencedFieldNames(IList<LayoutField> layoutFields, IList<LayoutValidationRule> validationRules, IExpressionFunctions externalFunctions)
		{
			// Gathers the names used by every parsable formula of the fields and rules, with
			// duplicates removed, so the formula values dictionary loads only what is referenced.
			return CommonAMSHelpers.GetFormulas(layoutFields, validationRules).Select(x => GetExpression(x, externalFunctions)).Where(x => x != null).SelectMany(x => x.GetReferencedNames()).Distinct().ToList();
		}

		public static IList<FormulaResult> GetEvaluateFormulaResult(IDataAccess dataAccess, IGADataAccess gaDataAccess, DateTime date, DateTime dateCreated, DateTime dateUpdated, IList<LayoutField> allLayoutFields, IList<Benchmark> benchmarks, EntityDictionary entityDictionary, IList<Layout> evaluateFormulaLayouts, Person person, IList<LayoutFieldTestField> layoutFieldTestFields, IList<LayoutField> wizardLayoutFields, Sport sport, IExpressionFunctions externalFunctions, UserContext userContext, int creatorId, int modifierId)
		{
			// The assessment fields are aligned with allLayoutFields, so the
			// AssessmentLayoutValues built later shares their indexes.
			var assessmentFields = GetAssessmentFields(allLayoutFields, layoutFieldTestFields);
			// Every field is marked as allowed to sync.
			var allowSync = allLayoutFields.Select(x => true).ToList();
			int personId = FP.UnknownId;
			if (person != null)
			{
				personId = person.PersonId;
			}
			// A temporary assessment that is never saved. It only supplies the date, creator,
			// modifier and person to the formula context, with FP.UnknownId when there is no
			// person.
			var a = new Assessment { AthleteId_NotRequired = personId, TestDate = date, DateCreatedUTC = dateCreated, DateModifiedUTC = dateUpdated, CreatorId = creatorId, ModifiedById = modifierId };
			var fieldDictionary = FormulaAssessmentHelper.GetFieldDictionary(allLayoutFields, a, assessmentFields);
			var externalReferencedNames = GetReferencedFieldNames(allLayoutFields, new LayoutValidationRule[0], externalFunctions);
			// Uses the device's current UTC offset in minutes, for example 120 at UTC+2, rather
			// than the site offset used by ValidateGenericMulti.
			var values = FormulaValuesDictionary.CreateForAssessment(dataAccess, gaDataAccess, new Assessment[] { a }, userContext.User, FP.UnknownId, sport, allLayoutFields, fieldDictionary, true, entityDictionary, externalReferencedNames, userContext.Role, (int)System.TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes);
			var valuesDictionary = CommonAMSHelpers.GetValuesDictionary(values, FP.UnknownId);
			var all = allLayoutFields.ToList();
			var lfids = evaluateFormulaLayouts;
			var assessmentValues = new AssessmentLayoutValues(assessmentFields.ToArray());
			// evaluateFormulaLayouts is passed twice, once through lfids.
			var fieldList = FormulaEvaluator.GetEvaluateFormulaResults(benchmarks.ToArray(), person, all, PageAction.Add, date, assessmentValues, allowSync, lfids, evaluateFormulaLayouts, wizardLayoutFields, entityDictionary, externalFunctions, valuesDictionary);
			return fieldList;
		}

		public static IList<LayoutFieldTestField> ToLayoutFieldTestFields(IList<LayoutFieldValue> lfvs, EntityDictionary entityDictionary)
		{
			// Values that are null or fail conversion give a null AssessmentField and are dropped.
			return lfvs.Select(x => ToLayoutFieldTestField(x, entityDictionary)).Where(x => x.AssessmentField != null).ToList();
		}

		public static LayoutFieldTestField ToLayoutFieldTestField(LayoutFieldValue lfv, EntityDictionary entityDictionary)
		{
			return new LayoutFieldTestField { LayoutField = lfv.LayoutField, AssessmentField = GetAssessmentField(lfv.LayoutField, entityDictionary, lfv.Value) };
		}

		/// <summary>
		/// Both branches wrap the value the same way, and a null value gives null.
		/// </summary>
		public static LayoutFieldValue GetWizardValueForOneLayoutField(LayoutField wizardLayoutField, TypedValue value)
		{
			LayoutFieldValue rv = null;
			if (value != null)
			{
				if (wizardLayoutField.ControlType == FPControlType.BodyAreaPicker)
				{
					rv = new LayoutFieldValue { LayoutField = wizardLayoutField, Value = value };
				}
				else
				{
					rv = new LayoutFieldValue { LayoutField = wizardLayoutField, Value = value };
				}
			}
			return rv;
		}

		/// <summary>
		/// Splits one wizard value into values for its source fields. MedicalFieldType2 is added
		/// first when it is set, then MedicalFieldType. For a body-area picker, the second field
		/// gets the soreness laterality and the first gets the body area, both as Int32. Entries
		/// can be null when there is no soreness, and a LayoutField can be null when no source
		/// field matches.
		/// </summary>
		public static IList<LayoutFieldValue> GetSourceValuesForOneLayoutField(IList<LayoutField> sourceLayoutFields, LayoutField wizardLayoutField, TypedValue value)
		{
			var result = new List<LayoutFieldValue>();
			var sourceLayoutField1 = sourceLayoutFields.Where(y => y.FieldId == wizardLayoutField.MedicalFieldType).FirstOrDefault();
			LayoutFieldValue lfv1 = null;
			if (wizardLayoutField.MedicalFieldType2 != FP.UnknownId)
			{
				var sourceLayoutField2 = sourceLayoutFields.Where(y => y.FieldId == wizardLayoutField.MedicalFieldType2).FirstOrDefault();
				if (wizardLayoutField.ControlType == FPControlType.BodyAreaPicker)
				{
					if ((value != null) && (value.Soreness != null))
					{
						lfv1 = new LayoutFieldValue { LayoutField = sourceLayoutField2, Value = new TypedValue { Int32Value = (int)value.Soreness.Laterality, Type = FieldValueType.Int32 } };
					}
				}
				else
				{
					lfv1 = new LayoutFieldValue { LayoutField = sourceLayoutField2, Value = value };
				}
				result.Add(lfv1);
			}
			LayoutFieldValue lfv2 = null;
			if (wizardLayoutField.ControlType == FPControlType.BodyAreaPicker)
			{
				if ((value != null) && (value.Soreness != null))
				{
					lfv2 = new LayoutFieldValue { LayoutField = sourceLayoutField1, Value = new TypedValue { Int32Value = (int)value.Soreness.BodyArea, Type = FieldValueType.Int32 } };
				}
			}
			else
			{
				lfv2 = new LayoutFieldValue { LayoutField = sourceLayoutField1, Value = value };
			}
			result.Add(lfv2);
			return result;
		}

		public static AssessmentField GetAssessmentField(LayoutField layoutField, EntityDictionary entityDictionary, TypedValue value)
		{
			AssessmentField assessmentField = null;
			if (value != null)
			{
				// Any error text from the conversion throws the field away, so the caller sees
				// only null.
				string updateAssessmentFieldError = Validator.UpdateAssessmentField(entityDictionary, out assessmentField, layoutField, value, System.Globalization.CultureInfo.InvariantCulture);
				if (!string.IsNullOrEmpty(updateAssessmentFieldError))
				{
					assessmentField = null;
				}
			}
			if (assessmentField != null)
			{
				// Ties the converted value to its layout field, so lookups by Id can find it
				// later.
				assessmentField.Id = layoutField.FieldId;
			}
			return assessmentField;
		}

		public static IList<LayoutFieldValue> GetAllLayoutFieldValues(IList<AssessmentField> assessmentFields, IList<LayoutField> sourceLayoutFields, IList<LayoutField> wizardLayoutFields)
		{
			var result = new List<LayoutFieldValue>();
			// The wizard values come first and the raw source values follow in the same list.
			result.AddRange(GetWizardAssessmentValues(assessmentFields, sourceLayoutFields, wizardLayoutFields));
			result.AddRange(GetSourceValues(assessmentFields, sourceLayoutFields));
			return result;
		}

		/// <summary>
		/// Chooses the value type in three passes: first from ValueType, then a more precise
		/// override from the control, then list-style controls forced to Int32. Example: a
		/// DropDownList with a String value type ends as Int32, and a CheckBox ends as Bool.
		/// </summary>
		public static FieldValueType GetValueType(LayoutField field)
		{
			// get the basic type from the ValueType
			var result = FieldValueType.Unknown;
			switch (field.ValueType)
			{
				case FPValueType.Double:
					result = FieldValueType.Double;
					break;
				case FPValueType.Date:
					result = FieldValueType.DateTime;
					break;
				case FPValueType.Integer:
					result = FieldValueType.Int32;
					break;
				case FPValueType.String:
					result = FieldValueType.String;
					break;
				default:
					result = FieldValueType.Unknown;
					break;
			}
			// get a more precise type from the ControlType
			switch (field.ControlType)
			{
				case FPControlType.CheckBox:
					result = FieldValueType.Bool;
					break;
				case FPControlType.DatePicker:
				case FPControlType.DateTime:
					result = FieldValueType.DateTime;
					break;
				case FPControlType.Integer:
					result = FieldValueType.Int32;
					break;
				case FPControlType.Height:
					result = FieldValueType.Int32;
					break;
				case FPControlType.FeetInches:
					result = FieldValueType.Int32;
					break;
				case FPControlType.Weight:
					result = FieldValueType.Int32;
					break;
				case FPControlType.TimePicker:
					result = FieldValueType.String;
					break;
				case FPControlType.Color:
					result = FieldValueType.String;
					break;
				case FPControlType.Numeric:
					result = FieldValueType.Double;
					break;
				// This default turns a remaining Unknown into String, so the method never returns
				// Unknown.
				default:
					if (result == FieldValueType.Unknown)
					{
						result = FieldValueType.String;
					}
					break;
			}
			// List-style controls store their selection as an integer, so this pass overrides any
			// type chosen above.
			switch (field.ControlType)
			{
				case FPControlType.DropDownList:
				case FPControlType.YesNo:
				case FPControlType.CheckBoxList:
				case FPControlType.MultiselectDropdown:
					result = FieldValueType.Int32;
					break;
			}
			return result;
		}

		/// <summary>
		/// Adds one entry for each assessment field whose Id matches a source field. Fields with no
		/// match are skipped, and the value can be null when GetValue gives nothing.
		/// </summary>
		public static IList<LayoutFieldValue> GetSourceValues(IList<AssessmentField> assessmentFields, IList<LayoutField> sourceLayoutFields)
		{
			var result = new List<LayoutFieldValue>();
			foreach (var assessmentField in assessmentFields)
			{
				TypedValue value = null;
				var sourceLayoutField = sourceLayoutFields.FirstOrDefault(x => x.FieldId == assessmentField.Id);
				if (sourceLayoutField != null)
				{
					value = GetValue(sourceLayoutField, assessmentField);
				}
				if (sourceLayoutField != null)
				{
					var lfv = new LayoutFieldValue { LayoutField = sourceLayoutField, Value = value };
					result.Add(lfv);
				}
			}
			return result;
		}

		/// <summary>
		/// Copies the member of the assessment field that matches GetValueType into a new
		/// TypedValue. A null source field gives null.
		/// </summary>
		public static TypedValue GetValue(LayoutField sourceLayoutField, AssessmentField assessmentField)
		{
			TypedValue value = null;
			if (sourceLayoutField != null)
			{
				switch (GetValueType(sourceLayoutField))
				{
					case FieldValueType.Soreness:
						break;
					case FieldValueType.File:
						break;
					case FieldValueType.Unknown:
						break;
					case FieldValueType.DateTime:
						value = new TypedValue { Type = FieldValueType.DateTime, DateTimeValue = assessmentField.DateTimeValue };
						break;
					case FieldValueType.Double:
						value = new TypedValue { Type = FieldValueType.Double, DoubleValue = assessmentField.FloatValue };
						break;
					case FieldValueType.Int32:
						value = new TypedValue { Type = FieldValueType.Int32, Int32Value = assessmentField.IntegerValue };
						break;
					case FieldValueType.String:
						value = new TypedValue { Type = FieldValueType.String, StringValue = assessmentField.StringValue };
						break;
					case FieldValueType.Bool:
						value = new TypedValue { Type = FieldValueType.Bool, BoolValue = assessmentField.BooleanValue };
						break;
				}
			}
			return value;
		}

		/// <summary>
		/// The reverse of GetSourceValuesForOneLayoutField. A body-area picker needs both source
		/// fields, body area from MedicalFieldType and laterality from MedicalFieldType2, to
		/// rebuild one Soreness value, and gives nothing if either is missing. Any other wizard
		/// field takes the single MedicalFieldType value as it is.
		/// </summary>
		public static IList<LayoutFieldValue> GetLayoutFieldValueFromAssessmentFields(LayoutField wizardLayoutField, IList<AssessmentField> assessmentFields, IList<LayoutField> sourceLayoutFields)
		{
			var result = new List<LayoutFieldValue>();
			if (wizardLayoutField.ControlType == FPControlType.BodyAreaPicker)
			{
				var assessmentField1 = assessmentFields.Where(x => x.Id == wizardLayoutField.MedicalFieldType).FirstOrDefault();
				var assessmentField2 = assessmentFields.Where(x => x.Id == wizardLayoutField.MedicalFieldType2).FirstOrDefault();
				if ((assessmentField1 != null) && (assessmentField2 != null))
				{
					var value1 = GetValue(sourceLayoutFields.Where(x => x.FieldId == assessmentField1.Id).FirstOrDefault(), assessmentField1);
					var value2 = GetValue(sourceLayoutFields.Where(x => x.FieldId == assessmentField2.Id).FirstOrDefault(), assessmentField2);
					if ((value1 != null) && (value2 != null))
					{
						var final = new LayoutFieldValue { LayoutField = wizardLayoutField, Value = new TypedValue { Type = FieldValueType.Soreness, Soreness = new Soreness { BodyArea = (BodyArea)value1.Int32Value, Laterality = (CodeId_InjuryLaterality)value2.Int32Value } } };
						result.Add(final);
					}
				}
			}
			else
			{
				var assessmentField1 = assessmentFields.Where(x => x.Id == wizardLayoutField.MedicalFieldType).FirstOrDefault();
				if (assessmentField1 != null)
				{
					var value1 = GetValue(sourceLayoutFields.Where(x => x.FieldId == assessmentField1.Id).FirstOrDefault(), assessmentField1);
					if (value1 != null)
					{
						var final = new LayoutFieldValue { LayoutField = wizardLayoutField, Value = value1 };
						result.Add(final);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// All the fields we need
		/// </summary>
		public static IList<LayoutFieldValue> GetWizardAssessmentValues(IList<AssessmentField> assessmentFields, IList<LayoutField> sourceLayoutFields, IList<LayoutField> wizardLayoutFields)
		{
			// Joins the results of every wizard field in order. A wizard field with no source
			// values adds nothing.
			var result = new List<LayoutFieldValue>();
			foreach (var layoutField in wizardLayoutFields)
			{
				result.AddRange(GetLayoutFieldValueFromAssessmentFields(layoutField, assessmentFields, sourceLayoutFields));
			}
			return result;
		}
	}
}
