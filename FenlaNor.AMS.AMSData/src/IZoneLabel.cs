/*
 * Declares a label with write-only visibility, text and position, and read-only size. It has a
 * readable and writable font size, two alignment setters and Clone.
 */
namespace FenlaNor.AMS.AMSData
{
    public interface IZoneLabel 
    {
        bool Visible { set; }

        string Text { set; }

        int FontSize { get; set; }

        double Top { set; }

        double Left { set; }

        double Height { get; }

        double Width { get; }

        void SetTextAlignCentre();

        void SetTextAlignLeft();
        
        IZoneLabel Clone();
    }
}
