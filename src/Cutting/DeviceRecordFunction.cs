/*
 * Merges the cut areas of tracks marked for CutMerge into transport stream output through
 * MergeCutterTSs. Setup first drops every other track from the shared list and registers the rest
 * with a DeviceHandling. It then lets the base run TrackSetup per track, which announces each
 * track's total merge size as a progress value before any cutting starts.
 */
using System;
using System.Collections.Generic;
using DVR.Function;
using DVR.Projects;
using DVR.TS;
using DVR.Getter;
using DVR.ShellExtension;
using DVR.Basics;

namespace Cutting {
    class DeviceRecordFunction : FunctionCutBase {
        #region Attributes
        private DeviceHandling deviceHandling;
        #endregion
        #region public attributes
        public override string Name {
            get { return "CutMergeTS"; }
        }
        #endregion
        #region member
        protected override bool TrackSetup(VideoTrack track) {
            base.TrackSetup(track);
            try {
                long size = 0;
                // Sums the sizes of all merge areas; an exception while listing them fails this
                // track's setup.
                foreach (CutArea area in track.ToCutMergeAll()) {
                    size += area.Size;
                }
                // The total goes out negated in whole megabytes, e.g. 1.5 GiB (1610612736 bytes)
                // gives -1536.
                RaiseProgress(-((int)(size / (1024 * 1024))));
            } catch (Exception e) {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public override bool Setup(VideoTrackList tracks) {
            lock (tracks) {
                // Tracks to drop are collected first and removed afterwards, so the list is not
                // changed while it is enumerated; the caller's list itself loses them.
                List<VideoTrack> remove = new List<VideoTrack>();
                foreach (VideoTrack track in tracks) {
                    if (track.HandlingId != HandlingId.CutMerge) {
                        remove.Add(track);
                    }
                }
                foreach (VideoTrack track in remove) {
                    tracks.Remove(track);
                }
            }
            deviceHandling = new DeviceHandling();
            deviceHandling.AddDevices(tracks);
            return base.Setup(tracks);
        }
        protected override void CreateCutter() {
            _cutBase = new MergeCutterTSs(_videoTrack.ToCut(), _outputDirectory);

        }

        protected override void CreateWriter() {
        }
        protected override bool CreateMediaInfo(VideoTrack track) {
            if (!base.CreateMediaInfo(track))
                return false;
            return true;
        }
        protected override void TrackDone(VideoTrack track) {
            base.TrackDone(track);
        }
        protected override void TrackRun(VideoTrack track) {
        }
        #endregion
    }

}
