// Stand-in for the RhubarbVR cloud client library: a byte count as a size for people.
using System;
using System.Globalization;

namespace RhubarbCloudClient
{
    public static class FileSizeFormatter
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

        public static string FormatSize(long bytes)
        {
            double size = bytes;
            var unit = 0;
            while (Math.Abs(size) >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return size.ToString("0.#", CultureInfo.InvariantCulture) + " " + Units[unit];
        }
    }
}
