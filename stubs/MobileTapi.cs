// Stand-in for MobileTapi, the phone's TAPI: one voice line, answering as TAPI does and printing each call it is asked to make.
using System;
using System.Runtime.InteropServices;

namespace MobileTapi
{
    public struct LineCaps
    {
        public int dwTotalSize;
        public int dwMediaModes;
    }

    public struct LineExtensionId
    {
    }

    public static class TapiFunctions
    {
        public delegate void lineCallbackFunc(int device, int Msg, int callbackInst, int param1, int param2, int param3);

        const int LINEMEDIAMODE_INTERACTIVEVOICE = 4;
        static int _RequestId = 0;
        static int _CallHandle = 0;

        public static IntPtr GetModuleHandle(int moduleName)
        {
            return Marshal.GetHINSTANCE(typeof(TapiFunctions).Module);
        }

        /// <summary>
        /// The callback is never stored or called, so no LINE_REPLY or call-state messages ever
        /// arrive, unlike TAPI; one device is always reported.
        /// </summary>
        public static int lineInitialize(out IntPtr lineApp, IntPtr instance, lineCallbackFunc callback, string appName, out int numDevs)
        {
            lineApp = new IntPtr(1);
            numDevs = 1;
            return 0;
        }

        public static int lineNegotiateAPIVersion(IntPtr lineApp, int deviceId, int lowVersion, int highVersion, out int apiVersion, ref LineExtensionId extensionId)
        {
            apiVersion = highVersion;
            return 0;
        }

        /// <summary>
        /// Only dwMediaModes is set here; TAPI also fills the other fields and first checks
        /// dwTotalSize.
        /// </summary>
        public static int lineGetDevCaps(IntPtr lineApp, int deviceId, int apiVersion, int extVersion, ref LineCaps lineCaps)
        {
            lineCaps.dwMediaModes = LINEMEDIAMODE_INTERACTIVEVOICE;
            return 0;
        }

        public static int lineOpen(IntPtr lineApp, int deviceId, out IntPtr line, int apiVersion, int extVersion, int callbackInstance, int privileges, int mediaModes, int callParams)
        {
            line = new IntPtr(deviceId + 1);
            return 0;
        }

        // Answers with a positive request id, as TAPI does for a call it places.
        public static int lineMakeCall(IntPtr line, ref IntPtr call, string destAddress, int countryCode, int callParams)
        {
            call = new IntPtr(++_CallHandle);
            Console.WriteLine("Call " + call + " placed to " + destAddress);
            return ++_RequestId;
        }

        public static int lineGenerateDigits(IntPtr call, int digitMode, string digits, int duration)
        {
            Console.WriteLine("Call " + call + " digits generated: " + digits.TrimEnd('\0'));
            return 0;
        }

        public static int lineDrop(IntPtr call, int userUserInfo, int size)
        {
            Console.WriteLine("Call " + call + " dropped");
            return ++_RequestId;
        }

        public static int lineShutdown(IntPtr lineApp)
        {
            Console.WriteLine("TAPI shut down");
            return 0;
        }
    }
}
