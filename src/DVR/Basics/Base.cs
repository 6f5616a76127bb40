using DVR.Projects;

namespace DVR.Basics {
    /// <summary>
    /// Holds the state shared by all functions. The caller sets it.
    /// </summary>
    public static class Base {
        #region Members
        private static MpgFile _video;
        #endregion
        #region Public Properties
        /// <summary>
        /// The video that is open.
        /// </summary>
        public static MpgFile Video {
            get { return _video; }
            set { _video = value; }
        }
        #endregion
    }
}
