namespace DVR.Basics {
    /// <summary>
    /// How a track is handled by the cut functions.
    /// </summary>
    public enum HandlingId {
        Unknown,
        Demux,
        SilentDemux,
        CutDAOriginal,
        CutDAOriginalTS,
        CutMerge,
        CutTSEx,
        CutTSHD
    }
}
