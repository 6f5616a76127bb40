using System;
using DVR.Projects;

namespace DVR.Function {
    /// <summary>
    /// Base for every processing function. The manager drives it through Setup, Run and Done, and
    /// each track goes through TrackSetup, TrackRun and TrackDone.
    /// </summary>
    public abstract class FunctionBase {
        public delegate void ProgressHandler(object sender, int progress);
        #region Members

        /// <summary>
        /// Raised with a per-track amount. Some subclasses send a negative value to announce a
        /// track's size in megabytes before any work starts.
        /// </summary>
        public event ProgressHandler Progress;
        /// <summary>
        /// Tells listeners that a new progress segment begins. The manager forwards it as a
        /// progress value of zero.
        /// </summary>
        public event EventHandler NextProgressSegment;
        protected string _outputDirectory;
        protected VideoTrack _videoTrack;
        private VideoTrackList _videoTracks;
        private bool _cancelled;
        private bool _error;
        #endregion
        protected abstract void TrackRun(VideoTrack track);
        public abstract string Name {
            get;
        }
        #region Public Methods
        /// <summary>
        /// This function is just called once. Override this function to do
        /// preprocessing that must be done once before the individual tracks
        /// are processed.
        /// </summary>
        /// <returns>true if setup was successful, else false</returns>
        public virtual bool Setup(VideoTrackList tracks) { _videoTracks = tracks; return false; }
        /// <summary>
        /// This function must be overriden. It is the very main function. It builds
        /// up the structure to apply the function to all opened folders.
        /// </summary>
        /// <returns>true if run was successful, else false</returns>
        public virtual bool Run() { return false; }

        /// <summary>
        /// This function will be called after the Run has ended. Use this function
        /// to clean up after TrackRun.
        /// </summary>
        public virtual void Done() { }

        /// <summary>
        /// Each individual track will be setup by calling this function.
        /// Override this function to do your per track stuff.
        /// </summary>
        /// <param name="track">The VideoTrack passed to the TrackRun function</param>
        /// <returns>true for a successful setup, else false</returns>
        protected virtual bool TrackSetup(VideoTrack track) { return false; }

        /// <summary>
        /// Called after a track has been processed.
        /// </summary>
        /// <param name="track"></param>
        protected virtual void TrackDone(VideoTrack track) { }

        #endregion // Public Methods
        #region Private Methods

        public bool Cancelled {
            get { return _cancelled; }
            set { _cancelled = value; }
        }
        public bool Error {
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Does nothing when no handler is attached, so a function can report progress before the
        /// manager attaches to it.
        /// </summary>
        public void RaiseProgress(int progress) {
            if (Progress != null) {
                Progress(this, progress);
            }
        }
        public void RaiseNextProgressSegment() {
            if (NextProgressSegment != null) {
                NextProgressSegment(this, new EventArgs());
            }
        }


        #region Public Properties

        /// <summary>
        /// The base has no segments. Subclasses that raise NextProgressSegment should report their
        /// count here.
        /// </summary>
        public virtual int SegmentCount {
            get { return 0; }
        }

        public VideoTrackList VideoTracks {
            get {
                return _videoTracks;
            }
        }
        /// <summary>
        /// Can be used to retrieve the current VideoTrack during TrackRun
        /// </summary>
        public VideoTrack VideoTrack {
            get {
                return _videoTrack;
            }
        }
        /// <summary>
        /// Can be used to retrieve and change the VideoTracks output directory during TrackSetup and TrackRun
        /// </summary>
        public virtual string OutputDirectory
        {
            get { return _outputDirectory; }
            set { _outputDirectory = value; }
        }
        #endregion
        #endregion // Private Methods
        #region EventHandler
        protected virtual void OnCancelled(object sender, EventArgs e) { }
        #endregion
    }
}
