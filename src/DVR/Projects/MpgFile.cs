/*
 * Holds one file name, fixed at construction; the class defines no equality, so callers match
 * files by FileName.
 */
namespace DVR.Projects {
    /// <summary>
    /// One part of a recording.
    /// </summary>
    public class MpgFile {
        #region Members
        private string _fileName;
        #endregion
        public MpgFile(string fileName) {
            _fileName = fileName;
        }
        #region Public Properties
        public string FileName {
            get { return _fileName; }
        }
        #endregion
    }
}
