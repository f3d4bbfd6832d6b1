/*
 * Builds root/area/device/yyyyMMdd folders, and under them a group folder and file named by time
 * of day to the millisecond. For example, a group at 04:05:06.007 on 2001-02-03 with an alarm 100
 * ms later and extension alm gives 20010203/040506007/040506107.alm.
 */
using System;
using System.IO;

namespace VideoFile
{
    public static class FilePath
    {
        public static string GetDatePath(string root, string area, string device, DateTime date)
        {
            return Path.Combine(root, area, device, date.ToString("yyyyMMdd"));
        }

        public static string GetDateTimePathTimeFile(string root, string area, string device, DateTime groupTime, DateTime time, string ext)
        {
            // The day folder comes from groupTime alone, so only the time of day of the time
            // argument reaches the file name.
            return Path.Combine(GetDatePath(root, area, device, groupTime), groupTime.ToString("HHmmssfff"), time.ToString("HHmmssfff") + "." + ext);
        }
    }
}
