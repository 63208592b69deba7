/*
 * Lets the user choose media from a camera, a photo or video library, or a file picker through an
 * action sheet. Both static helpers build the option list from what the injected picker reports as
 * supported, show the sheet, then map the chosen label back to a picker call. GetMediaFiles can
 * return several items on iOS, while GetMediaFile returns a single file. When tapped, the button
 * resolves services from DependencyService, runs GetMediaFile against its containing page and
 * stores the outcome in MediaFile.
 */
using AMSApp.Helpers;
using AMSApp.Platform.Interfaces;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Renderers
{
    public class FPMediaPickerView : FPButtonView
    {        
        /// <summary>
        /// Backing field for MediaFile, written only through the property setter so bindings are
        /// notified.
        /// </summary>
        private MediaFile _mediaFile;

        public FPMediaPickerView()
        {
            Clicked += FPMediaPickerView_Clicked;
        }

        public MediaFile MediaFile
        {
            get
            {
                return _mediaFile;
            }
            set
            {
                _mediaFile = value;
                // Raises the change notification on every set, even when the new value is null or
                // unchanged.
                OnPropertyChanged(nameof(MediaFile));
            }
        }        

        /// <summary>
        /// Starts from an empty list, which is returned unchanged when the user cancels, no branch
        /// matches, or any step throws; device decides between the iOS and other-platform flows.
        /// </summary>
        public static async Task<IList<MediaFile>> GetMediaFiles(IMediaPicker med, IAMSStrings amsStrings, IDialog dialog, IFilePicker filePicker, IFPDevice device)
        {
            IList<MediaFile> mediaFiles = new List<MediaFile>();
            List<string> options = new List<string>();
            
            // Files is listed first here, ahead of any library or camera entry.
            if(filePicker != null)
            {
                options.Add(amsStrings.Files);
            }

            try
            {
                // On iOS only library entries are offered and the multi-select picker calls are
                // used, so several files can come back.
                if(device.RuntimePlatform == device.iOS)
                {
                    if(med != null)
                    {
                        await med.Initialize();

                        if (med.IsPhotosSupported)
                        {
                            options.Add(amsStrings.PhotoLibrary);
                        }
                        if (med.IsVideosSupported)
                        {
                            options.Add(amsStrings.VideoLibrary);
                        }
                    }                 

                    CameraMediaStorageOptions camOpts = new CameraMediaStorageOptions { };
                    // Photo options keep their defaults; videos are requested at 20 percent
                    // quality.
                    VideoMediaStorageOptions vidOpts = new VideoMediaStorageOptions { PercentQuality = 20 };

                    // The sheet returns the chosen label text, which is compared against the same
                    // localized strings used to build the options, so matching is by text, not by
                    // position.
                    string action = await dialog.DisplayActionSheet(amsStrings.ChooseMediaSource, amsStrings.Cancel, null, options.ToArray());

                    if (action == amsStrings.PhotoLibrary)
                    {
                        mediaFiles = await med.SelectPhotosAsync(camOpts);
                    }
                    else if (action == amsStrings.VideoLibrary)
                    {
                        mediaFiles = await med.SelectVideosAsync(vidOpts);
                    }
                    else if (action == amsStrings.Files)
                    {
                        mediaFiles = await filePicker.GetFiles();
                    }
                }
                else
                {
                    // Elsewhere each camera entry is added only when the device reports a camera,
                    // and it precedes the matching library entry.
                    if (med != null)
                    {
                        await med.Initialize();

                        if (med.IsPhotosSupported)
                        {
                            if (med.IsCameraAvailable)
                            {
                                options.Add(amsStrings.PhotoCamera);
                            }

                            options.Add(amsStrings.PhotoLibrary);
                        }

                        if (med.IsVideosSupported)
                        {
                            if (med.IsCameraAvailable)
                            {
                                options.Add(amsStrings.VideoCamera);
                            }

                            options.Add(amsStrings.VideoLibrary);
                        }
                    }

                    CameraMediaStorageOptions camOpts = new CameraMediaStorageOptions { };
                    VideoMediaStorageOptions vidOpts = new VideoMediaStorageOptions { PercentQuality = 20 };

                    string action = await dialog.DisplayActionSheet(amsStrings.ChooseMediaSource, amsStrings.Cancel, null, options.ToArray());

                    MediaFile file = null;

                    if (action == amsStrings.VideoCamera)
                    {
                        file = await med.TakeVideoAsync(vidOpts);
                    }
                    else if (action == amsStrings.VideoLibrary)
                    {
                        file = await med.SelectVideoAsync(vidOpts);
                    }
                    else if (action == amsStrings.PhotoLibrary)
                    {
                        file = await med.SelectPhotoAsync(camOpts);
                    }
                    else if (action == amsStrings.PhotoCamera)
                    {
                        file = await med.TakePhotoAsync(camOpts);
                    }
                    else if (action == amsStrings.Files)
                    {
                        file = await filePicker.GetFile();
                    }

                    // A chosen file is wrapped in a one-element list so both platform branches
                    // return the same shape.
                    if (file != null)
                    {
                        mediaFiles = new List<MediaFile>() { file };
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception from initialization, the dialog or a picker is swallowed before
            // mediaFiles is reassigned, so the caller receives the initial empty list.
            return mediaFiles;
        }

        /// <summary>
        /// Same flow as the non-iOS branch of GetMediaFiles but without a platform check, with
        /// Files listed last, and returning null on cancel, no match or exception.
        /// </summary>
        public async static Task<MediaFile> GetMediaFile(IMediaPicker med, IAMSStrings amsStrings, IDialog dialog, IFilePicker filePicker)
        {
            MediaFile mediaFile = null;
            List<string> options = new List<string>();

            // Initialize runs outside the try block, so its exceptions propagate to the caller.
            if (med != null)
            {
                await med.Initialize();

                if (med.IsPhotosSupported)
                {
                    if (med.IsCameraAvailable)
                    {
                        options.Add(amsStrings.PhotoCamera);
                    }

                    options.Add(amsStrings.PhotoLibrary);
                }

                if (med.IsVideosSupported)
                {
                    if (med.IsCameraAvailable)
                    {
                        options.Add(amsStrings.VideoCamera);
                    }

                    options.Add(amsStrings.VideoLibrary);
                }
            }

            if (filePicker != null)
            {
                options.Add(amsStrings.Files);
            }

            try
            {
                CameraMediaStorageOptions camOpts = new CameraMediaStorageOptions { };
                VideoMediaStorageOptions vidOpts = new VideoMediaStorageOptions { PercentQuality = 20 };

                string action = await dialog.DisplayActionSheet(amsStrings.ChooseMediaSource, amsStrings.Cancel, null, options.ToArray());

                if (action == amsStrings.VideoCamera)
                {
                    mediaFile = await med.TakeVideoAsync(vidOpts);
                }
                else if (action == amsStrings.VideoLibrary)
                {
                    mediaFile = await med.SelectVideoAsync(vidOpts);
                }
                else if (action == amsStrings.PhotoLibrary)
                {
                    mediaFile = await med.SelectPhotoAsync(camOpts);
                }
                else if (action == amsStrings.PhotoCamera)
                {
                    mediaFile = await med.TakePhotoAsync(camOpts);
                }
                else if (action == amsStrings.Files)
                {
                    mediaFile = await filePicker.GetFile();
                }
            }
            catch (Exception)
            {
            }

            return mediaFile;
        }

        private async void FPMediaPickerView_Clicked(object sender, EventArgs e)
        {
            // The containing page is needed to build the dialog; a view not yet attached to a page
            // does nothing on tap.
            var page = this.GetAncestor<Page>();

            if (page != null)
            {
                var photoPicker = DependencyService.Get<IMediaPicker>();
                var amsStrings = DependencyService.Get<IAMSStrings>();
                var filePicker = DependencyService.Get<IFilePicker>();

                // Proceeds when at least one of the two pickers is registered, because
                // GetMediaFile skips whichever is null when building the options.
                if (photoPicker != null || filePicker != null)
                {
                    // The result is stored even when null, so cancelling clears any earlier
                    // selection.
                    this.MediaFile = await GetMediaFile(photoPicker, amsStrings, DialogFactory.Get(page), filePicker);
                }
            }
        }
    }
}
