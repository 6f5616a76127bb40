/*
 * Answers conversion queries with fixed values whatever the receiver id: no cutter, no conversion
 * available or selected, unknown handling status and id, and the file extension m2ts. Callers
 * therefore always see conversion as unavailable.
 */
using DVR.Conversion;
using DVR.Basics;

namespace DVR.Function {
    public class ConversionProvider {
        #region public
        public static CutBase GetConversion(int receiverId) {
            return null;
        }

        public static bool IsAnyConversionAvailable() {
            return false;
        }
        public static bool IsAnyDeviceSelected() {
            return false;
        }
        public static bool IsConversionAvailable(int receiverId) {
            return false;
        }
        public static HandlingStatus GetConversionHandlingStatus(int receiverId) {
            return HandlingStatus.Unknown;
        }
        public static HandlingId GetConversionHandlingId(int receiverId) {
            return HandlingId.Unknown;
        }
        public static string GetFileExtension(int receiverId) {
            return "m2ts";
        }
        #endregion
    }
}
