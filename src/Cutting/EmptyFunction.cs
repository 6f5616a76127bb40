/*
 * Does nothing: Setup succeeds for any non-null track list, each track setup echoes that result,
 * and Done resets it; Run is not overridden, so the base Run reports false.
 */
using DVR.Function;
using DVR.Projects;

namespace Cutting {
    class EmptyFunction : FunctionBase {
        private bool _prepared;

        public override string Name {
            get { return "Empty"; }
        }

        public override bool Setup(VideoTrackList tracks) {
            _prepared = tracks != null;
            return _prepared;
        }

        protected override bool TrackSetup(VideoTrack track) {
            return _prepared;
        }

        protected override void TrackRun(VideoTrack track) {
        }

        protected override void TrackDone(VideoTrack track) {
        }

        public override void Done() {
            _prepared = false;
        }
    }
}
