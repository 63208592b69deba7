/*
 * Asynchronously builds an exporter from row definitions, an output file name, a progress sink, a
 * quality preset and text settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    public interface IVideoExporterFactory
    {
        Task<IVideoExporter> Create(IList<VideoExportRow> rowDefs, string filename, IProgress progress, VideoExportSessionPreset quality, ExportTextSettings settings);
    }
}
