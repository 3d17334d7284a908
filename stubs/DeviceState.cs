// Stand-in for the phone's readings: the device state file, one Name=value a line, read afresh at every call.
using System;
using System.IO;

namespace Win32
{
    internal static class DeviceState
    {
        // Its path is the environment variable DEVICE_STATE, else device.txt beside the program.
        public static int Read(string name)
        {
            string path = Environment.GetEnvironmentVariable("DEVICE_STATE");
            if (String.IsNullOrEmpty(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device.txt");

            foreach (string line in File.ReadAllLines(path))
            {
                string[] pair = line.Split('=');
                if (pair.Length == 2 && pair[0].Trim() == name)
                    return Int32.Parse(pair[1].Trim());
            }
            return 0;
        }
    }
}
