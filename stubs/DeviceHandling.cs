// Stand-in for the recording devices, which are hosts of their own and can't be had here. It only
// keeps the tracks it is handed, so the cut functions that register devices can run.
using DVR.Projects;

namespace DVR.Getter {
    /// <summary>
    /// Stand-in: registers the tracks' devices and lets them go when finished.
    /// </summary>
    public class DeviceHandling {
        #region Members
        private VideoTrackList _tracks = new VideoTrackList();
        #endregion
        #region Public Methods
        public void AddDevices(VideoTrackList tracks) {
            _tracks.AddRange(tracks);
        }

        public void Finished() {
            _tracks.Clear();
        }
        #endregion
    }
}
