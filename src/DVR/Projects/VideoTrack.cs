/*
 * Keeps a track's handling, name, files and ordered areas, and derives three area lists from them
 * for the cut functions. Each derived list is new; ToCut copies the list but shares its area
 * objects, while the other two build fresh areas, so changing their areas leaves Areas intact.
 * FirstFrame and LastFrame read the ends of Areas and throw when it is empty.
 */
using System;
using System.Collections.Generic;
using DVR.Basics;
using DVR.TS;

namespace DVR.Projects {
    /// <summary>
    /// A recording made of one or more files, with the areas marked in it, in order.
    /// </summary>
    public class VideoTrack {
        #region Members
        private string _name;
        private HandlingId _handlingId;
        private List<MpgFile> _files = new List<MpgFile>();
        private List<CutArea> _areas = new List<CutArea>();
        private DateTime _lastUpdate;
        #endregion
        #region Public Methods
        /// <summary>
        /// The areas as marked.
        /// </summary>
        public List<CutArea> ToCut() {
            return new List<CutArea>(_areas);
        }

        /// <summary>
        /// Each area widened to whole transport stream packets.
        /// </summary>
        public List<CutArea> ToCutDemux() {
            List<CutArea> areas = new List<CutArea>();
            foreach (CutArea area in _areas) {
                // Rounds End up and Start down to multiples of 188: area 10..400 becomes 0..564,
                // since (400+187)/188 = 3 and 3*188 = 564.
                long end = (area.End + TSreader.PacketSize - 1) / TSreader.PacketSize * TSreader.PacketSize;
                areas.Add(new CutArea(area.FileName, area.Start - area.Start % TSreader.PacketSize, end));
            }
            return areas;
        }

        /// <summary>
        /// Joins areas of one file that touch or overlap the area before them into one.
        /// </summary>
        public List<CutArea> ToCutMergeAll() {
            List<CutArea> areas = new List<CutArea>();
            foreach (CutArea area in _areas) {
                CutArea last = areas.Count > 0 ? areas[areas.Count - 1] : null;
                // Compares only with the last kept area, so it relies on Areas being in order;
                // another file always starts a new entry. For example, 0..100 then 100..200 touch
                // (100 <= 100) and become 0..200.
                if (last != null && last.FileName == area.FileName && area.Start <= last.End && area.End >= last.Start) {
                    last.Start = Math.Min(last.Start, area.Start);
                    last.End = Math.Max(last.End, area.End);
                } else {
                    // Adds a copy, so widening it above never changes the track's own areas.
                    areas.Add(new CutArea(area.FileName, area.Start, area.End));
                }
            }
            return areas;
        }
        #endregion
        #region Public Properties
        public string Name {
            get { return _name; }
            set { _name = value; }
        }
        public HandlingId HandlingId {
            get { return _handlingId; }
            set { _handlingId = value; }
        }
        public List<MpgFile> Files {
            get { return _files; }
        }
        public List<CutArea> Areas {
            get { return _areas; }
        }
        public DateTime LastUpdate {
            get { return _lastUpdate; }
            set { _lastUpdate = value; }
        }
        public CutArea FirstFrame {
            get { return _areas[0]; }
        }
        public CutArea LastFrame {
            get { return _areas[_areas.Count - 1]; }
        }
        #endregion
    }
}
