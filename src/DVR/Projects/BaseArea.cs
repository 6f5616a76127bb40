namespace DVR.Projects {
    /// <summary>
    /// A byte range from Start up to, but not including, End.
    /// </summary>
    public class BaseArea {
        #region Members
        private long _start;
        private long _end;
        #endregion
        public BaseArea(long start, long end) {
            _start = start;
            _end = end;
        }
        #region Public Properties
        public long Start {
            get { return _start; }
            set { _start = value; }
        }
        public long End {
            get { return _end; }
            set { _end = value; }
        }
        public long Size {
            get { return _end - _start; }
        }
        #endregion
    }
}
