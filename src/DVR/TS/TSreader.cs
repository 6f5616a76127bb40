using System.IO;

namespace DVR.TS {
    /// <summary>
    /// Reads the whole 188-byte packets of one file between two offsets.
    /// </summary>
    public class TSreader {
        public const int PacketSize = 188;
        #region Members
        private FileStream _stream;
        private long _end;
        #endregion
        public TSreader(string fileName, long start, long end) {
            _stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            _stream.Seek(start, SeekOrigin.Begin);
            _end = end;
        }
        #region Public Methods
        /// <returns>the next packet, or null when no whole packet is left before the end</returns>
        public byte[] ReadPacket() {
            byte[] packet = new byte[PacketSize];
            if (_stream.Position + PacketSize > _end || _stream.Read(packet, 0, PacketSize) < PacketSize) {
                return null;
            }
            return packet;
        }

        public void Close() {
            _stream.Close();
        }
        #endregion
    }
}
