/*
 * Holds the settings of a single report block and converts them to and from JSON text through a
 * caller-supplied IObjectSerializer. Both directions use UTF-8 without a byte order mark, so the
 * text from ToJsonTextAsync can be passed back to FromJsonTextAsync.
 */
using System.IO;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public class ReportBlockSettings
    {
        public string CustomSelections { get; set; }

        public int[] PersonIds { get; set; }

        public int[] RoleIds { get; set; }

        public int[] Items1 { get; set; }

        public int[] Items2 { get; set; }

        public ReportBlockShowLatestIds ShowLatest { get; set; }

        public ConfigurableHomePageBlockType BlockType { get; set; }

        public int ReportLayoutId { get; set; } = FP.UnknownId;

        public int SelectedRegionId { get; set; }

        public int[] GroupIds { get; set; }

        public string[] Settings { get; set; }

        public AssessmentDefaultShowMode ShowMode { get; set; }

        public bool CurrentGroupMembersOnly { get; set; }

        public ReportBlockDateRangeIds DateRangeFrom { get; set; }

        public ReportBlockDateRangeIds DateRangeTo { get; set; }

        public int Gender { get; set; }

        public int PageSize { get; set; }

        public ConfigurableHomePageBlockViewMode ViewMode { get; set; }

        public bool IncludeSubGroups { get; set; }

        public bool IncludeSubGroupMembers { get; set; }

        public bool HideReportToolbar { get; set; }

        public int ColumnCount { get; set; }
        
        // ReSharper disable once CollectionNeverUpdated.Global
        public System.Collections.Generic.Dictionary<PreferenceBooleanIds, bool> BooleanPreferences { get; set; }
        
        public bool RequirePersonSelection { get; set; }

        public bool IncludeRecordsWithoutData { get; set; }

        public System.DateTime DateFromLiteral { get; set; }

        public System.DateTime DateToLiteral { get; set; }

        public string CustomTitle { get; set; }

        public bool UseCustomTitle { get; set; }

        public bool RenderAsTile { get; set; } = false;

        //Serialize
        public async Task<string> ToJsonTextAsync(IObjectSerializer serializer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                await serializer.WriteAsync(ms, this);
                ms.Position = 0;
                // The whole buffer is decoded, so the text contains exactly the bytes the
                // serializer wrote.
                return new System.Text.UTF8Encoding(false).GetString(ms.ToArray());
            }
        }

        //Deserialize
        public static async Task<ReportBlockSettings> FromJsonTextAsync(IObjectSerializer serializer, string initialValue)
        {
            // A null initialValue makes GetBytes throw ArgumentNullException before the serializer
            // is called.
            using (MemoryStream ms = new MemoryStream(new System.Text.UTF8Encoding(false).GetBytes(initialValue)))
            {
                return await serializer.ReadAsync<ReportBlockSettings>(ms);
            }
        }
    }
}
