/*
 * Finds a function by name, runs it over a track list and relays its progress to static events.
 * Execute scans this assembly for concrete FunctionBase subclasses and creates each one until it
 * finds the wanted name. It hands that function the shared output directory and subscribes to its
 * events. It then calls Setup, Run and Done in that order and unsubscribes. The static Cancelled
 * flag is checked once before Run, and the other named operations return fixed results or do
 * nothing.
 */
using System;
using DVR.Basics;
using DVR.Projects;

namespace DVR.Function {
    public static class FunctionManager {
        public delegate void ProgressHandler(object sender, int progress);

        private static bool _cancelled;
        private static string _outputDirectory;

        public static event EventHandler OpenProgress;
        public static event ProgressHandler Progress;
        public static event EventHandler OutOfDiskspace;

        #region Private Methods
        private static void Attach(FunctionBase function) {
            function.Progress += OnFunctionProgress;
            function.NextProgressSegment += OnFunctionNextProgressSegment;
        }

        private static bool CanContinue() {
            return !_cancelled;
        }

        private static bool Detach(FunctionBase function) {
            function.Progress -= OnFunctionProgress;
            function.NextProgressSegment -= OnFunctionNextProgressSegment;
            return !function.Error;
        }

        private static bool Execute(FunctionBase function) {
            // A cancel set before Run marks the function cancelled and skips both Run and Done.
            if (!CanContinue()) {
                function.Cancelled = true;
                return false;
            }
            bool result = function.Run();
            // Done runs whether or not Run succeeded; a cancel raised during Run still turns the
            // result false.
            function.Done();
            return result && !function.Cancelled;
        }

        private static bool HasTracks(VideoTrackList tracks) {
            return tracks != null && tracks.Count > 0;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs the function of this assembly with the given name on the tracks.
        /// </summary>
        /// <returns>false for no tracks, no such function or a failed run</returns>
        public static bool Execute(string name, VideoTrackList tracks) {
            if (!HasTracks(tracks))
                return false;
            foreach (Type type in typeof(FunctionManager).Assembly.GetTypes()) {
                if (type.IsAbstract || !type.IsSubclassOf(typeof(FunctionBase)))
                    continue;
                // Every non-abstract subclass is instantiated before its name is compared, so a
                // type without a public parameterless constructor makes Activator throw here.
                FunctionBase function = (FunctionBase)Activator.CreateInstance(type);
                if (function.Name != name)
                    continue;
                // Must happen before Setup, since FunctionCutBase reads the directory in
                // GetOutputDirectory.
                function.OutputDirectory = _outputDirectory;
                Attach(function);
                RaiseOpenProgress(function);
                // If Setup fails, Run and Done are never called.
                bool result = function.Setup(tracks) && Execute(function);
                // Detach always runs once a function is matched, and it folds the function's Error
                // flag into the returned result.
                return Detach(function) && result;
            }
            return false;
        }

        public static void ConvertToTS(VideoTrackList tracks) {
        }

        public static void ConvertToM2TS(VideoTrackList tracks) {
        }

        public static void CutDevice(VideoTrackList tracks) {
            // The outcome of the run is discarded.
            Execute("CutTSEx", tracks);
        }

        public static void Demux(VideoTrackList tracks) {
        }

        public static void DemuxToMpeg(VideoTrackList tracks) {
        }

        public static string Preview(VideoTrack track, Timestamp time) {
            return null;
        }

        public static void ScanErrors(VideoTrackList tracks) {
        }

        public static bool ScanAdvertising(VideoTrackList tracks) {
            return ScanAdvertising(tracks, false);
        }

        public static bool ScanAdvertising(VideoTrackList tracks, bool intense) {
            return false;
        }

        public static bool HasFormatChanges(VideoTrack track) {
            return false;
        }

        public static void RaiseOpenProgress(FunctionBase function) {
            if (OpenProgress != null) {
                OpenProgress(function, EventArgs.Empty);
            }
        }

        public static void RaiseOutOfDiskspace(VideoTrackList tracks) {
            if (OutOfDiskspace != null) {
                OutOfDiskspace(tracks, EventArgs.Empty);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Handed to each function before its Setup.
        /// </summary>
        public static string OutputDirectory {
            get { return _outputDirectory; }
            set { _outputDirectory = value; }
        }
        public static bool Cancelled {
            get { return _cancelled; }
            set { _cancelled = value; }
        }
        #endregion

        #region EventHandler
        private static void OnFunctionProgress(object sender, int progress) {
            if (Progress != null) {
                Progress(sender, progress);
            }
        }

        private static void OnFunctionNextProgressSegment(object sender, EventArgs e) {
            if (Progress != null) {
                // A new segment is passed on as a progress value of 0.
                Progress(sender, 0);
            }
        }
        #endregion
    }
}
