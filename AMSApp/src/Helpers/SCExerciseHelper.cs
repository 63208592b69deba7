/*
 * Collects an SCExercise's thumbnail, images and videos into lists of SCExerciseMediaItem,
 * skipping any slot whose file id is FP.UnknownId. Each getter scans a fixed set of slots and
 * returns a new list. GetMediaItems joins their results in a fixed order.
 */
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using SkiaSharp;
using System.Collections.Generic;

namespace AMSApp.Helpers
{
    public static class SCExerciseHelper
    {
        public static IList<SCExerciseMediaItem> GetVideos(SCExercise exercise)
        {
            var list = new List<SCExerciseMediaItem>();

            // Every index below VideoCount is tried and empty slots are skipped, so the list can
            // be shorter than VideoCount and positions need not match slot indexes. For example,
            // if only slot 2 holds a video, it comes back at position 0.
            for(int i = 0; i < SCExercise.VideoCount; i++)
            {
                var videoFileId = exercise.GetVideoIdByIndex(i);
                if (videoFileId != FP.UnknownId)
                {
                    list.Add(new SCExerciseMediaItem(videoFileId, exercise.GetVideoNameByIndex(i), SCExerciseMediaItemType.Video));
                }
            }

            return list;
        }

        public static IList<SCExerciseMediaItem> GetImages(SCExercise exercise)
        {
            var list = new List<SCExerciseMediaItem>();

            for (int i = 0; i < SCExercise.ImageCount; i++)
            {
                var imageFileId = exercise.GetImageIdByIndex(i);
                if (imageFileId != FP.UnknownId)
                {
                    // Images use their text as the caption, where videos use their name.
                    list.Add(new SCExerciseMediaItem(imageFileId, exercise.GetImageTextByIndex(i), SCExerciseMediaItemType.Image));
                }
            }

            return list;
        }

        public static IList<SCExerciseMediaItem> GetThumbs(SCExercise exercise)
        {
            var list = new List<SCExerciseMediaItem>();

            // There is at most one thumbnail, and it gets an empty caption.
            if (exercise.ThumbnailId != FP.UnknownId)
            {
                list.Add(new SCExerciseMediaItem(exercise.ThumbnailId, string.Empty, SCExerciseMediaItemType.Thumbnail));
            }

            return list;
        }

        public static IList<SCExerciseMediaItem> GetMediaItems(SCExercise exercise, bool includeThumbs)
        {
            var list = new List<SCExerciseMediaItem>();

            // The order is thumbnail, then images, then videos. An exercise with no media yields
            // an empty list, not null.
            if (includeThumbs) list.AddRange(GetThumbs(exercise));
            list.AddRange(GetImages(exercise));
            list.AddRange(GetVideos(exercise));

            return list;
        }
    }
}
