/*
 * Parses the command line into tracks and runs one named function on them. The first argument
 * names the function, the second the output folder, and each further argument one track: a
 * handling name, then file, start and end triples. CutDevice is called directly and always exits
 * 0; any other name goes to Execute, whose result sets the exit code 0 or 1.
 */
using System;
using System.IO;
using DVR.Basics;
using DVR.Function;
using DVR.Projects;

namespace Example {
    /// <summary>
    /// Runs one function on tracks given as HANDLING,FILE,START,END[,FILE,START,END...].
    /// </summary>
    class Program {
        static int Main(string[] args) {
            if (args.Length < 3) {
                Console.WriteLine("usage: Example.exe FUNCTION OUTPUT_DIRECTORY TRACK [TRACK...]");
                return 2;
            }
            VideoTrackList tracks = new VideoTrackList();
            for (int i = 2; i < args.Length; i++) {
                string[] parts = args[i].Split(',');
                VideoTrack track = new VideoTrack();
                // An unknown handling name makes Enum.Parse throw, which ends the program.
                track.HandlingId = (HandlingId)Enum.Parse(typeof(HandlingId), parts[0]);
                track.Name = Path.GetFileNameWithoutExtension(parts[1]);
                // Triples start at index 1 and an incomplete trailing one is dropped: with six
                // parts, j=1 passes (3<6) and j=4 stops (6<6).
                for (int j = 1; j + 2 < parts.Length; j += 3) {
                    track.Areas.Add(new CutArea(parts[j], long.Parse(parts[j + 1]), long.Parse(parts[j + 2])));
                    if (!track.Files.Exists(file => file.FileName == parts[j])) {
                        track.Files.Add(new MpgFile(parts[j]));
                    }
                }
                tracks.Add(track);
            }
            // Only the file name, without its folder, becomes the shared open video.
            Base.Video = new MpgFile(Path.GetFileName(tracks[0].Files[0].FileName));
            FunctionManager.OutputDirectory = args[1];
            FunctionManager.Progress += (sender, progress) => Console.WriteLine("progress " + progress);
            if (args[0] == "CutDevice") {
                FunctionManager.CutDevice(tracks);
                Console.WriteLine("CutDevice done");
                return 0;
            }
            bool result = FunctionManager.Execute(args[0], tracks);
            Console.WriteLine(args[0] + ": " + result);
            return result ? 0 : 1;
        }
    }
}
