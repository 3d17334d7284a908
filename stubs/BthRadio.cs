// Stand-in for BthRadioFunct, the phone's Bluetooth radio control.
using System;

namespace BthRadioFunct
{
    public static class BthRadio
    {
        public static void BTRadioOn()
        {
            Console.WriteLine("Bluetooth radio on");
        }
    }
}
