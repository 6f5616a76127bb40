namespace DVR.Getter {
    /// <summary>
    /// Checks the frames of a cut.
    /// </summary>
    public interface IFrameChecker {
    }
}
