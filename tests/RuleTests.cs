/*
 * Checks three rules directly: how ToCutMergeAll joins areas, how chained PID processings combine
 * their answers, and how the volume figures match the framework's view of the temp folder's drive.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DVR.Projects;
using DVR.ShellExtension;
using DVR.TS.Packets;
using Xunit;

namespace Tests {
    /// <summary>
    /// The rules the cut functions rest on: joined areas, PID processing and volume figures.
    /// </summary>
    public class RuleTests {
        [Fact]
        public void ToCutMergeAllJoinsOnlyTouchingOrOverlappingAreasOfOneFile() {
            VideoTrack track = new VideoTrack();
            // 0..100 and 100..200 touch and join to 0..200, 150..180 lies inside that, 300..400
            // leaves a gap, and b's area touches a's end but lies in another file.
            track.Areas.AddRange(new[] { new CutArea("a", 0, 100), new CutArea("a", 100, 200), new CutArea("a", 150, 180),
                new CutArea("a", 300, 400), new CutArea("b", 400, 500) });
            List<CutArea> areas = track.ToCutMergeAll();
            Assert.Equal(new[] { "a 0 200", "a 300 400", "b 400 500" }, areas.Select(area => area.FileName + " " + area.Start + " " + area.End));
            // The source area keeps its End of 200, so the merge changed only a copy.
            Assert.Equal(200, track.Areas[1].End);
        }

        [Fact]
        public void PidProcessingKeepsListedPidsOnlyWhenTheNextAcceptsToo() {
            // 0x1FFF is in the keep list but the HD processing next rejects it, so only 0x100
            // passes both.
            TSvariousPidProcessing processing = new TSvariousPidProcessing(new List<uint> { 0x100, 0x1FFF }, true, new TSvariousHDPidProcessing());
            Assert.True(processing.Accept(Packet(0x100)));
            Assert.False(processing.Accept(Packet(0x101)));
            Assert.False(processing.Accept(Packet(0x1FFF)));
        }

        [Fact]
        public void VolumeFiguresComeFromTheVolumeOfTheNearestExistingFolder() {
            // The missing folder doesn't exist, so the figures come from the temp folder's own
            // volume.
            string path = Path.Combine(Path.GetTempPath(), "missing", "file.ts");
            VolumeInfo.DriveFreeSpace space = VolumeInfo.GetDriveFreeSpace(path);
            // Available bytes are fragment size times available fragments, and must lie within 64
            // MiB (64L << 20) of DriveInfo's figure either way.
            long available = long.Parse(space.BytesPerCluster) * long.Parse(space.AvailableClusters);
            Assert.InRange(available, new DriveInfo(Path.GetTempPath()).AvailableFreeSpace - (64L << 20), new DriveInfo(Path.GetTempPath()).AvailableFreeSpace + (64L << 20));
            Assert.True(VolumeInfo.DoesFilesystemSupportFilesLargerThan4GB(path));
        }

        private static byte[] Packet(int pid) {
            byte[] packet = new byte[188];
            packet[0] = 0x47;
            // 0xE0 sets the three bits above the PID in byte 1; Accept masks them off with 0x1F.
            packet[1] = (byte)(0xE0 | pid >> 8);
            packet[2] = (byte)pid;
            return packet;
        }
    }
}
