namespace DVR.Basics {
    /// <summary>
    /// A point in time of a video.
    /// </summary>
    public class Timestamp {
    }
}
