/*
 * Saves an alarm group to disk in the layout that FileAlarmReader expects. The group's .grp file
 * is named from the group id read as ticks, and it lists the header values followed by one alarm
 * tick per line. On the first write for a group, when its folder does not yet exist, each alarm
 * also gets an .alm text file with its regions and a .jpg of its frame.
 */
using System;
using System.IO;
using IAlarm;
using IConfig;
using VideoConfig;

namespace AlarmManager
{
    public sealed class FileAlarmWriter : IAlarmWriter
    {
        #region IAlarmWriter 成员

        public void Write(EventArgsAlarmGroupInfo group)
        {
            IConfigReader cfgRd = FileConfigReader.SingleConfig;
            string eventPath = cfgRd[group.Area, group.Device]["event"];
            if (eventPath == string.Empty) return; //不保存告警信息

            // The group id is taken as a tick count, and the same time is passed as both group and
            // alarm time, so the .grp file is named after the group's own time.
            DateTime dt = new DateTime(group.GroupID);
            string grpfile = VideoFile.FilePath.GetDateTimePathTimeFile(eventPath, group.Area, group.Device, dt, dt, "grp");

            FileInfo fi = new FileInfo(grpfile);
            // Whether the folder existed is recorded before creating it, and later this value
            // picks between a full write and a rewrite of the tick list only.
            bool dirExists = fi.Directory.Exists;
            if (!dirExists) fi.Directory.Create();
            using (StreamWriter sw = File.CreateText(fi.FullName))
            {
                // The line order must match the order in which ReadGroups parses them.
                sw.WriteLine(group.GroupID);
                sw.WriteLine(group.Area);
                sw.WriteLine(group.Device);
                sw.WriteLine(group.HorizonAngle);
                sw.WriteLine(group.VerticalAngle);
                sw.WriteLine(group.AnalyzeCount);
                sw.WriteLine(group.AlarmOperate);

                // When the folder already existed, the existing .alm and .jpg files are left
                // untouched and only the .grp file is rewritten, with ticks taken from AlarmTimes.
                if (!dirExists)
                {
                    string almfile = string.Empty;
                    string jpgfile = string.Empty;
                    foreach (AlarmInfo ai in group)
                    {
                        sw.WriteLine(ai.AlarmTime.Ticks);

                        almfile = VideoFile.FilePath.GetDateTimePathTimeFile(eventPath, group.Area, group.Device, dt, ai.AlarmTime, "alm");
                        jpgfile = VideoFile.FilePath.GetDateTimePathTimeFile(eventPath, group.Area, group.Device, dt, ai.AlarmTime, "jpg");

                        fi = new FileInfo(almfile);
                        using (StreamWriter sw1 = File.CreateText(fi.FullName))
                        {
                            sw1.WriteLine(ai.GroupID);
                            sw1.WriteLine(ai.FrameIndex);
                            sw1.WriteLine(ai.AlarmTime.Ticks);

                            // Writes only region lines that have both a rectangle and a type; for
                            // example, 3 regions with 2 types produce 2 lines.
                            int count = Math.Min(ai.AlarmRegion.Length, ai.AlarmRegionType.Length);
                            for (int i = 0; i < count; i++)
                            {
                                sw1.WriteLine("{0},{1},{2},{3},{4}", ai.AlarmRegion[i].X, ai.AlarmRegion[i].Y, ai.AlarmRegion[i].Width, ai.AlarmRegion[i].Height, ai.AlarmRegionType[i]);
                            }
                            // The frame is saved as a JPEG at the path ReadAlarm checks for its
                            // image.
                            ai.AlarmFrame.Save(jpgfile, System.Drawing.Imaging.ImageFormat.Jpeg);

                        }
                    }
                }
                else foreach (DateTime time in group.AlarmTimes) sw.WriteLine(time.Ticks);
            }
        }

        #endregion


    }
}
