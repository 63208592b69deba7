using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using AMSApp.Droid.Renderers;
using AMSApp.Helpers;
using Java.Nio;

using Size = System.Drawing.Size;


namespace AMSApp.Droid.Helpers
{
	/// <summary>
	/// Cuts each row to its marks and appends the rows in list order into one MP4 in the temp
	/// folder, then copies it to Downloads.
	/// </summary>
	public class DroidVideoExporter : IVideoExporter, INotifyPropertyChanged
	{
		private IList<VideoExportRow> _rows;
		private string _filename;
		private FenlaNor.AMS.App.IProgress _progress;
		private VideoExportSessionPreset _quality;
		private ExportTextSettings _settings;

		IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
		
		bool _cancelled;

		ExportSessionStatus _status;
		string _error;

		public DroidVideoExporter(IList<VideoExportRow> rowDefs,
                             string filename,
                             FenlaNor.AMS.App.IProgress progress,
                             VideoExportSessionPreset quality,
                             ExportTextSettings settings)
		{
			_rows = rowDefs;
			_filename = filename;
			_progress = progress;
			_quality = quality;
			_settings = settings;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public ExportSessionStatus Status
		{
			get { return _status; }
			set
			{
				_status = value;
				OnPropertyChanged();
			}
		}

		public string Error
		{
			get { return _error; }
			set
			{
				_error = value;
				OnPropertyChanged();
			}
		}

		void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Only sets a flag; the export stops at its next check, between rows or samples, and
		/// reports Cancelled.
		/// </summary>
		public void CancelExport()
		{
			_cancelled = true;
		}

		static Size GetSize(VideoExportSessionPreset quality)
		{
			switch (quality)
			{
				case VideoExportSessionPreset.SD:
					return new Size(320, 240);
				case VideoExportSessionPreset.HD:
					return new Size(640, 480);
				case VideoExportSessionPreset.Max:
					return new Size(1020, 960);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Returns true only after the file has been copied to Downloads. Any exception is caught,
		/// stored in Error, and sets the status to Failed.
		/// </summary>
		public async Task<bool> ExportTaskAsync()
		{
			try
            {
				Error = string.Empty;
				Status = ExportSessionStatus.Unknown;
				_progress.Progress = 0;

				var dict = new Dictionary<string, MediaAsset>();
				if (await _platformApp.RequestManageVideoAccess(null, false))
                {
					var server = new MediaService();
					var mas = await server.GetMediaAssetsAsync(default(CancellationToken?));
					
					// Of two assets with the same name minus extension, only the first is kept.
					// If access is refused, the dictionary stays empty.
					dict = mas.GroupBy(x => Path.GetFileNameWithoutExtension(x.Name))
						.ToDictionary(g => g.Key, g => g.First());
				}

               

                string tempPath = Path.GetTempPath();
                string tempPathName = Path.Combine(tempPath, "tmp_" + _filename); 

				
				// Total duration (to calculate progress %)
				double totalDurationSeconds = _rows.Sum(x => x.MarkOutSecs - x.MarkInSecs);

				var mux = new MediaMuxer(tempPathName, MuxerOutputType.Mpeg4);

                Size videoSize = GetSize(_quality);
				int outputAudioTrack = -1;
				int outputVideoTrack = -1;
				long currentPlayerStart = 0; // time offset of the next file to be added to the muxer
				Status = ExportSessionStatus.Exporting;

				double timeCoveredInPreviousMediasSeconds = 0;
				bool muxerHasStarted = false;
				foreach (VideoExportRow evr in _rows)
				{
					if (_cancelled)
                    {
						Status = ExportSessionStatus.Cancelled;
						return false;
					}
					
					// Despite the Usec names, these values hold milliseconds: MarkInSecs 12.3456
					// gives 12346. They are multiplied by 1000 wherever they meet extractor times,
					// which are in microseconds.
					long sectionStartTimeUsec = (long) Math.Round(1000 * evr.MarkInSecs);
					long sectionEndTimeUsec = (long) Math.Round(1000 * evr.MarkOutSecs);
					
					GameAnalysisVideoRendererView.DroidVideoSource droidVideoSource = GameAnalysisVideoRendererView.GetUriFromSource(evr.Source, dict);

					int maxInputThisVideo = -1; // not yet known


					var extractor = new MediaExtractor();
					await extractor.SetDataSourceAsync(droidVideoSource?.Uri ?? string.Empty);
					if (_cancelled)
                    {
						Status = ExportSessionStatus.Cancelled;
						return false;
					}
					int n = extractor.TrackCount;
					for (int i = 0; i < n; i++)
					{
						MediaFormat inSwitch = extractor.GetTrackFormat(i);
						string mime = inSwitch.GetString(MediaFormat.KeyMime);
						

						// Every track is selected, so the loop below reads audio and video samples
						// interleaved from one extractor.
						extractor.SelectTrack(i);
						
						if (inSwitch.ContainsKey(MediaFormat.KeyMaxInputSize))
						{
							int f = inSwitch.GetInteger(MediaFormat.KeyMaxInputSize);
							maxInputThisVideo = f > maxInputThisVideo ? f : maxInputThisVideo;
						}

						// Output tracks come only from the first row; a kind it lacks is left out
						// of later rows too. Later rows reuse those indices, so their formats are
						// assumed to match.
						if (mime.StartsWith("audio/") && outputAudioTrack == -1 && !muxerHasStarted)
						{
							outputAudioTrack = mux.AddTrack(inSwitch);
							
						}
						else if (mime.StartsWith("video/") && outputVideoTrack == -1 && !muxerHasStarted)
						{
							outputVideoTrack = mux.AddTrack(inSwitch);
						}
					}
					
					// start the muxer if not done previously
					if (!muxerHasStarted)
					{
						// MediaMuxer accepts no new tracks after Start, which is why every track
						// must be added before this point.
						mux.Start();
						muxerHasStarted = true;
					}

					
					// seek to the closest keyframe
					if (sectionStartTimeUsec > 0)
					{
						// ClosestSync lands on a keyframe at or before mark-in, so a clip can
						// begin slightly early.
						extractor.SeekTo(sectionStartTimeUsec * (long)1000, MediaExtractorSeekTo.ClosestSync);
					}
					
					if (maxInputThisVideo < 0)
                    {
						// Used when no track declares a maximum input size. Otherwise the buffer
						// is sized to the largest size declared.
						maxInputThisVideo = 4096;
					}
					int offset = 0;
					ByteBuffer buffer = ByteBuffer.Allocate(maxInputThisVideo);
					MediaCodec.BufferInfo ebi = new MediaCodec.BufferInfo();
					long firstSampleThisVideoInPlayerTime = 0; // player presentation time of the second sample in this video
					long originalTrackOffsetThisVideo = 0; // absolute time offset of the second sample in this video
					while (true)
					{
						if (_cancelled)
                        {
							Status = ExportSessionStatus.Cancelled;
							return false;
						}

						ebi.Offset = offset;
						ebi.Size = await extractor.ReadSampleDataAsync(buffer, offset);
						if (_cancelled)
						{
							Status = ExportSessionStatus.Cancelled;
							return false;
						}
						if (extractor.SampleTrackIndex >= 0 && extractor.SampleTrackIndex <= n)
						{
                            // Preset video length
                            MediaFormat currentVideoInfo = extractor.GetTrackFormat(extractor.SampleTrackIndex);
 
                            long originalVideoSampleLengthUSec = currentVideoInfo.GetLong(MediaFormat.KeyDuration);

                            string mime = currentVideoInfo.GetString(MediaFormat.KeyMime);
							
							
                            int outputTrack = -1;

                            // Start point in Sample Time coordinates
                            if (originalTrackOffsetThisVideo == 0)
							{
								originalTrackOffsetThisVideo = extractor.SampleTime;
							}
                            // output track
                            if (mime.StartsWith("audio/"))
							{
								outputTrack = outputAudioTrack;
							}
                            else if (mime.StartsWith("video/"))
							{
								outputTrack = outputVideoTrack;
							}
                            // if the length of data in the sample is -1, The end of the video stream has been reached
                            if (ebi.Size < 0)
							{
								ebi.Size = 0;
								break;
							}
							
							// A row whose mark-out equals its mark-in makes this zero, and the
							// progress below becomes infinite or NaN.
							double videoExportDurationInSeconds = (sectionEndTimeUsec - sectionStartTimeUsec) / (double) 1000;
                            // How much time has passed in this video in seconds
                            double timeCoveredInThisMediaSeconds = ((extractor.SampleTime/(double) 1000) - sectionStartTimeUsec)/
                                                                   (double) 1000/videoExportDurationInSeconds;

                            // How much this video represents as part of the whole video
                            // This is how much of the whole project the player video portion is
							double currentVideoFragment = (evr.MarkOutSecs - evr.MarkInSecs)/
                                                                   totalDurationSeconds;

                            // Time covered in this video representing a total time covered in the whole video
                            double timeCoveredInInAllVideosSeconds = timeCoveredInThisMediaSeconds*
                                                                     currentVideoFragment;

                            // Progress
							_progress.Progress = timeCoveredInPreviousMediasSeconds/totalDurationSeconds +
                                                 timeCoveredInInAllVideosSeconds;

							// Shifts this row's samples so they follow the previous rows. The
							// offset was computed from this sample's time after the last advance.
							ebi.PresentationTimeUs = currentPlayerStart + firstSampleThisVideoInPlayerTime;
							
							// Checked before writing, so the first sample past mark-out is left
							// out.
							if ((sectionEndTimeUsec > 0 && extractor.SampleTime > sectionEndTimeUsec * 1000d))
							{
								break;
							}
							ebi.Flags = extractor.SampleFlags;
							if (outputTrack >= 0)
							{
								mux.WriteSampleData(outputTrack, buffer, ebi);
							}

							await extractor.AdvanceAsync();
							if (extractor.SampleTime < 0)
							{
								// Annoyingly, MediaCodec's SampleTime is unreliable at the end of a stream, sometimes it goes backwards or disappears.
								// so we need to work out how much time passes between the tail of this video and the head of the next one.
								// which we also cannot find out because we won't actually see the tail before we start on the next video.
								// so we calculate this from the last duration value
								firstSampleThisVideoInPlayerTime = originalVideoSampleLengthUSec - originalTrackOffsetThisVideo;
							}
							else
							{
								firstSampleThisVideoInPlayerTime = extractor.SampleTime - originalTrackOffsetThisVideo;
							}
						}
						else
						{
							// A negative track index means the extractor has no more samples,
							// which ends this row.
							break;
						}
					}
					// next video will start at sample time of this + duration of this video.
					currentPlayerStart += firstSampleThisVideoInPlayerTime;

					timeCoveredInPreviousMediasSeconds += evr.MarkOutSecs-evr.MarkInSecs;

					extractor = null;
					buffer = null;
					ebi = null;
				}

				if (_cancelled)
                {
					Status = ExportSessionStatus.Cancelled;
					return false;
				}

				// only need this when we have the final video
				mux.Stop();
				mux.Release();

				// The temp file is only a complete MP4 after Stop has finalised it.
				using var inputStream = File.OpenRead(tempPathName);
				await CreateFile(_filename, inputStream);
			 	
				Status = ExportSessionStatus.Completed;

				return true;

			}
			catch (Exception e)
			{
				Error = e.Message;
				Status = ExportSessionStatus.Failed;
				return false;
			}
		}

		/// <summary>
		/// Creates a new Downloads entry titled with the filename and copies the whole stream into
		/// it.
		/// </summary>
		public static async Task CreateFile(string filename, Stream inputStream)
		{
			var resolver = MainActivity.CurrentActivity.ContentResolver;
			var contentValues = new ContentValues();
			contentValues.Put(MediaStore.IMediaColumns.Title, filename);
			contentValues.Put(MediaStore.IMediaColumns.MimeType, "video/mp4");
			var url = resolver.Insert(MediaStore.Downloads.ExternalContentUri, contentValues);
			File.Exists(url.ToString());

			using var save = resolver.OpenOutputStream(url);
			await inputStream.CopyToAsync(save);
		}

		/// <summary>
		/// Copies in 1024-byte chunks until Read returns 0. Neither stream is closed here.
		/// </summary>
		public void CopyFile(Stream instream, Stream outstream)
		{
			byte[] buffer = new byte[1024];
			int length;
			while ((length = instream.Read(buffer)) > 0)
			{
				outstream.Write(buffer, 0, length);
			}
		}
	}
}
