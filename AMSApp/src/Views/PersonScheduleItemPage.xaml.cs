/*
 * Defines a Xamarin.Forms page whose code does nothing beyond building its controls from its XAML
 * markup when the page is created.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using DevExpress.XamarinForms.Scheduler;
using DevExpress.XamarinForms.Charts;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using AMSApp.Helpers;
using DalneTor;
using FenlaNor;
using FenlaNor.Central.Sync;
using FenlaNor.AMS;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Layouts;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.MatchView;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Playlist;
using DalneTor.Playlist.NonCricket;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using DalneTor.Drawing;
using DalneTor.Drawing.Generic;

namespace AMSApp.Views
{
    public partial class PersonScheduleItemPage : FPContentPage
    {
        /// <summary>
        /// Takes no arguments and sets no binding context or data itself; it only builds the page's
        /// controls.
        /// </summary>
        public PersonScheduleItemPage()
        {
            // Must run before any element named in the XAML is used, because those fields stay
            // null until this call creates and assigns them.
            InitializeComponent();
        }
    }
}
