/*
 * Builds the wizard model for an assessment layout and gathers the data the layout needs. Get
 * constructs a WizardModel and then loads the latest values for its layout fields. The two helpers
 * work from plain layout and field lists: one collects the stored files that image fields and
 * layout backgrounds refer to, and the other groups fields by layout.
 */
using System;
using AMSApp.ViewModels;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace AMSApp
{
    public static class LayoutViewModelFactory
    {
        /// <summary>
        /// The WizardModel must be built first, because the load step reads its SourceLayout,
        /// ParentLayoutFields, CreatorId and Person.
        /// </summary>
        public static async Task<WizardModel> Get(DbAccessLayerContainer dalContainer, int sourceLayoutId, DateTime testDate, PageAction pageAction, IList<int> personIds, int assessmentId, IFPFileStorage fileStorage)
        {
            WizardModel result = new WizardModel(dalContainer, sourceLayoutId, testDate, pageAction, personIds, fileStorage, assessmentId);
            await result.GetLatestHelper.LoadForAssessmentLayoutFields(dalContainer, result.SourceLayout, result.ParentLayoutFields, result.CreatorId, result.Person.PersonId);
            return result;
        }

        /// <summary>
        /// File ids go into a HashSet so each file is requested once, in a single GetStoredFiles
        /// call; for example, an image field with default "12" and a layout whose background is 12
        /// give the one id 12.
        /// </summary>
        public static IList<StoredFile> GetStoredFilesFromLayoutFields(IDataAccess dal, IList<LayoutField> allLayoutFields, IList<Layout> layouts)
        {
            HashSet<int> fileIds = new HashSet<int>();
            foreach (LayoutField field in allLayoutFields)
            {
                int id;
                // Only Image fields whose default text parses as an invariant-culture integer add
                // an id; other text is skipped silently.
                if (field.ControlType == FPControlType.Image && int.TryParse(field.DefaultStringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    fileIds.Add(id);
                }
            }
            foreach (var layout in layouts)
            {
                // Layouts whose background is FP.UnknownId add nothing.
                if (layout.BackgroundImage != FP.UnknownId)
                {
                    fileIds.Add(layout.BackgroundImage);
                }
            }
            return dal.GetStoredFiles(fileIds);
        }

        /// <summary>
        /// Each layout id maps to an array of its fields, which is empty if the layout has none.
        /// Fields of layouts not in wizardLayouts are left out. allLayoutFields is enumerated once
        /// for each layout.
        /// </summary>
        internal static Dictionary<int, IList<LayoutField>> GetLayoutFieldDictionary(IEnumerable<Layout> wizardLayouts, IEnumerable<LayoutField> allLayoutFields)
        {
            var result = new Dictionary<int, IList<LayoutField>>();
            foreach (Layout layout in wizardLayouts)
            {
                result[layout.LayoutId] = allLayoutFields.Where(x => x.LayoutId == layout.LayoutId).ToArray();
            }
            return result;
        }
    }
}
