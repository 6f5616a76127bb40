/*
 * Passes the transport stream packets of each area through the PID processing and writes the
 * accepted ones. One output per distinct source file is created on first use, and later areas of
 * that file are appended to it. Progress counts every packet read, accepted or not. An IOException
 * ends the run with false; the outputs opened so far are closed either way, and a partly written
 * output stays on disk.
 */
using System.Collections.Generic;
using System.IO;
using DVR.Conversion;
using DVR.Projects;
using DVR.TS.Packets;

namespace DVR.TS {
    /// <summary>
    /// Writes the packets of the areas that the PID processing accepts, one output per source
    /// file, named after it.
    /// </summary>
    public class TSCutter : CutBase {
        #region Members
        private TSvariousPidProcessing _pids;
        #endregion
        public TSCutter(List<CutArea> areas, string outputDirectory, TSvariousPidProcessing pids) : base(areas, outputDirectory) {
            _pids = pids;
        }
        #region CutBase Overrides
        public override bool Cut() {
            Dictionary<string, FileStream> outputs = new Dictionary<string, FileStream>();
            try {
                foreach (CutArea area in _areas) {
                    if (!outputs.ContainsKey(area.FileName)) {
                        outputs[area.FileName] = CreateOutput(area.FileName);
                    }
                    TSreader reader = new TSreader(area.FileName, area.Start, area.End);
                    try {
                        byte[] packet;
                        while ((packet = reader.ReadPacket()) != null) {
                            if (_pids.Accept(packet)) {
                                outputs[area.FileName].Write(packet, 0, packet.Length);
                            }
                            AddDone(packet.Length);
                        }
                    } finally {
                        // Closes the reader even when reading or writing throws, before the
                        // exception reaches the catch below.
                        reader.Close();
                    }
                }
                return true;
            } catch (IOException e) {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            } finally {
                foreach (FileStream output in outputs.Values) {
                    output.Close();
                }
            }
        }
        #endregion
    }
}
