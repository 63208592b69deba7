/*
 * Declares a checkbox whose visibility and position are write-only while its size is read-only;
 * Clone returns another IZoneCheckBox.
 */
namespace FenlaNor.AMS.AMSData
{
    public interface IZoneCheckBox
    {
        bool Visible { set; }
        double Top { set; }
        double Left { set; }
        double Height { get; }
        double Width { get; }
        void SetAttributeInteger(string attr, int id);
        IZoneCheckBox Clone();

    }
}
