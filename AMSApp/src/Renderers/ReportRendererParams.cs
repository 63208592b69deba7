/*
 * Holds the settings a report renderer needs: background colour, image id, URL and filename,
 * aspect, file handler, stored-file cache, site parameters, panel, user, site id and preferences.
 * The constructor assigns every property, so the initializer defaults below are always replaced.
 * It also subscribes this instance to the "ItemSelected" MessagingCenter message and turns
 * matching messages into ItemSelectedEvent. Dispose removes that subscription and then raises
 * OnDispose, so it must be called to stop the instance receiving messages.
 */
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.ReportEngine.Rendering;
using Xamarin.Forms;
using Aspect = FenlaNor.AMS.Metadata.Aspect;

namespace AMSApp.Renderers
{
    public class ReportRendererParams
    {
        public int BackgroundColor { get; set; } = 28;
        public int BackgroundImageId { get; set; } = FP.UnknownId;
        public string BackgroundImageFilename { get; set; } = string.Empty;
        public IFileHandler FileHandler { get; set; }
        public Aspect Aspect { get; set; } = Aspect.ThirtyTwoNine;
        public string BackgroundImageUrl { get; set; }
        public SiteParametersContext Store { get; set; }
        public ReportStoredFileCache StoredFileCache { get; set; }
        public Panel Panel { get; set; }
        public UserContext UserContext { get; set; }
        public int SiteId { get; set; }
        public PreferencesHelper Prefs { get; set; }

        /// <summary>
        /// Message name shared by every instance, so any one message reaches all subscribed
        /// instances.
        /// </summary>
        public const string ItemSelected = "ItemSelected";
        public event ItemSelectedEventHandler ItemSelectedEvent;

        public ReportRendererParams(UserContext userContext, int siteId, PreferencesHelper prefs,
            ReportStoredFileCache storedFileCache, SiteParametersContext store, IFileHandler fileHandler, Panel panel,
            int backgroundColor,
            int backgroundImageId, Aspect aspect, string backgroundImageUrl, string backgroundImageFilename
        )
        {
            BackgroundImageFilename = backgroundImageFilename;
            BackgroundImageUrl = backgroundImageUrl;
            Aspect = aspect;
            BackgroundImageId = backgroundImageId;
            BackgroundColor = backgroundColor;
            FileHandler = fileHandler;
            Store = store;
            StoredFileCache = storedFileCache;
            Prefs = prefs;
            UserContext = userContext;
            Panel = panel;
            SiteId = siteId;

            // This instance is the subscriber key that the matching Unsubscribe call in Dispose
            // uses to remove this handler.
            MessagingCenter.Subscribe<ReportRendererParams, ReportLinkParams>(this, ItemSelected, (sender, arg) =>
            {
                // Every instance gets each message, so this check ignores those sent by other
                // instances and raises the event only on the one named as sender.
                if (sender == this)
                {
                    // With no handler attached, the message is dropped.
                    if (ItemSelectedEvent != null)
                        ItemSelectedEvent(this, new TypedEventArgs<ReportLinkParams>(arg));
                }
            });
        }


        public void Dispose()
        {
            // Unsubscribing first means no selection event can reach OnDispose listeners while
            // they tear down.
            MessagingCenter.Unsubscribe<ReportRendererParams, ReportLinkParams>(this, ItemSelected);
            OnDispose?.Invoke(this, new System.EventArgs());
        }

        public event System.EventHandler<System.EventArgs> OnDispose;
        #region Nested type: ItemSelectedEventHandler

        /// <summary>
        /// Carries the selected ReportLinkParams wrapped in TypedEventArgs.
        /// </summary>
        public delegate void ItemSelectedEventHandler(object sender, TypedEventArgs<ReportLinkParams> e);

        #endregion
    }
}
