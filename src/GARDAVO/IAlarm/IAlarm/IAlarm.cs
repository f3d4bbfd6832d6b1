/*
 * Sets the contract for reading kept alarm groups and single alarms by area, device and time, and
 * for writing a group.
 */
using System;

namespace IAlarm
{
    public interface IAlarmReader
    {
        EventArgsAlarmGroupInfo[] ReadGroups(string area, string device, DateTime date);

        AlarmInfo ReadAlarm(string area, string device, DateTime groupTime, DateTime alarmTime);
    }

    public interface IAlarmWriter
    {
        void Write(EventArgsAlarmGroupInfo group);
    }
}
