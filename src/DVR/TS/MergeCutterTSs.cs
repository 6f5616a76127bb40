using System.Collections.Generic;
using System.IO;
using DVR.Conversion;
using DVR.Projects;

namespace DVR.TS {
    /// <summary>
    /// Copies the bytes of the areas, in order, into one file named after the first area's file.
    /// </summary>
    public class MergeCutterTSs : CutBase {
        public MergeCutterTSs(List<CutArea> areas, string outputDirectory) : base(areas, outputDirectory) {
        }
        #region CutBase Overrides
        public override bool Cut() {
            try {
                using (FileStream output = CreateOutput(_areas[0].FileName)) {
                    foreach (CutArea area in _areas) {
                        CopyArea(area, output);
                    }
                }
                return true;
            } catch (IOException e) {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
        }
        #endregion
    }
}
