/*
 * Creates Android video exporters on request. Create builds a DroidVideoExporter from the given
 * rows, filename, progress, quality and text settings synchronously, and returns it as an already
 * completed task.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AMSApp.Droid.Helpers
{
    public class DroidVideoExporterFactory : IVideoExporterFactory
    {
        public Task<IVideoExporter> Create(IList<VideoExportRow> rowDefs, string filename, IProgress progress, VideoExportSessionPreset quality, ExportTextSettings settings)
        {
            IVideoExporter exporter = new DroidVideoExporter(rowDefs, filename, progress, quality, settings);
            return Task.FromResult(exporter);
        }
    }
}
