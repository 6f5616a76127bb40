using System.Collections.Generic;

namespace DVR.Projects {
    /// <summary>
    /// The tracks a function runs on.
    /// </summary>
    public class VideoTrackList : List<VideoTrack> {
    }
}
