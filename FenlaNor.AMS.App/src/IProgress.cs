/*
 * Settable double progress value; inherits INotifyPropertyChanged so changes can be observed.
 */
using System.ComponentModel;

namespace FenlaNor.AMS.App
{
    public interface IProgress : INotifyPropertyChanged
    {
        double Progress { get; set; }
    }
}
