namespace DVR.Conversion {
    /// <summary>
    /// Base for the handlings that import a recording.
    /// </summary>
    public abstract class ImportBase {
    }
}
