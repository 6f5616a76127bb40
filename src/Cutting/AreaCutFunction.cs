/*
 * Cuts one video track as a single byte range running from its first frame's start to its last
 * frame's end, and writes the result with a DirectCutter. The inherited Run calls
 * GetOutputDirectory first. That call builds the range and asks for an output folder. CreateCutter
 * then reads both from the fields just set. The dialog choice also sets the track's handling to
 * the TS or the plain variant.
 */
using DVR.Function;
using DVR.Projects;
using DVR.TS;
using DVR.Getter;
using System.IO;
using DVR.ShellExtension;
using System.Windows.Forms;
using DVR.Basics;

namespace Cutting
{
    class AreaCutFunction : FunctionCutBase
    {
        #region Attributes
        private BaseArea _cutArea;
        private CutArea _framesToCut;
        private CutArea _libraryFramesToCut;
        private Timestamp lastTime;
        private string trackID;
        #endregion
        #region Public Attributes
        public override string Name
        {
            get { return "CutDAOriginal"; }
        }
        #endregion
        #region Member

        protected override void CreateCutter() {
            // _cutArea is filled by GetOutputDirectory, which Run calls before this method.
            _cutBase = new DirectCutter(_cutArea, _videoTrack.FirstFrame.FileName, _videoTrack.LastFrame.FileName, _framesToCut, _libraryFramesToCut);
            _cutBase.OutputDirectory = _outputDirectory;

        }
        protected override bool GetOutputDirectory()
        {
            _cutArea = new BaseArea(_videoTrack.FirstFrame.Start, _videoTrack.LastFrame.End);
            using (Select muxerForm = new Select())
            {
                muxerForm.Text = "Choose output directory";
                // 1073741824 bytes is 1 GiB. A larger range is written into a subfolder named
                // after the loaded video's file name; a smaller one goes straight into the chosen
                // folder.
                if (_cutArea.Size > 1073741824L)
                {
                    if (muxerForm.ShowDialog() == DialogResult.OK)
                    {
                        _outputDirectory = Path.Combine(muxerForm.SelectedPath, Base.Video.FileName);
                        if (muxerForm.ConvertToTS) _videoTrack.HandlingId = HandlingId.CutDAOriginalTS;
                        else _videoTrack.HandlingId = HandlingId.CutDAOriginal;
                        return true;
                    }
                }
                else
                {
                    if (muxerForm.ShowDialog() == DialogResult.OK)
                    {
                        _outputDirectory = muxerForm.SelectedPath;
                        if (muxerForm.ConvertToTS) _videoTrack.HandlingId = HandlingId.CutDAOriginalTS;
                        else _videoTrack.HandlingId = HandlingId.CutDAOriginal;
                        return true;
                    }
                }
            }
            // Reached when the dialog is not confirmed, which makes Run stop before any cut.
            return false;
        }
        protected override void CreateWriter()
        {

        }

        protected override void TrackRun(VideoTrack track)
        {
            // Only records the track's name; the cut itself has already run in Run before this
            // call.
            trackID = track.Name;
        }

        protected override void TrackDone(VideoTrack track) {
        }
        #endregion // Member
    }
}
