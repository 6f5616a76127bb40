/*
 * Cuts each track's demux areas into transport stream output with a TSCutter using
 * TSHDVUPidProcessing. Setup registers all tracks with a new DeviceHandling. The first TrackDone
 * tells that handling it is finished and drops it, so later tracks skip that step. In between, the
 * base Run performs each cut and TrackRun raises a progress of 1.
 */
using System;
using DVR.Function;
using DVR.Projects;
using DVR.TS;
using DVR.Getter;
using DVR.ShellExtension;
using DVR.Basics;
using DVR.TS.Packets;
namespace DeviceExport
{
    class DeviceExportFunction : FunctionCutBase
    {
        private DeviceHandling deviceHandling;
        public override string Name
        {
            get { return "CutTSExHDFilterVU"; }
        }
        protected override bool TrackSetup(VideoTrack track)
        {
            try
            {
                long size = 0;
                foreach (CutArea area in track.ToCutDemux())
                {
                    size += area.Size;
                }
                // The cast to int comes after dividing down to megabytes, so e.g. 10 GiB
                // (10737418240 bytes) gives -10240.
                RaiseProgress(-((int)(size / (1024 * 1024))));
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public override bool Setup(VideoTrackList tracks)
        {
            deviceHandling = new DeviceHandling();
            deviceHandling.AddDevices(tracks);
            return base.Setup(tracks);
        }
        protected override void CreateCutter()
        {
            _cutBase = new TSCutter(_videoTrack.ToCutDemux(), _outputDirectory, new TSHDVUPidProcessing());

        }
        protected override void CreateWriter()
        {
        }
        protected override bool CreateMediaInfo(VideoTrack track)
        {
            if (!base.CreateMediaInfo(track))
                return false;
            return true;
        }
        protected override void TrackDone(VideoTrack track)
        {
            // Finished is called only once per run, by the first track to finish, because the
            // handling is set to null right after.
            if (deviceHandling != null)
            {
                deviceHandling.Finished();
                deviceHandling = null;
            }
            base.TrackDone(track);
        }
        protected override void TrackRun(VideoTrack track)
        {
            RaiseProgress(1);
        }
    }
}
