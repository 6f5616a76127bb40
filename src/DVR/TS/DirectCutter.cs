using System.Collections.Generic;
using System.IO;
using DVR.Projects;

namespace DVR.TS {
    /// <summary>
    /// Copies the span from the area's Start in the first file to its End in the last file into
    /// one file named after the first file.
    /// </summary>
    public class DirectCutter : MergeCutterTSs {
        public DirectCutter(BaseArea area, string firstFile, string lastFile, CutArea framesToCut, CutArea libraryFramesToCut)
            : base(Span(area, firstFile, lastFile), null) {
        }
        #region Private Methods
        /// <summary>
        /// Start to End of one file, else Start to the end of the first file, then the last file
        /// up to End.
        /// </summary>
        private static List<CutArea> Span(BaseArea area, string firstFile, string lastFile) {
            List<CutArea> span = new List<CutArea>();
            if (firstFile == lastFile) {
                span.Add(new CutArea(firstFile, area.Start, area.End));
            } else {
                span.Add(new CutArea(firstFile, area.Start, new FileInfo(firstFile).Length));
                span.Add(new CutArea(lastFile, 0, area.End));
            }
            return span;
        }
        #endregion
    }
}
