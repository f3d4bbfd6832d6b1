/*
 * Tests write a group under Event/Area1/Camera1 in the working folder through WriteGroup, then
 * check the files FileAlarmWriter lays out, what FileAlarmReader gives back and where it returns
 * null. Each test uses its own day, so no test's day folder touches another's.
 */
using System;
using System.Drawing;
using System.IO;
using IAlarm;
using Xunit;

namespace AlarmManager.Tests
{
    public class FileAlarmTests
    {
        private readonly FileAlarmReader reader = new FileAlarmReader();

        /// <summary>
        /// Deletes the day folder first so a rerun starts empty, then adds alarms at +100 ms (frame
        /// 6, first region x = 1) and +0 ms (frame 5, x = 0), each with types 1 and 7.
        /// </summary>
        private static void WriteGroup(DateTime groupTime)
        {
            string day = "Event/Area1/Camera1/" + groupTime.ToString("yyyyMMdd");
            if (Directory.Exists(day)) Directory.Delete(day, true);
            EventArgsAlarmGroupInfo group = new EventArgsAlarmGroupInfo(groupTime.Ticks, "Area1", "Camera1", 30, -5, 12);
            group.AlarmOperate = 2;
            // Counting down adds the later alarm first, so the expected ascending order checks
            // that the group's sorting, not the order of Add calls, decides the order on disk.
            for (int i = 1; i >= 0; i--)
            {
                DateTime time = groupTime.AddMilliseconds(100 * i);
                group.Add(time.Ticks, new AlarmInfo(groupTime.Ticks, 5 + i, new Bitmap(64, 48), time, new Rectangle[] { new Rectangle(i, 2, 10, 20), new Rectangle(3, 4, 5, 6) }, new int[] { 1, 7 }));
            }
            new FileAlarmWriter().Write(group);
        }

        [Fact]
        public void WriteLaysOutGroupFiles()
        {
            DateTime groupTime = new DateTime(2001, 2, 3, 4, 5, 6, 7);
            WriteGroup(groupTime);
            // Writing a group that was read back must leave the same files.
            new FileAlarmWriter().Write(reader.ReadGroups("Area1", "Camera1", groupTime.Date)[0]);
            // 04:05:06.007 on 2001-02-03 gives day folder 20010203 and group folder 040506007.
            string folder = "Event/Area1/Camera1/20010203/040506007/";
            string first = groupTime.Ticks.ToString(), second = groupTime.AddMilliseconds(100).Ticks.ToString();
            // The group file holds group ticks, area, device, both angles, analyze count and
            // operate code, then each alarm's ticks in ascending order.
            Assert.Equal(new string[] { first, "Area1", "Camera1", "30", "-5", "12", "2", first, second }, File.ReadAllLines(folder + "040506007.grp"));
            // The alarm at +100 ms is named 040506107; it holds group ticks, frame index, alarm
            // ticks, then one "x,y,w,h,type" line for each region.
            Assert.Equal(new string[] { first, "6", second, "1,2,10,20,1", "3,4,5,6,7" }, File.ReadAllLines(folder + "040506107.alm"));
            // Exactly five files are expected, so both missing and extra output fail.
            Assert.Equal(5, Directory.GetFiles(folder).Length);
        }

        [Fact]
        public void ReadGroupsGivesBackTheGroupAndSkipsAMalformedOne()
        {
            DateTime groupTime = new DateTime(2001, 2, 4, 4, 5, 6, 7);
            WriteGroup(groupTime);
            // A group folder whose file is unparseable must be skipped, not throw, for
            // Assert.Single to pass.
            Directory.CreateDirectory("Event/Area1/Camera1/20010204/050000000");
            File.WriteAllText("Event/Area1/Camera1/20010204/050000000/050000000.grp", "not a group\n");

            EventArgsAlarmGroupInfo group = Assert.Single(reader.ReadGroups("Area1", "Camera1", groupTime.Date));
            object[] fields = new object[] { group.GroupID, group.Area, group.Device, group.HorizonAngle, group.VerticalAngle, group.AnalyzeCount, group.AlarmOperate };
            // The casts are needed because boxed values compare equal only when their types match,
            // and the angles are short.
            Assert.Equal(new object[] { groupTime.Ticks, "Area1", "Camera1", (short)30, (short)-5, 12, 2 }, fields);
            Assert.Equal(new DateTime[] { groupTime, groupTime.AddMilliseconds(100) }, group.AlarmTimes);
        }

        [Fact]
        public void ReadAlarmGivesBackRegionsTypesAndFrame()
        {
            DateTime groupTime = new DateTime(2001, 2, 5, 4, 5, 6, 7);
            WriteGroup(groupTime);
            AlarmInfo alarm = reader.ReadAlarm("Area1", "Camera1", groupTime, groupTime.AddMilliseconds(100));
            Assert.Equal(6, alarm.FrameIndex);
            Assert.Equal(new Rectangle[] { new Rectangle(1, 2, 10, 20), new Rectangle(3, 4, 5, 6) }, alarm.AlarmRegion);
            Assert.Equal(new int[] { 1, 7 }, alarm.AlarmRegionType);
            Assert.Equal(new Size(64, 48), alarm.AlarmFrame.Size);
        }

        [Fact]
        public void NoEventFolderNoDayFolderOrNoAlarmFileGivesNothing()
        {
            DateTime groupTime = new DateTime(2001, 2, 6, 4, 5, 6, 7);
            // A group with no alarms must leave nothing readable for Camera9 and nothing under an
            // Area1 folder outside Event.
            new FileAlarmWriter().Write(new EventArgsAlarmGroupInfo(groupTime.Ticks, "Area1", "Camera9", 0, 0, 0));
            Assert.False(Directory.Exists("Area1"));
            Assert.Null(reader.ReadGroups("Area1", "Camera9", groupTime.Date));
            Assert.Null(reader.ReadAlarm("Area1", "Camera9", groupTime, groupTime));

            // A day with no folder gives null.
            Assert.Null(reader.ReadGroups("Area1", "Camera1", new DateTime(2001, 2, 7)));
            WriteGroup(groupTime);
            // No alarm was written at +50 ms, so there is no file for it.
            Assert.Null(reader.ReadAlarm("Area1", "Camera1", groupTime, groupTime.AddMilliseconds(50)));
        }
    }
}
