/*
 * Holds position, size and visibility for a zone's check boxes and text labels. The centre points
 * are computed from the position and size on every read, so moving or resizing an element changes
 * them. Each Clone copies only some members and leaves the rest at their initial defaults.
 */
using System;
using Xamarin.Forms;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.ReportEngine;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using AMSApp.Helpers;
using DalneTor.Core;

namespace AMSApp.Helpers
{
    public class ZoneCheckBoxWrapper : IZoneCheckBox
    {
        public double Top { get; set; }
        public double Left { get; set; }
        /// <summary>
        /// With the defaults, a box at Left 10 has CentreX 10 + 16 / 2 = 18.
        /// </summary>
        public double CentreX { get { return Left + Width / 2; } }
        public double CentreY { get { return Top + Height / 2; } }
        public bool Visible { get; set; }

        public double Height { get; set; } = 16;
        public double Width { get; set; } = 16;
        public int Zid { get; private set; }
        public int Cid { get; private set; }
        public int Sid { get; private set; }

        /// <summary>
        /// Size and the zid, cid and sid values are not copied, so the clone is 16 by 16 with all
        /// three ids zero.
        /// </summary>
        public IZoneCheckBox Clone()
        {
            return new ZoneCheckBoxWrapper()
            {
                Top = this.Top,
                Left = this.Left,
                Visible = this.Visible
            };
        }

        /// <summary>
        /// Only the exact, case-sensitive names zid, cid and sid are accepted; any other name
        /// throws ArgumentException.
        /// </summary>
        public void SetAttributeInteger(string attr, int id)
        {
            switch (attr)
            {
                case "zid":
                    this.Zid = id;
                    break;

                case "cid":
                    this.Cid = id;
                    break;

                case "sid":
                    this.Sid = id;
                    break;

                default:
                    throw new System.ArgumentException();
            }
        }
    }

    public class ZoneLabelWrapper : IZoneLabel
    {
        public bool Visible { get; set; }
        public string Text { get; set; }
        public int FontSize { get; set; } = 8;
        public double Top { get; set; }
        public double Left { get; set; }
        /// <summary>
        /// A default 40-wide label at Left 0 centres at 0 + 40 / 2.0 = 20.
        /// </summary>
        public double CentreX { get { return Left + Width / 2.0; } }
        public double CentreY { get { return Top + Height / 2.0; } }

        public double Height { get; set; } = 17;
        public double Width { get; set; } = 40;

        /// <summary>
        /// Changes only through SetTextAlignCentre and SetTextAlignLeft, since the setter is
        /// private.
        /// </summary>
        public Xamarin.Forms.TextAlignment TextAlignment { get; private set; }

        /// <summary>
        /// Width, Height and TextAlignment are not copied, so the clone reverts to 40 by 17 and the
        /// default alignment.
        /// </summary>
        public IZoneLabel Clone()
        {
            return new ZoneLabelWrapper()
            {
                Visible = this.Visible,
                FontSize = this.FontSize,
                Left = this.Left,
                Top = this.Top,
                Text = this.Text
            };
        }
        public void SetTextAlignCentre()
        {
            this.TextAlignment = Xamarin.Forms.TextAlignment.Center;
        }

        public void SetTextAlignLeft()
        {
            this.TextAlignment = Xamarin.Forms.TextAlignment.Start;
        }
    }
}
