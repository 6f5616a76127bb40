using System.Collections.Generic;

namespace DVR.TS.Packets {
    /// <summary>
    /// Drops the null packets, PID 0x1FFF.
    /// </summary>
    public class TSvariousHDPidProcessing : TSvariousPidProcessing {
        public const uint NullPid = 0x1FFF;

        public TSvariousHDPidProcessing() : base(new List<uint> { NullPid }, false, null) {
        }
    }
}
