/*
 * Collects one area and device's alarms under a group ID with camera angles and an analyze count.
 * Alarms are keyed by time in ticks in a SortedList, so AlarmTimes and enumeration come out in
 * ascending time whatever the order of Add calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace IAlarm
{
    public class EventArgsAlarmGroupInfo : EventArgs, IEnumerable
    {
        /// <summary>
        /// Adding a tick value already present throws ArgumentException.
        /// </summary>
        private readonly SortedList<long, AlarmInfo> alarms = new SortedList<long, AlarmInfo>();

        public EventArgsAlarmGroupInfo(long groupID, string area, string device, short horizonAngle, short verticalAngle, int analyzeCount)
        {
            GroupID = groupID;
            Area = area;
            Device = device;
            HorizonAngle = horizonAngle;
            VerticalAngle = verticalAngle;
            AnalyzeCount = analyzeCount;
        }

        public long GroupID { get; }
        public string Area { get; }
        public string Device { get; }
        public short HorizonAngle { get; }
        public short VerticalAngle { get; }
        public int AnalyzeCount { get; }
        /// <summary>
        /// This is the only property that can change after construction.
        /// </summary>
        public int AlarmOperate { get; set; }

        public DateTime[] AlarmTimes
        {
            // Builds a new array on each call, so editing it leaves the group unchanged.
            get { return alarms.Keys.Select(ticks => new DateTime(ticks)).ToArray(); }
        }

        public void Add(long alarmTimeTicks, AlarmInfo alarm)
        {
            alarms.Add(alarmTimeTicks, alarm);
        }

        /// <summary>
        /// Yields the AlarmInfo values as object, in ascending time.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return alarms.Values.GetEnumerator();
        }
    }
}
