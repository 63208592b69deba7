/*
 * Places a full-size background image behind the other contents of a report canvas panel for a
 * stored file id. The image path comes from the renderer's stored file cache or, when the cache
 * has no entry, from a name built from the id.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.Drawing;
using DalneTor.Drawing.Generic;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using AMSApp.Converters;
using AMSApp.Renderers;
using Xamarin.Forms;
using FenlaNor.AMS.ReportEngine;
using Aspect = Xamarin.Forms.Aspect;

namespace AMSApp.Helpers
{
    class ReportCanvasAdapter_XamarinForms
    {
        public static void ApplyBackgroundImage(int storedFileId, ReportRendererParams rendererParams, IFPFileStorage fileStorage, ReportStoredFileCache reportStoredFileCache, Dictionary<int, List<FPImageView>> images, AbsoluteLayout panel, IList<FPImageView> canvasBackgroundImages, Aspect aspect, string imageUrl, string filename)
        {
            // With an unknown id, no image view is created and the panel is left unchanged.
            if (storedFileId != FP.UnknownId)
            {
                string source = string.Empty;
                StoredFile backgroundImageStoredFile = rendererParams.StoredFileCache.ResolveStoredFile(storedFileId);

                if (backgroundImageStoredFile == null)
                {
                    // On a cache miss, a path is built from the id only when a filename was
                    // supplied. Otherwise source stays empty.
                    if (!string.IsNullOrEmpty(filename))
                    {
                        source = StoredFileHelper.GetStoredFileFullPath(rendererParams.Prefs.GetStoredSiteId(), StoredFileHelper.GetStoredFileName(storedFileId));
                    }
                }
                else
                {
                    source = StoredFileHelper.GetStoredFileFullPath(rendererParams.Prefs.GetStoredSiteId(), backgroundImageStoredFile.FileName);
                }
                
                // The view is created and added even when source is empty, so the panel still
                // gains an image view that shows no image.
                FPImageView backgroundImage = new FPImageView();

                backgroundImage.Aspect = aspect;
                canvasBackgroundImages.Add(backgroundImage);
                // Proportional bounds of 0, 0, 1, 1 together with AbsoluteLayoutFlags.All make the
                // image fill the whole panel.
                AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1.0, 1.0));
                AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
                AutomationProperties.SetIsInAccessibleTree(backgroundImage, false);
                // Inserting at index 0 puts the image behind all existing children.
                panel.Children.Insert(0, backgroundImage);

                if (!string.IsNullOrEmpty(source))
                {
                    // A Path of "." binds to the source string itself, which the converter turns
                    // into an image source.
                    backgroundImage.SetBinding(Image.SourceProperty, new Binding() { Path = ".", Converter = new StoredFileIdToImageSourceConverter(), Source = source });
                }
            }
        }
    }
}
