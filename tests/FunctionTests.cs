/*
 * Checks FunctionManager's functions end to end on small transport streams written into a fresh
 * temp folder per test. Each test gets a new instance, so the constructor rebuilds a.ts (6
 * packets), b.ts (3) and c.ts (2), points the shared output folder at out, clears Cancelled and
 * subscribes to the static Progress event. Dispose unsubscribes and deletes the folder. Because
 * this state is static, parallel runs are turned off. Expected outputs are built by slicing the
 * source files with Bytes and Packets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cutting;
using DVR.Basics;
using DVR.Function;
using DVR.Projects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    /// <summary>
    /// Runs each function through FunctionManager on transport streams made here. Packet i of a
    /// file carries the byte i as payload; PID 0x1FFF marks a null packet.
    /// </summary>
    public class FunctionTests : IDisposable {
        /// <summary>
        /// A random name per instance keeps each test's files apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Every percentage raised during one test, in order.
        /// </summary>
        private readonly List<int> _progress = new List<int>();
        private readonly string _a, _b, _c;

        public FunctionTests() {
            Directory.CreateDirectory(_dir);
            // Packets 1 and 4 of a.ts have the null PID, so a null filter keeps packets 0, 2, 3
            // and 5; packet 0 of c.ts is null too.
            _a = MakeTs("a.ts", 0x100, 0x1FFF, 0x101, 0x100, 0x1FFF, 0x100);
            _b = MakeTs("b.ts", 0x200, 0x200, 0x1FFF);
            _c = MakeTs("c.ts", 0x1FFF, 0x300);
            FunctionManager.OutputDirectory = Path.Combine(_dir, "out");
            FunctionManager.Cancelled = false;
            FunctionManager.Progress += OnProgress;
        }

        public void Dispose() {
            FunctionManager.Progress -= OnProgress;
            Directory.Delete(_dir, true);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CutTSExWritesTheWholePacketsOfTheAreasOnePerSourceFile(bool throughCutDevice) {
            // The areas are expected widened to whole packets: 10..400 becomes 0..564 and 600..800
            // becomes 564..940, together bytes 0..940; b.ts 0..300 becomes 0..376.
            VideoTrackList tracks = Tracks(Track(HandlingId.CutTSEx, new CutArea(_a, 10, 400), new CutArea(_a, 600, 800)),
                Track(HandlingId.CutTSEx, new CutArea(_b, 0, 300)));
            // CutDevice returns nothing while Execute must return true; the files must match
            // either way.
            if (throughCutDevice) {
                FunctionManager.CutDevice(tracks);
            } else {
                Assert.True(FunctionManager.Execute("CutTSEx", tracks));
            }
            Assert.Equal(Bytes(_a, 0, 940), Output("a.ts"));
            Assert.Equal(Bytes(_b, 0, 376), Output("b.ts"));
            // Requires progress 1 to be raised exactly twice, for either entry point.
            Assert.Equal(2, _progress.Count(progress => progress == 1));
        }

        [Theory]
        [InlineData("CutTSExHDFilter", false)]
        [InlineData("CutTSExHDFilterVU", true)]
        public void HDFiltersDropNullPackets(string name, bool cutsEveryHandling) {
            // Only the a.ts and c.ts tracks are CutTSEx or CutTSHD; whether the CutMerge track on
            // b.ts is cut is given by the second argument.
            VideoTrackList tracks = Tracks(Track(HandlingId.CutTSEx, new CutArea(_a, 0, 1128)),
                Track(HandlingId.CutTSHD, new CutArea(_c, 0, 376)), Track(HandlingId.CutMerge, new CutArea(_b, 0, 564)));
            Assert.True(FunctionManager.Execute(name, tracks));
            // a.ts 0..1128 is all six packets, so only the two null packets are missing; c.ts
            // keeps only packet 1.
            Assert.Equal(Packets(_a, 0, 2, 3, 5), Output("a.ts"));
            Assert.Equal(Packets(_c, 1), Output("c.ts"));
            Assert.Equal(cutsEveryHandling, File.Exists(Path.Combine(_dir, "out", "b.ts")));
        }

        [Fact]
        public void CutMergeTSMergesTheMarkedAreasOfCutMergeTracksOnly() {
            // The b.ts areas 10..100 and 200..300 don't touch, so they are expected copied apart
            // and byte for byte, without widening; the CutTSEx track must produce no a.ts.
            VideoTrackList tracks = Tracks(Track(HandlingId.CutMerge, new CutArea(_b, 10, 100), new CutArea(_b, 200, 300)),
                Track(HandlingId.CutTSEx, new CutArea(_a, 0, 188)));
            Assert.True(FunctionManager.Execute("CutMergeTS", tracks));
            Assert.Equal(Bytes(_b, 10, 100).Concat(Bytes(_b, 200, 300)), Output("b.ts"));
            Assert.False(File.Exists(Path.Combine(_dir, "out", "a.ts")));
            Assert.Contains(_progress, progress => progress > 0);
        }

        [Fact]
        public void CutOriginalWritesTheMarkedAreasOfATrackIntoOneFile() {
            // One track spanning a.ts and b.ts must yield a single output named after the first
            // area's file, and progress must end at 100.
            Assert.True(FunctionManager.Execute("CutOriginal", Tracks(Track(HandlingId.Demux, new CutArea(_a, 10, 400), new CutArea(_b, 0, 50)))));
            Assert.Equal(Bytes(_a, 10, 400).Concat(Bytes(_b, 0, 50)), Output("a.ts"));
            Assert.Equal(100, _progress.Last());
        }

        [Theory]
        [InlineData(true, HandlingId.CutDAOriginalTS)]
        [InlineData(false, HandlingId.CutDAOriginal)]
        public void CutDAOriginalWritesTheSpanIntoTheChosenFolder(bool convertToTS, HandlingId handling) {
            string chosen = Path.Combine(_dir, "chosen");
            // Both tracks start as Unknown; the dialog's check box decides the handling every
            // track ends with.
            VideoTrackList tracks = Tracks(Track(HandlingId.Unknown, new CutArea(_a, 100, 300), new CutArea(_a, 400, 500)),
                Track(HandlingId.Unknown, new CutArea(_b, 50, 100), new CutArea(_c, 0, 200)));
            Assert.True(AnswerDialog(true, chosen, convertToTS, () => FunctionManager.Execute("CutDAOriginal", tracks)));
            // The a.ts areas 100..300 and 400..500 make one span 100..500; the second track's span
            // runs from 50 to the end of b.ts (564 bytes) and continues in c.ts up to 200.
            Assert.Equal(Bytes(_a, 100, 500), File.ReadAllBytes(Path.Combine(chosen, "a.ts")));
            Assert.Equal(Bytes(_b, 50, 564).Concat(Bytes(_c, 0, 200)), File.ReadAllBytes(Path.Combine(chosen, "b.ts")));
            Assert.All(tracks, track => Assert.Equal(handling, track.HandlingId));
        }

        [Fact]
        public void CutDAOriginalCancelledInTheDialogWritesNothing() {
            string chosen = Path.Combine(_dir, "chosen");
            VideoTrackList tracks = Tracks(Track(HandlingId.Unknown, new CutArea(_a, 100, 300)));
            // Cancel must make Execute return false, create no folder and leave the handling as it
            // was.
            Assert.False(AnswerDialog(false, chosen, true, () => FunctionManager.Execute("CutDAOriginal", tracks)));
            Assert.False(Directory.Exists(chosen));
            Assert.Equal(HandlingId.Unknown, tracks[0].HandlingId);
        }

        [Fact]
        public void ExecuteRefusesWithoutTracksFunctionOrWhenCancelled() {
            // Each refusal must happen before any cut, so the output folder never appears.
            Assert.False(FunctionManager.Execute("CutTSEx", new VideoTrackList()));
            Assert.False(FunctionManager.Execute("NoSuchFunction", Tracks(Track(HandlingId.CutTSEx, new CutArea(_a, 0, 188)))));
            // Cancelled is static; the constructor resets it, so setting it here doesn't reach
            // later tests.
            FunctionManager.Cancelled = true;
            Assert.False(FunctionManager.Execute("CutTSEx", Tracks(Track(HandlingId.CutTSEx, new CutArea(_a, 0, 188)))));
            Assert.False(Directory.Exists(Path.Combine(_dir, "out")));
        }

        [Theory]
        [InlineData("CutTSEx")]
        [InlineData("CutOriginal")]
        public void AFailedCutFailsTheRun(string name) {
            // The file is never created, and opening a missing file throws FileNotFoundException,
            // an IOException; the run must report false instead of throwing.
            string missing = Path.Combine(_dir, "missing.ts");
            Assert.False(FunctionManager.Execute(name, Tracks(Track(HandlingId.CutTSEx, new CutArea(missing, 0, 188)))));
        }

        #region Helpers
        private void OnProgress(object sender, int progress) {
            _progress.Add(progress);
        }

        /// <summary>
        /// Runs the call while the Select dialog it shows is answered with OK or Cancel.
        /// </summary>
        private static bool AnswerDialog(bool ok, string folder, bool convertToTS, Func<bool> call) {
            // Runs on each idle pass of the message loop while the modal dialog shows, fills every
            // visible, unanswered Select through its controls and clicks the chosen button.
            EventHandler answer = (sender, e) => {
                // ToList takes a snapshot, because clicking closes the form and changes OpenForms;
                // the DialogResult check skips a form already answered.
                foreach (Select select in Application.OpenForms.OfType<Select>().Where(form => form.Visible && form.DialogResult == DialogResult.None).ToList()) {
                    // The dialog holds one panel, so flattening the children of its direct
                    // controls reaches the text box, the check box and both buttons.
                    List<Control> controls = select.Controls.Cast<Control>().SelectMany(panel => panel.Controls.Cast<Control>()).ToList();
                    controls.OfType<TextBox>().Single().Text = folder;
                    controls.OfType<CheckBox>().Single().Checked = convertToTS;
                    controls.OfType<Button>().Single(button => button.Text == (ok ? "OK" : "Cancel")).PerformClick();
                }
            };
            Application.Idle += answer;
            try {
                return call();
            } finally {
                // Detaching in finally keeps the handler from answering dialogs of later tests,
                // even when the call throws.
                Application.Idle -= answer;
            }
        }

        private string MakeTs(string name, params int[] pids) {
            string path = Path.Combine(_dir, name);
            using (FileStream file = File.Create(path)) {
                for (int i = 0; i < pids.Length; i++) {
                    // Each packet is the sync byte 0x47, the PID's high and low byte, a fixed
                    // fourth byte, then 184 copies of its index.
                    file.Write(new byte[] { 0x47, (byte)(pids[i] >> 8), (byte)pids[i], 0x10 }, 0, 4);
                    file.Write(Enumerable.Repeat((byte)i, 184).ToArray(), 0, 184);
                }
            }
            return path;
        }

        private static VideoTrack Track(HandlingId handling, params CutArea[] areas) {
            VideoTrack track = new VideoTrack();
            track.HandlingId = handling;
            track.Name = Path.GetFileNameWithoutExtension(areas[0].FileName);
            track.Areas.AddRange(areas);
            // Each file is listed once, however many areas lie in it.
            foreach (string file in areas.Select(area => area.FileName).Distinct()) {
                track.Files.Add(new MpgFile(file));
            }
            return track;
        }

        private static VideoTrackList Tracks(params VideoTrack[] tracks) {
            VideoTrackList list = new VideoTrackList();
            list.AddRange(tracks);
            return list;
        }

        private static byte[] Bytes(string file, int start, int end) {
            // Take cuts short a range that runs past the end of the file.
            return File.ReadAllBytes(file).Skip(start).Take(end - start).ToArray();
        }

        private static byte[] Packets(string file, params int[] indexes) {
            // Packet i spans bytes i*188 up to i*188+188.
            return indexes.SelectMany(i => Bytes(file, i * 188, i * 188 + 188)).ToArray();
        }

        private byte[] Output(string name) {
            // Throws if the function wrote no such file.
            return File.ReadAllBytes(Path.Combine(_dir, "out", name));
        }
        #endregion
    }
}
