using System.Collections.Generic;

namespace DVR.TS.Packets {
    /// <summary>
    /// Accepts a packet when the presence of its PID in the list equals keep and the next
    /// processing, when given, accepts it too. An empty list with keep false passes every packet.
    /// </summary>
    public class TSvariousPidProcessing {
        #region Members
        private List<uint> _pids;
        private bool _keep;
        private TSvariousPidProcessing _next;
        #endregion
        public TSvariousPidProcessing(List<uint> pids, bool keep, TSvariousPidProcessing next) {
            _pids = pids;
            _keep = keep;
            _next = next;
        }
        #region Public Methods
        public bool Accept(byte[] packet) {
            uint pid = (uint)(((packet[1] & 0x1F) << 8) | packet[2]);
            return _pids.Contains(pid) == _keep && (_next == null || _next.Accept(packet));
        }
        #endregion
    }
}
