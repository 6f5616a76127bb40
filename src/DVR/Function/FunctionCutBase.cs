/*
 * Drives the cutting functions. Setup stores the track list and runs TrackSetup on each track,
 * then Run handles the tracks one by one. For each track Run sets the current track, asks for an
 * output directory, checks the target file system and media info, then builds cutter, frame
 * checker and writer through overridable hooks, runs the cut, and finishes with TrackRun and
 * TrackDone. _cutBase, _writer and _reader are the shared state those hooks fill and TrackDone
 * releases, while cut progress is throttled and re-raised through the base Progress event.
 */
using System;
using DVR.Projects;
using DVR.TS;
using DVR.Getter;
using System.IO;
using DVR.ShellExtension;
using DVR.Basics;
using System.Windows.Forms;

namespace DVR.Function {
    public abstract class FunctionCutBase : FunctionBase {
        #region Members
        protected TSreader _reader;
        protected Conversion.CutBase _cutBase;
        protected BinaryWriter _writer;
        protected IFrameChecker _frameChecker;
        private DateTime lastUpdateProgress;
        #endregion // Members
        #region Public Methods

        public override bool Setup(VideoTrackList tracks) {
            base.Setup(tracks);
            bool ret = true;
            foreach (VideoTrack track in tracks) {
                // Non-short-circuit &= so every track is set up even after one fails; an empty
                // list yields true.
                ret &= TrackSetup(track);
            }
            return ret;
        }
        #endregion // Public Methods
        #region FuncBase Overrides
        /// <summary>
        /// Cuts each track. Stops with false when a track gets no output directory, target file
        /// system or media info; a failed cut sets Error.
        /// </summary>
        public override bool Run() {
            foreach (VideoTrack track in VideoTracks) {
                // Set before the hooks run, because they and CheckTargetFileSystem read the
                // current track from this field.
                _videoTrack = track;
                // A failure here ends the whole run at once: later tracks are skipped, and
                // TrackRun and TrackDone are not called for this track.
                if (!GetOutputDirectory() || !CheckTargetFileSystem() || !CreateMediaInfo(track))
                    return false;
                CreateCutter();
                CreateFrameChecker();
                CreateWriter();
                if (_cutBase != null) {
                    _cutBase.Progress += OnCutBase_Progress;
                    // A failed cut only sets Error; the loop goes on to the next track and Run
                    // returns false at the end.
                    if (!_cutBase.Cut())
                        Error = true;
                }
                TrackRun(track);
                TrackDone(track);
            }
            return !Error;
        }
        protected override bool TrackSetup(VideoTrack track) {
            base.TrackSetup(track);
            return true;
        }
        #endregion
        #region Protected Methods
        protected virtual bool CheckTargetFileSystem() {
            // The checks apply only when the output volume cannot hold files over 4 GB; otherwise
            // the method returns true at once.
            if (!VolumeInfo.DoesFilesystemSupportFilesLargerThan4GB(OutputDirectory)) {
                if (_videoTrack.HandlingId != HandlingId.SilentDemux) {
                    if (MessageBox.Show("Target is on FAT32 filesystem and cannot contain files larger 4 GB.\nThis might lead to corrupted files.\n\nContinue?", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return false;
                } else {
                    // The free space is read from the volume that holds the output directory.
                    uint freeMegabytes, totalMegabytes;
                    // Without a sector size above 4, the free space is taken as a fixed 2044
                    // megabytes.
                    if (ulong.Parse(VolumeInfo.GetDriveFreeSpace(OutputDirectory).SectorSize) > 4) {
                        // Clusters times bytes per cluster, then to megabytes.
                        freeMegabytes = (uint)(ulong.Parse(VolumeInfo.GetDriveFreeSpace(OutputDirectory).BytesPerCluster) * ulong.Parse(VolumeInfo.GetDriveFreeSpace(OutputDirectory).AvailableClusters) / 1024 / 1024);
                        totalMegabytes = (uint)(ulong.Parse(VolumeInfo.GetDriveFreeSpace(OutputDirectory).BytesPerCluster) * ulong.Parse(VolumeInfo.GetDriveFreeSpace(OutputDirectory).TotalClusters) / 1024 / 1024);
                    } else {
                        freeMegabytes = 2044;
                        totalMegabytes = 0;
                    }
                    foreach (VideoTrack track in VideoTracks) {
                        foreach (MpgFile file in track.Files) {
                            FileInfo info = new FileInfo(file.FileName);
                            // A file counts as too large when its size in megabytes, less 5,
                            // exceeds the free space. With 2044 free, a 2100 MB file gives 2095
                            // and triggers the prompt; empty files are skipped.
                            if (info.Length > 0 && ((info.Length / 1024 / 1024) - 5) > freeMegabytes) {
                                if (MessageBox.Show("Target is on FAT32 filesystem and cannot contain files larger 4 GB.\nThis might lead to corrupted files.\n\nContinue?", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                    return false;
                                // After the user continues, the rest of this track's files are
                                // skipped, but the next track is still checked and may prompt
                                // again.
                                break;
                            }
                        }
                    }
                }
            }
            return true;
        }

        protected virtual bool CreateMediaInfo(VideoTrack track) {
            return true;

        }

        protected virtual bool GetOutputDirectory() {
            // Succeeds only when a directory was set beforehand, as FunctionManager does before
            // Setup.
            return !string.IsNullOrEmpty(_outputDirectory);
        }
        /// <summary>
        /// The cut that keeps the original container.
        /// </summary>
        protected virtual void CreateCutter() {
            _cutBase = new MergeCutterTSs(_videoTrack.ToCut(), _outputDirectory);
        }

        protected virtual void CreateFrameChecker() {
        }
        protected virtual void CreateWriter() {
        }
        protected void ShowProgress() {
            // At most one progress event per 250 ms; the first call always fires because
            // lastUpdateProgress starts at DateTime.MinValue.
            if ((DateTime.Now - lastUpdateProgress).TotalMilliseconds > 250) {
                RaiseProgress(_cutBase == null ? 0 : _cutBase.Percentage);
                lastUpdateProgress = DateTime.Now;
            }
        }
        #endregion // Protected Methods
        #region FuncBase Overrides
        protected override void TrackRun(VideoTrack track) {
        }
        #endregion
        #region EventHandler
        protected override void OnCancelled(object sender, EventArgs e) {
        }

        protected void OnCutBase_Progress(object sender, int progress) {
            ShowProgress();
        }
        protected override void TrackDone(VideoTrack track) {
            // Closes the writer a subclass may have opened in CreateWriter; without a writer
            // nothing happens.
            if(_writer != null)
                _writer.Close();
        }

        #endregion // EventHandler

    }
}
