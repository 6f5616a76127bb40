using System;
using System.Collections.Generic;
using System.IO;
using DVR.Projects;

namespace DVR.Conversion {
    /// <summary>
    /// Base for the cuts. A cut writes its result into OutputDirectory, which it creates when
    /// missing, and reports the bytes done of the bytes to do through Progress.
    /// </summary>
    public abstract class CutBase {
        public delegate void ProgressHandler(object sender, int progress);
        #region Members
        public event ProgressHandler Progress;
        protected List<CutArea> _areas;
        private string _outputDirectory;
        private long _done;
        private long _total;
        #endregion
        protected CutBase(List<CutArea> areas, string outputDirectory) {
            _areas = areas;
            _outputDirectory = outputDirectory;
            foreach (CutArea area in areas) {
                _total += area.Size;
            }
        }
        #region Public Methods
        /// <returns>true if the result was written, else false</returns>
        public abstract bool Cut();
        #endregion
        #region Protected Methods
        /// <summary>
        /// Opens the output named after the source file, creating the output directory first.
        /// </summary>
        protected FileStream CreateOutput(string sourceFile) {
            Directory.CreateDirectory(_outputDirectory);
            return new FileStream(Path.Combine(_outputDirectory, Path.GetFileName(sourceFile)), FileMode.Create, FileAccess.Write);
        }

        /// <summary>
        /// Copies the bytes of an area, or up to the end of its file, to the output.
        /// </summary>
        protected void CopyArea(CutArea area, Stream output) {
            using (FileStream input = new FileStream(area.FileName, FileMode.Open, FileAccess.Read)) {
                input.Seek(area.Start, SeekOrigin.Begin);
                byte[] buffer = new byte[65536];
                long left = area.Size;
                int read;
                while (left > 0 && (read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0) {
                    output.Write(buffer, 0, read);
                    left -= read;
                    AddDone(read);
                }
            }
        }

        /// <summary>
        /// Counts bytes as done and raises Progress when the percentage changes.
        /// </summary>
        protected void AddDone(long bytes) {
            int before = Percentage;
            _done += bytes;
            if (Progress != null && Percentage != before) {
                Progress(this, Percentage);
            }
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// 0 to 100: the bytes done of the bytes to do.
        /// </summary>
        public int Percentage {
            get { return _total == 0 ? 100 : (int)(Math.Min(_done, _total) * 100 / _total); }
        }
        public string OutputDirectory {
            get { return _outputDirectory; }
            set { _outputDirectory = value; }
        }
        #endregion
    }
}
