// Stand-in for the phone's power functions of coredll.dll (namespace Win32): readings come from the device state file.
using System;

namespace Win32
{
    public enum ACLineStatus
    {
        Offline = 0,
        Online = 1
    }

    public enum CEDEVICE_POWER_STATE
    {
        D0 = 0
    }

    public enum DevicePowerFlags
    {
        POWER_NAME = 1
    }

    public struct SYSTEM_POWER_STATUS_EX2
    {
        public ACLineStatus ACLineStatus;
        public int BatteryVoltage;
        public int BatteryCurrent;
        public int BatteryTemperature;
    }

    public static class CoreDLL
    {
        static int _Requirements = 0;

        public static SYSTEM_POWER_STATUS_EX2 GetSystemPowerStatus()
        {
            SYSTEM_POWER_STATUS_EX2 status = new SYSTEM_POWER_STATUS_EX2();
            status.ACLineStatus = (ACLineStatus)DeviceState.Read("ACLineStatus");
            status.BatteryVoltage = DeviceState.Read("BatteryVoltage");
            status.BatteryCurrent = DeviceState.Read("BatteryCurrent");
            status.BatteryTemperature = DeviceState.Read("BatteryTemperature");
            return status;
        }

        public static IntPtr SetPowerRequirement(string device, CEDEVICE_POWER_STATE state, DevicePowerFlags flags, IntPtr systemState, int stateFlags)
        {
            _Requirements++;
            Console.WriteLine("Power requirement " + _Requirements + " set: " + device + " " + state);
            return new IntPtr(_Requirements);
        }

        public static int ReleasePowerRequirement(IntPtr handle)
        {
            Console.WriteLine("Power requirement " + handle + " released");
            return 0;
        }

        // The stand-in has no idle timer that would turn the device off, so there is nothing to reset.
        public static void SystemIdleTimerReset()
        {
        }
    }
}
