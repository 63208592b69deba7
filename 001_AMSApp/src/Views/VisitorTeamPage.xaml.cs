using AMSApp.Helpers;
using AMSApp.Resources;
using AMSApp.Utils;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Grid;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Forms.ViewModels;
using FenlaNor.AMS.Xamarin.Forms.Views;
using FenlaNor.GameAnalysis.EventRef;
using FenlaNor.GameAnalysis.MatchView;
using FenlaNor.GameAnalysis.Metadata;
using FenlaNor.Playlist;
using FenlaNor.Playlist.NonCricket;
using DalneTor.Video;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Central.Sync;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DataContract = FenlaNor.AMS.AMSData.DataContract;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitorTeamPage : FPContentPage
    {
    }
}
