using System.IO;
using Mono.Unix.Native;

namespace DVR.ShellExtension {
    /// <summary>
    /// Figures of the volume that holds a path, read from the OS.
    /// </summary>
    public static class VolumeInfo {
        /// <summary>
        /// The volume's figures as strings. Clusters are the OS's fragments.
        /// </summary>
        public class DriveFreeSpace {
            #region Members
            private string _sectorSize;
            private string _bytesPerCluster;
            private string _availableClusters;
            private string _totalClusters;
            #endregion
            public DriveFreeSpace(Statvfs stat) {
                _sectorSize = stat.f_bsize.ToString();
                _bytesPerCluster = stat.f_frsize.ToString();
                _availableClusters = stat.f_bavail.ToString();
                _totalClusters = stat.f_blocks.ToString();
            }
            #region Public Properties
            public string SectorSize {
                get { return _sectorSize; }
            }
            public string BytesPerCluster {
                get { return _bytesPerCluster; }
            }
            public string AvailableClusters {
                get { return _availableClusters; }
            }
            public string TotalClusters {
                get { return _totalClusters; }
            }
            #endregion
        }

        #region Public Methods
        /// <returns>false when the volume that holds the path is FAT, else true</returns>
        public static bool DoesFilesystemSupportFilesLargerThan4GB(string path) {
            string format = new DriveInfo(NearestFolder(path)).DriveFormat.ToLowerInvariant();
            return !(format == "vfat" || format == "msdos" || format.StartsWith("fat"));
        }

        /// <summary>
        /// Reads the figures of the volume of the nearest folder of the path that exists.
        /// </summary>
        public static DriveFreeSpace GetDriveFreeSpace(string path) {
            Statvfs stat;
            Syscall.statvfs(NearestFolder(path), out stat);
            return new DriveFreeSpace(stat);
        }
        #endregion
        #region Private Methods
        private static string NearestFolder(string path) {
            path = Path.GetFullPath(path);
            while (!Directory.Exists(path)) {
                path = Path.GetDirectoryName(path);
            }
            return path;
        }
        #endregion
    }
}
