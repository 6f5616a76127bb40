namespace DVR.Basics {
    /// <summary>
    /// State of a conversion's handling.
    /// </summary>
    public enum HandlingStatus {
        Unknown
    }
}
