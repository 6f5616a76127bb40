/*
 * Cuts tracks marked CutTSEx or CutTSHD into transport stream output through a TSCutter with HD
 * packet processing. Setup removes all other tracks from the caller's list under a lock and
 * registers the rest with a DeviceHandling. The base setup then announces each track's demux size.
 * Run later cuts each track, and TrackRun raises a progress of 1.
 */
using System;
using System.Collections.Generic;
using DVR.Function;
using DVR.Projects;
using DVR.TS;
using DVR.Getter;
using DVR.ShellExtension;
using DVR.Basics;
using DVR.TS.Packets;
namespace DeviceCutting {
    class DeviceReadFunction : FunctionCutBase {
        private DeviceHandling deviceHandling;
        public override string Name {
            get { return "CutTSExHDFilter"; }
        }
        protected override bool TrackSetup(VideoTrack track) {
            try {
                long size = 0;
                foreach (CutArea area in track.ToCutDemux()) {
                    size += area.Size;
                }
                // Negated total in whole megabytes, e.g. 2 GiB (2147483648 bytes) gives -2048.
                RaiseProgress(-((int)(size / (1024 * 1024))));
            } catch (Exception e) {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public override bool Setup(VideoTrackList tracks) {
            lock (tracks) {
                // Collected first, then removed, so the list is not modified while it is
                // enumerated.
                List<VideoTrack> remove = new List<VideoTrack>();
                foreach (VideoTrack track in tracks) {
                    if (track.HandlingId != HandlingId.CutTSEx && track.HandlingId != HandlingId.CutTSHD) {
                        remove.Add(track);
                    }
                }
                foreach (VideoTrack track in remove) {
                    tracks.Remove(track);
                }
            }
            deviceHandling = new DeviceHandling();
            deviceHandling.AddDevices(tracks);
            // The base setup runs only over the tracks that survived the filter; if none remain it
            // returns true.
            return base.Setup(tracks);
        }
        protected override void CreateCutter() {
            _cutBase = new TSCutter(_videoTrack.ToCutDemux(), _outputDirectory, new TSvariousHDPidProcessing());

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
            RaiseProgress(1);
        }
    }

}
