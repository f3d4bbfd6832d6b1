/*
 * Stores and loads alarm groups as plain-text files under a per-device event folder taken from the
 * configuration, which is read here for the area and device. ReadGroups lists one folder per group
 * under the folder for a date and turns each folder's .grp file into a group record holding its
 * alarm time ticks. ReadAlarm then loads one alarm of a group: its .alm text file supplies the
 * ids, time and regions, and an optional .jpg holds the frame. Both methods return null when the
 * device has no event path configured or the expected folder or file is absent.
 */
using System;
using System.IO;
using IAlarm;
using System.Drawing;
using VideoConfig;

namespace AlarmManager
{
    public class FileAlarmReader : IAlarmReader
    {
        /// <summary>
        /// Returns null rather than an empty array when nothing can be looked up, but an empty
        /// array when the date folder exists with no readable groups.
        /// </summary>
        public EventArgsAlarmGroupInfo[] ReadGroups(string area, string device, DateTime date)
        {
            string eventPath = FileConfigReader.SingleConfig[area, device]["event"];
            if( eventPath == string.Empty ) return null;

            System.Collections.Generic.List<EventArgsAlarmGroupInfo> list = new System.Collections.Generic.List<EventArgsAlarmGroupInfo>();

            string path = VideoFile.FilePath.GetDatePath(eventPath, area, device, date);
            if (!Directory.Exists(path)) return null;
            string[] times = Directory.GetDirectories(path);

            // Each subfolder stands for one group, and only the first .grp file found in it is
            // read; folders without one are skipped.
            foreach (string time in times)
            {
                DirectoryInfo info = new DirectoryInfo(time);
                FileInfo[] fis = info.GetFiles("*.grp");
                if (fis.Length == 0)
                {
                    continue;
                }

                long groupid;
                using (StreamReader sr = new StreamReader(fis[0].FullName))
                {
                    // The header is seven lines in a fixed order: id, area, device, horizontal
                    // angle, vertical angle, analyze count, alarm operate; if any numeric line
                    // fails to parse, the whole group is dropped.
                    if (!long.TryParse(sr.ReadLine(), out groupid)) continue;
                    string rarea = sr.ReadLine();
                    string rdev = sr.ReadLine();
                    short horizon, vertical;
                    if (!short.TryParse(sr.ReadLine(), out horizon)) continue;
                    if (!short.TryParse(sr.ReadLine(), out vertical)) continue;

                    int analyzecount, alarmOperate;
                    if (!int.TryParse(sr.ReadLine(), out analyzecount)) continue;
                    if (!int.TryParse(sr.ReadLine(), out alarmOperate)) continue;

                    // The remaining lines are alarm time ticks; splitting on both CR and LF with
                    // empty entries removed accepts either line ending and blank lines.
                    string[] alarmTimeTicks = sr.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    EventArgsAlarmGroupInfo egi = new EventArgsAlarmGroupInfo(groupid, rarea, rdev, horizon, vertical, analyzecount);
                    egi.AlarmOperate = alarmOperate;
                    foreach (string tick in alarmTimeTicks)
                    {
                        long ticklong;
                        if (!long.TryParse(tick, out ticklong)) continue;
                        // Only the tick is recorded here; the alarm details stay unloaded until
                        // ReadAlarm is called for that time.
                        egi.Add(ticklong, null);
                    }
                    list.Add(egi);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Finds the .alm and .jpg files from the group time and the alarm time, and returns null
        /// for a missing file, a bad header line or any exception.
        /// </summary>
        public AlarmInfo ReadAlarm(string area, string device, DateTime groupTime, DateTime alarmTime)
        {
            string eventPath = FileConfigReader.SingleConfig[area, device]["event"];
            if (eventPath == string.Empty) return null;

            string path = VideoFile.FilePath.GetDateTimePathTimeFile(eventPath, area, device, groupTime, alarmTime, "alm");
            string framePath = VideoFile.FilePath.GetDateTimePathTimeFile(eventPath, area, device, groupTime, alarmTime, "jpg");
            if (!File.Exists(path)) return null;

            using (StreamReader sr = new StreamReader(path))
            {
                try
                {
                    long groupid;
                    if (!long.TryParse(sr.ReadLine(), out groupid)) return null;
                    int frameIndex;
                    if (!int.TryParse(sr.ReadLine(), out frameIndex)) return null;
                    long alarmTimeTick;
                    if (!long.TryParse(sr.ReadLine(), out alarmTimeTick)) return null;
                    // After three header lines, each line is one region as x,y,width,height,type.
                    string[] rects = sr.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    Rectangle[] rectsAll = new Rectangle[rects.Length];
                    int[] rectType = new int[rects.Length];
                    for (int i = 0; i < rects.Length; i++)
                    {
                        string[] rc = rects[i].Split(',');
                        // A line without exactly five fields or with a non-integer field is
                        // skipped, yet its slot stays in both arrays as an empty rectangle with
                        // type 0, so the two arrays keep the same length as the line count.
                        if (rc.Length != 5) continue;
                        int x, y, width, height, rectTypeSN;
                        if (!int.TryParse(rc[0], out x)) continue;
                        if (!int.TryParse(rc[1], out y)) continue;
                        if (!int.TryParse(rc[2], out width)) continue;
                        if (!int.TryParse(rc[3], out height)) continue;
                        if (!int.TryParse(rc[4], out rectTypeSN)) continue;
                        rectsAll[i] = new Rectangle(x, y, width, height);
                        rectType[i] = rectTypeSN;
                    }

                    Bitmap map = null;
                    // The frame is optional; without the .jpg the alarm is returned with a null
                    // image.
                    if (File.Exists(framePath)) map = Image.FromFile(framePath) as Bitmap;

                    return new AlarmInfo(groupid, frameIndex, map, new DateTime(alarmTimeTick), rectsAll, rectType);
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
