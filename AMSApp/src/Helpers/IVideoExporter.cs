/*
 * Bindable export job: start it with ExportTaskAsync, stop it with CancelExport, and watch Status
 * and Error.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public interface IVideoExporter : INotifyPropertyChanged
    {
        string Error { get; }
        ExportSessionStatus Status { get; }
        Task<bool> ExportTaskAsync();
        void CancelExport();
    }
}
