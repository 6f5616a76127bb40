using System.Windows.Forms;
using DVR.Conversion;
using DVR.Basics;
using DVR.Projects;

namespace DVR.Function {
    /// <summary>
    /// Adds import lookups to the conversion provider's static helpers.
    /// </summary>
    public class ImportProvider: ConversionProvider {
        /// <summary>
        /// Retrives the right direct handling for a HandlingID.
        /// </summary>
        /// <param name="handlingId">Handling ID for the corresponding direct handling.</param>
        /// <returns>The corresponding direct handling.</returns>
        public static ImportBase GetImport(HandlingId handlingId) {
            // Returns null for every handling id, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Retrieves the right import handling for the given track.
        /// </summary>
        /// <param name="track">The track to be checked.</param>
        /// <returns>The corresponding import handling.</returns>
        public static ImportBase DetectImport(VideoTrack track) {
            // Returns null for every track.
            return null;
        }
    }
}
