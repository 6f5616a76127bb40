namespace DVR.TS.Packets {
    /// <summary>
    /// The HD processing as the VU export uses it.
    /// </summary>
    public class TSHDVUPidProcessing : TSvariousHDPidProcessing {
    }
}
