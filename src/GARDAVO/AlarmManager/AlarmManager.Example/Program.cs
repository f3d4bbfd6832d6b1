/*
 * Builds one alarm group for the area and device named on the command line, adds two alarms that
 * each carry a 320x240 frame with its region outlined in red, and passes the group to
 * FileAlarmWriter.Write. It then asks a FileAlarmReader for that area and device's groups on the
 * same day and prints each group with every alarm and region read back.
 */
using System;
using System.Drawing;
using IAlarm;

namespace AlarmManager.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Both arguments are required, and fewer than two throws IndexOutOfRangeException.
            string area = args[0], device = args[1];
            DateTime groupTime = DateTime.Now;
            // The group ID is the group time in ticks, and Program turns it back into a time after
            // reading; 45, -10 and 25 fill HorizonAngle, VerticalAngle and AnalyzeCount.
            EventArgsAlarmGroupInfo group = new EventArgsAlarmGroupInfo(groupTime.Ticks, area, device, 45, -10, 25);
            group.AlarmOperate = 1;
            for (int i = 0; i < 2; i++)
            {
                // Alarms are 40 ms apart, so their tick keys differ; the group's SortedList throws
                // on a repeated key.
                DateTime time = groupTime.AddMilliseconds(40 * i);
                // i = 0 gives (40, 30, 50, 80) and i = 1 gives (100, 30, 50, 80).
                Rectangle region = new Rectangle(40 + 60 * i, 30, 50, 80);
                Bitmap frame = new Bitmap(320, 240);
                using (Graphics graphics = Graphics.FromImage(frame))
                {
                    graphics.DrawRectangle(Pens.Red, region);
                }
                group.Add(time.Ticks, new AlarmInfo(groupTime.Ticks, 100 + i, frame, time, new Rectangle[] { region }, new int[] { 1 + i }));
            }
            new FileAlarmWriter().Write(group);

            FileAlarmReader reader = new FileAlarmReader();
            EventArgsAlarmGroupInfo[] groups = reader.ReadGroups(area, device, groupTime.Date);
            if (groups == null) Console.WriteLine("No alarms are kept for {0}/{1}.", area, device);
            // A null result was reported above, and an empty array stands in so the loop is
            // skipped.
            foreach (EventArgsAlarmGroupInfo read in groups ?? new EventArgsAlarmGroupInfo[0])
            {
                DateTime readTime = new DateTime(read.GroupID);
                Console.WriteLine("Group {0:HH:mm:ss.fff} {1}/{2}: angles {3}/{4}, analyzed {5}, operate {6}", readTime, read.Area, read.Device, read.HorizonAngle, read.VerticalAngle, read.AnalyzeCount, read.AlarmOperate);
                foreach (DateTime time in read.AlarmTimes)
                {
                    AlarmInfo alarm = reader.ReadAlarm(area, device, readTime, time);
                    Console.WriteLine("  Alarm {0:HH:mm:ss.fff}: frame {1}, {2}", time, alarm.FrameIndex, alarm.AlarmFrame.Size);
                    for (int i = 0; i < alarm.AlarmRegion.Length; i++)
                    {
                        Console.WriteLine("    region {0}, type {1}", alarm.AlarmRegion[i], alarm.AlarmRegionType[i]);
                    }
                }
            }
        }
    }
}
