/*
 * Runs a timed battery benchmark on a Windows Mobile device. Start holds BKL1: at full power (D0),
 * keeps resetting the idle timer, and downloads a file for five minutes. It then places a voice
 * call, drops and redials it after ten minutes, drops it again ten minutes later and saves the
 * results to a text file. A one-second timer samples the system power status, and UpdateStatus
 * folds each sample into totals, peaks and time-weighted averages for the segment that _Segment
 * names. Timer ticks drive the hand-offs: dnldTimer moves segment 1 to 2, and PhonecallTimer moves
 * 2 to 3 and then 3 to the report.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;
using Win32;
using BthRadioFunct;
using System.Runtime.InteropServices;
using MobileTapi;
using Microsoft.Win32;
using System.IO;
using System.Collections;
using System.Threading;


namespace BatteryStatus
{
    public partial class Form2 : Form
    {
        /// <summary>
        /// Previous and latest battery readings. UpdateDisplay shifts the latest into _prevStatus
        /// before each new read, and UpdateStatus works from _currentStatus.
        /// </summary>
        Win32.SYSTEM_POWER_STATUS_EX2 _prevStatus;
        SYSTEM_POWER_STATUS_EX2 _currentStatus;

        string _ReportPath = "";
        /// <summary>
        /// Totals, peaks and averages are kept separately for the data segment and the phone
        /// segments; all start at zero and RunTestPart3 prints them.
        /// </summary>
        float _DataAvgCurr = 0; float _PhoneAvgCurr = 0; float _PeakCurr = 0;
        float _PeakDataCurr = 0; float _PeakPhoneCurr = 0; 
        float _Signal = 0; float _AvgSignal = 0;
        /// <summary>
        /// _PeakTemp is updated by both segments, so the report's data and phone peak temperature
        /// lines print the same value.
        /// </summary>
        float _PeakTemp = 0; float _AvgTempPhone = 0; float _AvgTempData = 0;
        /// <summary>
        /// Both accumulate seconds while charging or on AC power, and are shown divided by 60 as
        /// minutes.
        /// </summary>
        float _ACConnectTime = 0; float _ChargeTime = 0;
        float _PhoneTotalCurrent = 0; float _DataTotalCurrent = 0;
        /// <summary>
        /// _AvgVoltage is one running average across all segments; the phone branch weights the old
        /// value by data plus phone seconds.
        /// </summary>
        float _AvgVoltage = 0;
        /// <summary>
        /// Seconds already folded into the data and phone averages; the phone total also drives the
        /// progress bars in segments 2 and 3.
        /// </summary>
        float _ElapsedTimeData = 0;
        float _ElapsedTimePhone = 0;
        /// <summary>
        /// Whole seconds between the last two samples of the phone (1) and data (2) segments.
        /// </summary>
        float _ElapsedTime1 = 0;
        float _ElapsedTime2 = 0;

        float WPower = 0;

        /// <summary>
        /// Start and end of the current sampling interval; after each sample the end time becomes
        /// the next start time.
        /// </summary>
        SYSTEMTIME _DataStartTime = new SYSTEMTIME();
        SYSTEMTIME _DataEndTime = new SYSTEMTIME();

        SYSTEMTIME _PhoneStartTime = new SYSTEMTIME();
        SYSTEMTIME _PhoneEndTime = new SYSTEMTIME();
        
        SYSTEMTIME _ACLineStartTime = new SYSTEMTIME();
        SYSTEMTIME _ACLineEndTime = new SYSTEMTIME();

        SYSTEMTIME _ChargeStartTime = new SYSTEMTIME();
        SYSTEMTIME _ChargeEndTime = new SYSTEMTIME();

        Boolean _DnldComplete = false;
        Boolean _PhoneComplete = false;

        Boolean _Charging = false;

        /// <summary>
        /// 0 before Start, 1 while downloading, 2 during the first call, 3 after the redial; both
        /// switches in UpdateStatus and the timer handlers branch on it.
        /// </summary>
        int _Segment = 0;

        /// <summary>
        /// Holds the SystemState objects created in SetupNofications so they stay referenced for
        /// the life of the form.
        /// </summary>
        ArrayList stateList = new ArrayList();

        Downloader.FileDownloader dnldr;

        /// <summary>
        /// Sequential layout mirrors the native SYSTEMTIME of eight 16-bit fields, so GetSystemTime
        /// can fill it by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        [DllImport("coredll.dll")]
        static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);
        [DllImport("coredll.dll")]
        static extern UInt32 SetSystemTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("Coredll.dll")]
        static extern UInt32 RegisterWindowMessage(string lpMessage);

        [DllImport("phone.dll")]
        static extern IntPtr PhoneMakeCall(ref PhoneMakeCallInfo ppmci);

        /// <summary>
        /// Passed as both the lowest and highest version to lineNegotiateAPIVersion, so a line is
        /// used only if it accepts exactly this version.
        /// </summary>
        const int LINE_VERSION = 0x00020000;
        const int LINECALLPRIVILEGE_MONITOR = 2;
        const int LINECALLPRIVILEGE_OWNER = 4;
        const int LINEMEDIAMODE_INTERACTIVEVOICE = 4;

        /// <summary>
        /// haveAppHandle stays false until lineInitialize succeeds, so each call segment retries
        /// initPhone. VoiceLineId stays -1 when no voice-capable line is found, and dialing is then
        /// skipped.
        /// </summary>
        bool haveAppHandle = false;
        IntPtr appHandle = IntPtr.Zero;
        IntPtr callHandle = IntPtr.Zero;
        TapiFunctions.lineCallbackFunc callback;  // held while TAPI may call it
        int VoiceLineId = -1;

        /// <summary>
        /// Handle from SetPowerRequirement; zero means none is held, and each release path checks
        /// it and resets it to zero.
        /// </summary>
        IntPtr _hPReq = IntPtr.Zero;
        /// <summary>
        /// API version negotiated in initPhone for the last line that accepted it; lineOpen reuses
        /// it.
        /// </summary>
        int version = 0;

        [StructLayout(LayoutKind.Sequential)]
        struct PhoneMakeCallInfo
        {
            public IntPtr cbSize;
            public IntPtr dwFlags;
            public IntPtr pszDestAddress;
            public IntPtr pszAppName;
            public IntPtr pszCalledParty;
            public IntPtr pszComment;
        };

        /// <summary>
        /// Builds the designer controls, then appends the version resource to the title text.
        /// </summary>
        public Form2()
        {
            InitializeComponent();
            Text += BatteryStatus.Properties.Resources.Version;

        }
        /// <summary>
        /// Writes the text with no line ending; the report writes "\r\n" as a separate call.
        /// </summary>
        static void AddText(StreamWriter fs, string value)
        {
            fs.Write(value);
        }

        /// <summary>
        /// The Close menu disposes the sampling and call timers, releases the power requirement if
        /// one is held, and shuts down TAPI before closing. RunTest disables this item until a
        /// report is written.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            PowerKeepAlive.Dispose();
            PhoneKeepAlive.Dispose();
            PhonecallTimer.Dispose();
            timer1.Dispose();

            if (!_hPReq.Equals(IntPtr.Zero))
            {
                CoreDLL.ReleasePowerRequirement(_hPReq);
                _hPReq = IntPtr.Zero;
            }

            TapiFunctions.lineShutdown(appHandle);
            Close();

        }

        /// <summary>
        /// Starts the first segment. It records the starting status and time, subscribes to state
        /// changes and starts an asynchronous download. dnldTimer ends the segment after 300000 ms,
        /// whatever the download's progress.
        /// </summary>
        private void RunTest()
        {
            menuItem1.Enabled = false;
            _hPReq = CoreDLL.SetPowerRequirement("BKL1:", CEDEVICE_POWER_STATE.D0, DevicePowerFlags.POWER_NAME, IntPtr.Zero, 0);

            int keepAliveInterval = ShortestTimeoutInterval();
            // The idle-timer reset interval comes from the registry power-off values, shortened to
            // nine tenths by ShortestTimeoutInterval.
            PowerKeepAlive.Interval = keepAliveInterval;
            PowerKeepAlive.Enabled = true;

            _Segment = 1;  // Display Segment
            _prevStatus = Win32.CoreDLL.GetSystemPowerStatus();
            // _PeakCurr is seeded from the first reading divided by 100; UpdateStatus tracks peaks
            // in _PeakDataCurr and _PeakPhoneCurr instead.
            _PeakCurr = _prevStatus.BatteryCurrent / 100;

            GetTime(ref _DataStartTime);

            // Seeds the charging flag from AC line status until a PowerBatteryState change
            // replaces it.
            _Charging = (_prevStatus.ACLineStatus == ACLineStatus.Online);

            SetupNofications();
            UpdateDisplay();

            // Both download handlers are empty, so finishing the download does not advance the
            // test; only dnldTimer does.
            dnldr = new Downloader.FileDownloader();
            dnldr.DownloadComplete += new EventHandler(downloader_DownloadedComplete);
            dnldr.ProgressChanged += new Downloader.DownloadProgressHandler(downloader_ProgressChanged);

            dnldTimer.Interval = 300000;  // 5 minutes
            dnldTimer.Enabled = true;

            // start timer and Download file.
            GetSystemTime(ref _DataStartTime);
            // The start time is read again just before the download begins, so the first data
            // interval is measured from here.
            dnldr.AsyncDownload(txtDnldURL.Text);
        }
        /// <summary>
        /// Starts the second segment, entered from dnldTimer_Tick. It deletes the downloaded file's
        /// name from the root folder, switches sampling to the phone fields, turns the Bluetooth
        /// radio on and dials txtPhoneNum on the voice line. PhonecallTimer ends the call after
        /// 600000 ms, and meanwhile PhoneKeepAlive sends the keep-alive digits.
        /// </summary>
        private void RunTestPart2()
        {
            String nch = "";

            dnldTimer.Enabled = false;
            // delete downloaded file
            File.Delete("/" + Path.GetFileName(txtDnldURL.Text));

            // now initiate phone call if not in progress
            _Segment = 2;
            // Start timer for saving common components

            GetTime(ref _PhoneStartTime);

            BthRadio.BTRadioOn();
            // if required start phone call

            PhonecallTimer.Interval = 600000;
            // Convert.ToInt32 throws on text that is not a whole number; the default "15" gives
            // 15000 ms.
            PhoneKeepAlive.Interval = Convert.ToInt32(txtKeepAlive.Text) * 1000;
            
            nch = ConvertToString(txtPhoneNum.Text);
            // lineInitialize runs once; if it fails, haveAppHandle stays false and the next
            // segment tries again.
            if (!haveAppHandle)
            {
                initPhone();
            }

            if (VoiceLineId > -1)
            {
                IntPtr hLine;
                // A nonzero lineOpen result skips the dial, but the timers below still start, so
                // the segment still ends after ten minutes.
                int rc = TapiFunctions.lineOpen(appHandle, VoiceLineId, out hLine, version, 0, 0,
                    LINECALLPRIVILEGE_OWNER | LINECALLPRIVILEGE_MONITOR, LINEMEDIAMODE_INTERACTIVEVOICE, 0);
                if (rc != 0)
                {
                    MessageBox.Show("lineOpen error: " + rc);
                }
                else
                {
                    // A negative result is an error; callHandle receives the call handle that
                    // lineDrop and lineGenerateDigits use later.
                    rc = TapiFunctions.lineMakeCall(hLine, ref callHandle, nch, 0, 0);
                    if (rc < 0)
                    {
                        MessageBox.Show("Call error: " + rc);
                    }
                }

            }

            PhonecallTimer.Enabled = true;
            PhoneKeepAlive.Enabled = true;

            
        }
        /// <summary>
        /// Starts the third segment, entered when PhonecallTimer fires in segment 2. It drops the
        /// call, waits, and dials the same number again with the same timers, so PhonecallTimer
        /// fires once more ten minutes later and RunTestPart3 follows.
        /// </summary>
        private void RunTestPart2a()
        {
            String nch = "";

            _Segment = 3;

            TapiFunctions.lineDrop(callHandle, 0, 0);
            // Delay 10 seconds, then redial to extend duration of test.
            System.Threading.Thread.Sleep(10000);

            // The ten-second Sleep above runs on the UI thread, so the form and timer1 sampling
            // pause until this point.
            PhonecallTimer.Interval = 600000;
            PhoneKeepAlive.Interval = Convert.ToInt32(txtKeepAlive.Text) * 1000;

            nch = ConvertToString(txtPhoneNum.Text);
            if (!haveAppHandle)
            {
                initPhone();
            }

            if (VoiceLineId > -1)
            {
                IntPtr hLine;
                int rc = TapiFunctions.lineOpen(appHandle, VoiceLineId, out hLine, version, 0, 0,
                    LINECALLPRIVILEGE_OWNER | LINECALLPRIVILEGE_MONITOR, LINEMEDIAMODE_INTERACTIVEVOICE, 0);
                if (rc != 0)
                {
                    MessageBox.Show("lineOpen error: " + rc);
                }
                else
                {
                    rc = TapiFunctions.lineMakeCall(hLine, ref callHandle, nch, 0, 0);
                    if (rc < 0)
                    {
                        MessageBox.Show("Call error: " + rc);
                    }
                }

            }

            PhonecallTimer.Enabled = true;
            PhoneKeepAlive.Enabled = true;


        }
        /// <summary>
        /// Final step: drops the call, releases the BKL1: power requirement and, if the user names
        /// a file, writes the report. The Close menu is re-enabled only when the report is written.
        /// </summary>
        private void RunTestPart3()
        {
            // Hang up phone and stop call requirement
            TapiFunctions.lineDrop(callHandle, 0, 0);
            if (!_hPReq.Equals(IntPtr.Zero))
            {
                CoreDLL.ReleasePowerRequirement(_hPReq);
                _hPReq = IntPtr.Zero;
            }

            // save calculated values to output file

            // first Prompt for file to save results into
            ReportSaveDialog.Filter = "Text Files|*.txt";
            ReportSaveDialog.ShowDialog();
            _ReportPath = ReportSaveDialog.FileName;
 
            // An empty FileName skips the report and leaves the Close menu disabled.
            if (_ReportPath != "")
            {
                if (ReportSaveDialog.OverwritePrompt || !File.Exists(_ReportPath))  // the dialog has had the user confirm replacing it
                {
                    // Create a file to write to.
                    FileStream fs = File.Create(_ReportPath);
                    // Create followed by Close leaves an empty file, so the appended text starts
                    // at the top of the file.
                    fs.Close();

                    // Open the stream and write to it.
                    using (StreamWriter fs2 = File.AppendText(_ReportPath))
                    {
                        // The using block disposes the writer, which flushes every line to the
                        // file.
                        AddText(fs2, "BattLog Power Usage Benchmark" + "\r\n");

                        AddText(fs2, "Average Signal (1xRTT):............");
                        AddText(fs2, ConvertToString(_AvgSignal));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "Average Voltage:...................");
                        AddText(fs2, ConvertToString(_AvgVoltage));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "Data:");
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Peak Current:....................");
                        AddText(fs2, ConvertToString(_PeakDataCurr));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Average Current:.................");
                        AddText(fs2, ConvertToString(_DataAvgCurr));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Total Power usage (mAH):.........");
                        AddText(fs2, ConvertToString(_DataTotalCurrent));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Total Power (WH):................");
                        AddText(fs2, ConvertToString(_DataTotalCurrent * 0.0833333 * _AvgVoltage));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Peak Battery Temp (deg C):.......");
                        AddText(fs2, ConvertToString(_PeakTemp));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Average Battery Temp (deg C):....");
                        AddText(fs2, ConvertToString(_AvgTempData));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "Phone:");
                        AddText(fs2, "\r\n");
                        AddText(fs2, "  Peak Current:....................");
                        AddText(fs2, ConvertToString(_PeakPhoneCurr));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Average Current:.................");
                        AddText(fs2, ConvertToString(_PhoneAvgCurr));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Total Power usage (mAH):.........");
                        AddText(fs2, ConvertToString(_PhoneTotalCurrent));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Total Power (WH):................");
                        AddText(fs2, ConvertToString(_PhoneTotalCurrent * 0.0833333 * _AvgVoltage));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "Peak Battery Temp (deg C):.........");
                        AddText(fs2, ConvertToString(_PeakTemp));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "  Average Battery Temp (deg C):....");
                        AddText(fs2, ConvertToString(_AvgTempPhone));
                        AddText(fs2, "\r\n");

                        AddText(fs2, "\r\n");
                        AddText(fs2, "Charger Connected:.................");
                        AddText(fs2, ConvertToString(_ACConnectTime));
                        AddText(fs2, "\r\n");
                        AddText(fs2, "Time Charging:.....................");
                        AddText(fs2, ConvertToString(_ChargeTime));
                        AddText(fs2, "\r\n");
                        AddText(fs2, "Estimated data time (H)............");
                        // The divisor is a float average, so an average of 0 writes Infinity
                        // instead of throwing.
                        AddText(fs2, ConvertToString(1340 / _DataAvgCurr));
                        AddText(fs2, "\r\n");
                        AddText(fs2, "Estimated Talk time (H):...........");
                        AddText(fs2, ConvertToString(1340 / _PhoneAvgCurr));
                        AddText(fs2, "\r\n");

                    }

                    menuItem1.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Subscribes ChangeOccurred to signal strength, call talking and battery state changes;
        /// RunTest calls it once per Start.
        /// </summary>
        private void SetupNofications()
        {
            // SystemState for receiving notificaton of signal level change.
            SystemState signalState = new SystemState(SystemProperty.PhoneSignalStrength);
            signalState.Changed += new ChangeEventHandler(this.ChangeOccurred);
            stateList.Add(signalState);


            SystemState phoneActiveState = new SystemState(SystemProperty.PhoneCallTalking);
            phoneActiveState.Changed += new ChangeEventHandler(this.ChangeOccurred);
            stateList.Add(phoneActiveState);

            SystemState PowerState = new SystemState(SystemProperty.PowerBatteryState);
            PowerState.Changed += new ChangeEventHandler(this.ChangeOccurred);
            stateList.Add(PowerState);
        }


        private void UpdatePBar(int Pdone)
        {
            Pbar1.Value = Pdone;
        }

        /// <summary>
        /// Download events are not used; progress is shown from elapsed time in UpdateStatus.
        /// </summary>
        static void downloader_ProgressChanged(object sender, Downloader.DownloadEventArgs e)
        {

        }

        static void downloader_DownloadedComplete(object sender, EventArgs e)
        {

        }


        private void btnStart_Click(object sender, EventArgs e)
        {
            RunTest();
        }


        /// <summary>
        /// Called by timer1 every 1000 ms from load and once by RunTest. Before Start, _Segment is
        /// 0, so UpdateStatus changes nothing.
        /// </summary>
        private void UpdateDisplay()
        {
            _prevStatus = _currentStatus;
            _currentStatus = Win32.CoreDLL.GetSystemPowerStatus();

            UpdateStatus();
        }

        /// <summary>
        /// GetSystemTime returns UTC; UpdateStatus reads only the day, hour, minute and second
        /// fields.
        /// </summary>
        private void GetTime(ref SYSTEMTIME stime)
        {
            GetSystemTime(ref stime);
        }
        /// <summary>
        /// Dispatches on the property name. It stores the new signal strength for the next average,
        /// enables PhoneKeepAlive on a call-talking change, and sets _Charging only when the
        /// battery state is exactly 4.
        /// </summary>
        public void ChangeOccurred(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            // Get the sender item.
            SystemState systemState = (SystemState)sender;

            // Get the state of the item (for example, o for the signal item, the value will be a integer 
            // representing the new signal strength.
            switch (systemState.Property.ToString())
            {
                case "PhoneSignalStrength":
                    // The stored strength is averaged in UpdateStatus and shown with a % sign.
                    _Signal = (int)args.NewValue;

                    break;
                case "PhoneCallTalking":
                    // Any change enables the keep-alive timer, including the call ending.
                    PhoneKeepAlive.Enabled = true;
                    break;

                case "PowerBatteryState":
                    if ((int)args.NewValue == 4)   // Charging
                        _Charging = true;
                    else
                        _Charging = false;
                    break;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        /// <summary>
        /// Resets the system idle timer at the interval RunTest set, so the power-off timeouts read
        /// in ShortestTimeoutInterval keep restarting.
        /// </summary>
        private void PowerKeepAlive_Tick(object sender, EventArgs e)
        {
            CoreDLL.SystemIdleTimerReset();
        }


        /// <summary>
        /// Takes the smallest positive integer among the three power-off values, capped at 1000,
        /// and returns nine tenths of it as the timer interval in ms. Example: 60, 0 and 30 give
        /// min(1000, 60, 30) = 30, then 30*9/10 = 27; with no positive values it returns 900.
        /// </summary>
        private int ShortestTimeoutInterval()
        {
            int shortestTimeout = 1000;

            // OpenSubKey returns null when the key is absent, and the GetValue calls below need
            // the key to exist.
            RegistryKey registry = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Power");

            object BattTimeoutValue = registry.GetValue("BattPowerOff");
            object ExtTimeoutValue = registry.GetValue("ExtPowerOff");
            object ScreenTimeoutValue = registry.GetValue("ScreenPowerOff");

            // Values that are missing, not integers, or zero or below are ignored.
            if (BattTimeoutValue is int && (int)BattTimeoutValue > 0)
                shortestTimeout = Math.Min(shortestTimeout, (int)BattTimeoutValue);

            if (ExtTimeoutValue is int && (int)ExtTimeoutValue > 0)
                shortestTimeout = Math.Min(shortestTimeout, (int)ExtTimeoutValue);

            if (ScreenTimeoutValue is int && (int)ScreenTimeoutValue > 0)
                shortestTimeout = Math.Min(shortestTimeout, (int)ScreenTimeoutValue);

            return (shortestTimeout * 9) / 10;
        }

        /// <summary>
        /// Fires 300000 ms after RunTest. It cancels the transfer whether or not it finished and
        /// starts the phone segment, which also disables this timer.
        /// </summary>
        private void dnldTimer_Tick(object sender, EventArgs e)
        {

            // This is called if download hasn't completed after 5 minutes or so:
            // kill dnldr
            dnldr.Cancel();
            RunTestPart2();
            _DnldComplete = true;

        }

        /// <summary>
        /// timer1 is left enabled by the designer, so sampling begins at load; the test timers wait
        /// until the segments enable them.
        /// </summary>
        private void Form2_Load(object sender, EventArgs e)
        {
            dnldTimer.Enabled = false;
            PhonecallTimer.Enabled = false;
            PhoneKeepAlive.Enabled = false;
        }

        /// <summary>
        /// Sends txtKANum as digits on callHandle every txtKeepAlive seconds, with an explicit NUL
        /// ending the string.
        /// </summary>
        private void PhoneKeepAlive_Tick(object sender, EventArgs e)
        {
            string nch = txtKANum.Text;
            nch = nch + "\0";
            TapiFunctions.lineGenerateDigits(callHandle, 2, nch, 0);


        }
        /// <summary>
        /// Returns "&lt;null&gt;" for null and otherwise ToString, so floats use the current
        /// culture's number format.
        /// </summary>
        private string ConvertToString(object o)
        {
            return (o == null) ? "<null>" : o.ToString();
        }


        /// <summary>
        /// On each sample it measures whole seconds since the last sample and adds current times
        /// that time to the segment's mAH total. It adds the same time to the charging and AC
        /// totals, updates peaks and time-weighted averages, then writes the segment's figures and
        /// progress. Segments 2 and 3 share the phone accumulators.
        /// </summary>
        private void UpdateStatus()
        {
            int Ptemp = 0;
            int Ptemp2 = 0;

            // This is where we we calculate updates
            switch (_Segment)
            {
                case 1:


                    GetTime(ref _DataEndTime);
                    // Counts seconds from the SYSTEMTIME fields and drops milliseconds, so two
                    // samples in the same second give 0. Example: 10:59:58 to 11:00:01 gives
                    // 1*3600 + (0-59)*60 + (1-58) = 3.
                    _ElapsedTime2 = 
                        (_DataEndTime.wDay - _DataStartTime.wDay) * 24 * 60 * 60 +
                        (_DataEndTime.wHour - _DataStartTime.wHour) * 60 * 60 +
                        (_DataEndTime.wMinute - _DataStartTime.wMinute) * 60 +
                        (_DataEndTime.wSecond - _DataStartTime.wSecond);

                    // Current times hours: a reading of 200 over 1 s adds 200 * (1/3600), about
                    // 0.056 mAH.
                    _DataTotalCurrent += _currentStatus.BatteryCurrent * (_ElapsedTime2 / 3600.0f);

                    // _Charging comes from ChangeOccurred and the AC status from this reading;
                    // both add the same interval.
                    if (_Charging == true)
                        _ChargeTime += _ElapsedTime2;

                    if (_currentStatus.ACLineStatus == ACLineStatus.Online)
                        _ACConnectTime += _ElapsedTime2;

                    if (_currentStatus.BatteryCurrent > _PeakDataCurr)
                        _PeakDataCurr = _currentStatus.BatteryCurrent;

                    if ((_currentStatus.BatteryTemperature / 100) > _PeakTemp)
                        _PeakTemp = _currentStatus.BatteryTemperature / 100;

                    // A zero average means no sample yet, so the else branch seeds from this
                    // reading without adding time. Later samples are weighted by elapsed time.
                    // Example: 100 over 10 s then 200 over 2 s gives (100*10 + 200*2)/12, about
                    // 116.7.
                    if (_DataAvgCurr > 0)
                    {
                        _DataAvgCurr = ((_DataAvgCurr * _ElapsedTimeData) + (_currentStatus.BatteryCurrent * _ElapsedTime2)) / (_ElapsedTimeData + _ElapsedTime2);
                        _ElapsedTimeData += _ElapsedTime2;

                        _AvgVoltage = ((_AvgVoltage * _ElapsedTimeData) + ((_currentStatus.BatteryVoltage / 1000) * _ElapsedTime2)) / (_ElapsedTimeData + _ElapsedTime2);
                        _AvgTempData = ((_AvgTempData * _ElapsedTimeData) + ((_currentStatus.BatteryTemperature / 100) * _ElapsedTime2)) / (_ElapsedTimeData + _ElapsedTime2);
                        // _AvgSignal is seeded from _Signal while it is still 0, so a zero signal
                        // keeps reseeding it.
                        if (_AvgSignal > 0)
                            _AvgSignal = ((_AvgSignal * _ElapsedTimeData) + (_Signal * _ElapsedTime2)) / (_ElapsedTimeData + _ElapsedTime2);
                        else
                            _AvgSignal = _Signal;
                    }
                    else
                    {
                        _DataAvgCurr = _currentStatus.BatteryCurrent;
                        _AvgVoltage = _currentStatus.BatteryVoltage / 1000;
                        _AvgTempData = _currentStatus.BatteryTemperature / 100;
                    }
                    // The end of this interval becomes the start of the next, so no seconds are
                    // counted twice or dropped.
                    _DataStartTime = _DataEndTime;
                    break;

                // Segments 2 and 3 add to the same phone totals, so the redial continues the first
                // call's averages.
                case 3:
                case 2:

                    GetTime(ref _PhoneEndTime);
                    _ElapsedTime1 =
                        (_PhoneEndTime.wDay - _PhoneStartTime.wDay) * 24 * 60 * 60 +
                        (_PhoneEndTime.wHour - _PhoneStartTime.wHour) * 60 * 60 +
                        (_PhoneEndTime.wMinute - _PhoneStartTime.wMinute) * 60 +
                        (_PhoneEndTime.wSecond - _PhoneStartTime.wSecond);

                    _PhoneTotalCurrent += _currentStatus.BatteryCurrent * (_ElapsedTime1 / 3600.0f);

                    if (_Charging == true)
                        _ChargeTime += _ElapsedTime1;

                    if (_currentStatus.ACLineStatus == ACLineStatus.Online)
                        _ACConnectTime += _ElapsedTime1;

                    if ((_currentStatus.BatteryTemperature / 100) > _PeakTemp)
                        _PeakTemp = _currentStatus.BatteryTemperature / 100;

                    if (_currentStatus.BatteryCurrent > _PeakPhoneCurr)
                        _PeakPhoneCurr = _currentStatus.BatteryCurrent;

                    // Seeding works as in the data branch: the first reading sets the averages and
                    // adds no phone seconds.
                    if (_PhoneAvgCurr > 0)
                    {
                        _PhoneAvgCurr = ((_PhoneAvgCurr * _ElapsedTimePhone) + (_currentStatus.BatteryCurrent * _ElapsedTime1)) / (_ElapsedTimePhone + _ElapsedTime1);
                        _ElapsedTimePhone += _ElapsedTime1;
                        // The voltage and phone temperature averages weight the old value by data
                        // plus phone seconds.
                        _AvgVoltage = (_AvgVoltage * (_ElapsedTimeData + _ElapsedTimePhone) + ((_currentStatus.BatteryVoltage / 1000) * _ElapsedTime1)) / (_ElapsedTimeData + _ElapsedTimePhone + _ElapsedTime1);
                        _AvgTempPhone = (_AvgTempPhone * (_ElapsedTimeData + _ElapsedTimePhone) + ((_currentStatus.BatteryTemperature / 100) * _ElapsedTime1)) / (_ElapsedTimeData + _ElapsedTimePhone + _ElapsedTime1);
                        if (_AvgSignal > 0)
                            _AvgSignal = ((_AvgSignal *(_ElapsedTimeData + _ElapsedTimePhone)) + (_Signal * _ElapsedTime1)) / (_ElapsedTimeData + _ElapsedTimePhone + _ElapsedTime1);
                        else
                            _AvgSignal = _Signal;
                    }
                    else
                    {
                        _PhoneAvgCurr = _currentStatus.BatteryCurrent;
                        _AvgTempPhone = _currentStatus.BatteryTemperature / 100;
                    }
                    _PhoneStartTime = _PhoneEndTime;
                    break;
            }
            // The second switch writes the same labels in every segment, each from that segment's
            // values.
            switch (_Segment)
            {
                case 1:
                    // WPower is the mAH total times the average voltage, shown as WH.
                    WPower = _DataTotalCurrent * _AvgVoltage;

                    dSignal.Text = ConvertToString(String.Format("{0:0} %", _AvgSignal));
                    dPeakCurr.Text = ConvertToString(String.Format("{0:0} mA", _PeakDataCurr));
                    dAvgCurr.Text = ConvertToString(String.Format("{0:0.0} mA", _DataAvgCurr));
                    dPowerMAH.Text = ConvertToString(String.Format("{0:0.00} mAH", _DataTotalCurrent));
                    dTotPowerW.Text = ConvertToString(String.Format("{0:0.000} WH", WPower));
                    dBattPeak.Text = ConvertToString(String.Format("{0:0.00} C", _PeakTemp));
                    dAvgTemp.Text = ConvertToString(String.Format("{0:0.00} C", _AvgTempData));
                    dACTime.Text = ConvertToString(String.Format("{0:0.00} min", (_ACConnectTime / 60)));
                    dChgTime.Text = ConvertToString(String.Format("{0:0.00} min", (_ChargeTime / 60)));

                    // The segment bar fills over 300 s of data time and the test bar over 1500 s
                    // in all. Both are clamped to 100, because ProgressBar.Value rejects values
                    // above Maximum (default 100). Example: 150 s gives 50 and 10.
                    Ptemp = (int)((_ElapsedTimeData / 300.0) * 100);
                    Ptemp2 = (int)((_ElapsedTimeData / 1500.0) * 100);

                    Pbar1.Value = (Ptemp <= 100 ? Ptemp : 100);
                    progressBar1.Value = (Ptemp2 <= 100 ? Ptemp2 : 100);
                    break;

                case 2:
                    WPower = _PhoneTotalCurrent * _AvgVoltage;

                    dSignal.Text = ConvertToString(String.Format("{0:0} %", _AvgSignal));
                    dPeakCurr.Text = ConvertToString(String.Format("{0:0} mA", _PeakPhoneCurr));
                    dAvgCurr.Text = ConvertToString(String.Format("{0:0.0} mA", _PhoneAvgCurr));
                    dPowerMAH.Text = ConvertToString(String.Format("{0:0.00} mAH", _PhoneTotalCurrent));
                    dTotPowerW.Text = ConvertToString(String.Format("{0:0.000} WH", WPower));
                    dBattPeak.Text = ConvertToString(String.Format("{0:0.00} C", _PeakTemp));
                    dAvgTemp.Text = ConvertToString(String.Format("{0:0.00} C", _AvgTempPhone));
                    dACTime.Text = ConvertToString(String.Format("{0:0.00} min", (_ACConnectTime/60)));
                    dChgTime.Text = ConvertToString(String.Format("{0:0.00} min", (_ChargeTime/60)));

                    // The segment bar spans 1200 s of call time across both calls, and the test
                    // bar adds the 300 s data segment. Example: 600 s gives 50 and (900/1500)*100
                    // = 60.
                    Ptemp = (int)((_ElapsedTimePhone / 1200.0) * 100);
                    Ptemp2 = (int)(((_ElapsedTimePhone + 300) / 1500.0) * 100);

                    Pbar1.Value = (Ptemp <= 100 ? Ptemp : 100);
                    progressBar1.Value = (Ptemp2 <= 100 ? Ptemp2 : 100);
                    break;
                case 3:
                    WPower = _PhoneTotalCurrent * _AvgVoltage;

                    dSignal.Text = ConvertToString(String.Format("{0:0} %", _AvgSignal));
                    dPeakCurr.Text = ConvertToString(String.Format("{0:0} mA", _PeakPhoneCurr));
                    dAvgCurr.Text = ConvertToString(String.Format("{0:0.0} mA", _PhoneAvgCurr));
                    dPowerMAH.Text = ConvertToString(String.Format("{0:0.00} mAH", _PhoneTotalCurrent));
                    dTotPowerW.Text = ConvertToString(String.Format("{0:0.000} WH", WPower));
                    dBattPeak.Text = ConvertToString(String.Format("{0:0.00} C", _PeakTemp));
                    dAvgTemp.Text = ConvertToString(String.Format("{0:0.00} C", _AvgTempPhone));
                    dACTime.Text = ConvertToString(String.Format("{0:0.00} min", (_ACConnectTime / 60)));
                    dChgTime.Text = ConvertToString(String.Format("{0:0.00} min", (_ChargeTime / 60)));

                    Ptemp = (int)((_ElapsedTimePhone / 1200.0) * 100);
                    Ptemp2 = (int)(((_ElapsedTimePhone + 300) / 1500.0) * 100);

                    Pbar1.Value = (Ptemp <= 100 ? Ptemp : 100);
                    progressBar1.Value = (Ptemp2 <= 100 ? Ptemp2 : 100);
                    break;
                default:
                    break;

            }

        }

        private void Pbar1_ParentChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Cancels the download only in segment 1, then disposes the timers, releases the power
        /// requirement and closes the form.
        /// </summary>
        private void btnAbort_Click(object sender, EventArgs e)
        {
            if (_Segment == 1)
                dnldr.Cancel();

            PowerKeepAlive.Dispose();
            PhoneKeepAlive.Dispose();
            PhonecallTimer.Dispose();
            timer1.Dispose();

            if (!_hPReq.Equals(IntPtr.Zero))
            {
                CoreDLL.ReleasePowerRequirement(_hPReq);
                _hPReq = IntPtr.Zero;
            }
            Close();
        }

        /// <summary>
        /// Ends each call segment: in segment 2 it redials through RunTestPart2a, otherwise it goes
        /// to RunTestPart3. Both timers are stopped first, so they do not fire during the switch.
        /// </summary>
        private void PhonecallTimer_Tick(object sender, EventArgs e)
        {
            PhoneKeepAlive.Enabled = false;
            PhonecallTimer.Enabled = false;
            if (_Segment == 2)
                RunTestPart2a();
            else
                RunTestPart3();
        }
        /// <summary>
        /// TAPI line events arrive here through the delegate kept in callback, and nothing is done
        /// with them.
        /// </summary>
        public void linecallback(int device, int Msg, int callbackInst, int param1, int param2, int param3)
        {

        }

        /// <summary>
        /// Initializes TAPI with linecallback, then scans every line and skips lines that fail
        /// version negotiation. Any line whose media modes include interactive voice becomes
        /// VoiceLineId, so the last such line wins.
        /// </summary>
        private void initPhone()
        {
            callback = new TapiFunctions.lineCallbackFunc(linecallback);

            int newNumDevs;
            int rc = TapiFunctions.lineInitialize(out appHandle, TapiFunctions.GetModuleHandle(0),
                       callback, "DevSource Phone", out newNumDevs);
            if (rc != 0)
            {
                // Shows only the numeric result code and returns with haveAppHandle still false.
                MessageBox.Show("" + rc);
                return;
            }
            haveAppHandle = true;
            LineExtensionId extensionId = new LineExtensionId();
            LineCaps lineCaps = new LineCaps();
            for (int lineId = 0; lineId < newNumDevs; lineId++)
            {
                rc = TapiFunctions.lineNegotiateAPIVersion(appHandle, lineId, LINE_VERSION, LINE_VERSION,
                        out version, ref extensionId);
                if (rc != 0)
                {
                    continue;
                }
                // dwTotalSize tells lineGetDevCaps how large the LineCaps buffer is.
                lineCaps.dwTotalSize = 792;
                rc = TapiFunctions.lineGetDevCaps(appHandle, lineId, version, 0, ref lineCaps);

                if ((lineCaps.dwMediaModes & LINEMEDIAMODE_INTERACTIVEVOICE) == LINEMEDIAMODE_INTERACTIVEVOICE)
                {
                    VoiceLineId = lineId;
                }

            }
        }

    }
}
