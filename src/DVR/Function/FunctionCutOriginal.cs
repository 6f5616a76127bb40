/*
 * Cuts tracks in their original container by reusing every FunctionCutBase step unchanged, so the
 * cutter is the base MergeCutterTSs over each track's cut areas. It adds a per-track progress
 * report after the cut and closes a reader, if one was set, when a track is done. HandlingId and
 * ReceiverId are plain settable values with defaults Demux and -1.
 */
using System;
using System.Windows.Forms;
using DVR.Basics;
using DVR.Projects;
using DVR.Getter;

namespace DVR.Function {
    public class FunctionCutOriginal : FunctionCutBase {
        #region Attributes
        private const long maxFileSize = 4294967295L;
        private HandlingId _handlingId = HandlingId.Demux;
        private int _receiverId = -1;
        #endregion
        #region Member
        public override string Name {
            get { return "CutOriginal"; }
        }

        public override bool Setup(VideoTrackList tracks) {
            return base.Setup(tracks);
        }

        protected override bool CheckTargetFileSystem() {
            return base.CheckTargetFileSystem();
        }

        protected override bool CreateMediaInfo(VideoTrack track) {
            return base.CreateMediaInfo(track);
        }

        protected override void CreateCutter() {
            base.CreateCutter();
        }

        protected override void CreateFrameChecker() {
            base.CreateFrameChecker();
        }

        protected override bool GetOutputDirectory() {
            return base.GetOutputDirectory();
        }

        protected override void CreateWriter() {
            base.CreateWriter();
        }

        protected override void TrackRun(VideoTrack track) {
            // Throttled per track through track.LastUpdate rather than the shared timer, so at
            // most one report is raised every 250 ms for each track.
            if ((DateTime.Now - track.LastUpdate).TotalMilliseconds > 250) {
                RaiseProgress(_cutBase == null ? 0 : _cutBase.Percentage);
                track.LastUpdate = DateTime.Now;
            }
        }

        protected override void TrackDone(VideoTrack track) {
            base.TrackDone(track);
            // Runs after the base has closed the writer.
            if (_reader != null) {
                _reader.Close();
            }
        }

        #endregion // Member

        #region Public
        public HandlingId HandlingId {
            get { return _handlingId; }
            set { _handlingId = value; }
        }
        public int ReceiverId {
            get { return _receiverId; }
            set { _receiverId = value; }
        }
        #endregion // Public
    }
}
