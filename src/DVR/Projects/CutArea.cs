namespace DVR.Projects {
    /// <summary>
    /// A byte range of one file.
    /// </summary>
    public class CutArea : BaseArea {
        #region Members
        private string _fileName;
        #endregion
        public CutArea(string fileName, long start, long end) : base(start, end) {
            _fileName = fileName;
        }
        #region Public Properties
        /// <summary>
        /// The file the range lies in.
        /// </summary>
        public string FileName {
            get { return _fileName; }
        }
        #endregion
    }
}
