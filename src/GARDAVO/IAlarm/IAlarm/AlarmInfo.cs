/*
 * Holds one alarm: its group ID, frame index, frame bitmap, time, and the regions with one type
 * for each region. The arrays and bitmap are kept as passed, not copied.
 */
using System;
using System.Drawing;

namespace IAlarm
{
    public class AlarmInfo
    {
        public AlarmInfo(long groupID, int frameIndex, Bitmap frame, DateTime alarmTime, Rectangle[] regions, int[] regionTypes)
        {
            GroupID = groupID;
            FrameIndex = frameIndex;
            AlarmFrame = frame;
            AlarmTime = alarmTime;
            AlarmRegion = regions;
            AlarmRegionType = regionTypes;
        }

        public long GroupID { get; }
        public int FrameIndex { get; }
        public Bitmap AlarmFrame { get; }
        public DateTime AlarmTime { get; }
        /// <summary>
        /// Program reads AlarmRegionType[i] for every index of AlarmRegion, so the type array must
        /// be at least as long as the region array.
        /// </summary>
        public Rectangle[] AlarmRegion { get; }
        public int[] AlarmRegionType { get; }
    }
}
