/*
 * Cuts each track's demux areas into transport stream output with a TSCutter. Setup registers all
 * given tracks with a new DeviceHandling before the base setup sizes each track. Every track is
 * kept, and after each cut TrackRun raises a progress of 1.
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
    class DeviceCutFunction : FunctionCutBase {
        private DeviceHandling deviceHandling;

        public override string Name {
            get { return "CutTSEx"; }
        }

        protected override bool TrackSetup(VideoTrack track) {
            try {
                long size = 0;
                // Total size of the demux areas, sent negated in megabytes, e.g. 524288000 bytes
                // gives -500; an exception while listing the areas fails the track's setup.
                foreach (CutArea area in track.ToCutDemux()) {
                    size += area.Size;
                }
                RaiseProgress(-((int)(size / (1024 * 1024))));
            } catch (Exception e) {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public override bool Setup(VideoTrackList tracks) {
            deviceHandling = new DeviceHandling();
            deviceHandling.AddDevices(tracks);
            return base.Setup(tracks);
        }
        protected override void CreateCutter() {
            _cutBase = new TSCutter(_videoTrack.ToCutDemux(), _outputDirectory, new TSvariousPidProcessing(new List<uint>(), false, null));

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
