using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BatteryStatus;
using Xunit;

namespace DMgmt.Tests
{
    public class Form2Tests
    {
        /// <summary>
        /// These are the baseline readings that tests change one at a time by text replacement. The
        /// tests expect BatteryTemperature 3500 to show as 35.00 C and BatteryCurrent 300 as 300
        /// mA.
        /// </summary>
        static readonly string[] Readings =
        {
            "BatteryCurrent=300", "BatteryVoltage=4000", "BatteryTemperature=3500", "ACLineStatus=0",
            "PhoneSignalStrength=50", "PhoneCallTalking=0", "PowerBatteryState=1"
        };

        /// <summary>
        /// Regex.Escape makes the line match literally, and the count is the number of
        /// non-overlapping occurrences in the captured output. For example, after a redial, "placed
        /// to 5550199" counts 2.
        /// </summary>
        static int Count(StringWriter output, string line)
        {
            return Regex.Matches(output.ToString(), Regex.Escape(line)).Count;
        }

        /// <summary>
        /// Takes the text before the first space, so "300.0 mA" gives 300.0. Text that isn't a
        /// number throws a FormatException.
        /// </summary>
        static float Number(string shown)
        {
            return float.Parse(shown.Split(' ')[0]);
        }

        [Fact]
        public void Start_ShowsTitleWithVersionTabsAndCloseMenu()
        {
            Bench.WriteState(Readings);
            Bench.Run((form, output) =>
            {
                // The expected version is read from the form's own assembly resources, so the
                // title check follows whatever that resource holds.
                string version = new ResourceManager("BatteryStatus.Properties.Resources", typeof(Form2).Assembly).GetString("Version");
                Assert.Equal("Benchmark Test v" + version, form.Text);
                Assert.Equal(new[] { "Test Status", "Test Config" },
                    Bench.Field<TabControl>(form, "tabControl1").TabPages.Cast<TabPage>().Select(page => page.Text));
                Assert.Equal("Close", form.Menu.MenuItems[0].Text);
            });
        }

        [Fact]
        public void DataSegment_ShowsReadingsFetchesFileAndDisablesClose()
        {
            Bench.WriteState(Readings);
            Bench.Run((form, output) =>
            {
                string url = Bench.Server.Url("data");
                string file = "/" + Path.GetFileName(url);
                Bench.Start(form, url);
                // The file counts as downloaded only when its length equals the served content,
                // with up to 10 seconds allowed. The byte comparison on the next line then
                // confirms the contents.
                Assert.True(Bench.WaitFor(() => Bench.Whole(file), 10000));
                Assert.Equal(Bench.Server.Content, File.ReadAllBytes(file));
                // The result isn't asserted here. The form fills this label on its own schedule,
                // and the range checks below catch a value that never arrived.
                Bench.WaitFor(() => Number(Bench.Shown(form, "dPowerMAH")) > 0, 5000);

                Assert.Equal("300 mA", Bench.Shown(form, "dPeakCurr"));
                Assert.Equal("300.0 mA", Bench.Shown(form, "dAvgCurr"));
                float mah = Number(Bench.Shown(form, "dPowerMAH"));
                Assert.InRange(mah, 0.08f, 0.5f);  // 300 mA for one to six seconds
                // The factor 4 matches BatteryVoltage=4000 in Readings. For example, 0.20 mAh
                // should show about 0.80.
                Assert.InRange(Number(Bench.Shown(form, "dTotPowerW")), mah * 4 - 0.025f, mah * 4 + 0.025f);  // both shown rounded
                Assert.Equal("35.00 C", Bench.Shown(form, "dBattPeak"));
                Assert.Equal("35.00 C", Bench.Shown(form, "dAvgTemp"));
                // Close stays disabled while the benchmark runs.
                Assert.False(Bench.Field<MenuItem>(form, "menuItem1").Enabled);
            });
        }

        [Fact]
        public void Start_KeepsAwakeAtNineTenthsOfShortestPositiveTimeout()
        {
            Bench.WriteState(Readings);
            Bench.Run((form, output) =>
            {
                Bench.Start(form, Bench.Server.Url("awake"));
                Timer keepAwake = Bench.Field<Timer>(form, "PowerKeepAlive");
                Assert.True(keepAwake.Enabled);
                // 54 is nine tenths of the 60-second ScreenPowerOff value that Bench writes.
                // BattPowerOff 0 means no timeout, and ExtPowerOff 300 is longer.
                Assert.Equal(54, keepAwake.Interval);
            });
        }

        [Fact]
        public void PhoneSegment_DeletesFileDialsKeepsCallAliveAndRedials()
        {
            Bench.WriteState(Readings);
            Bench.Run((form, output) =>
            {
                string url = Bench.Server.Url("phone");
                string file = "/" + Path.GetFileName(url);
                Bench.Field<TextBox>(form, "txtPhoneNum").Text = "5550199";
                Bench.Field<TextBox>(form, "txtKANum").Text = "4321";
                // With "1" here, the 3.5 seconds pumped below are expected to yield two to four
                // sends of the keep-alive digits.
                Bench.Field<TextBox>(form, "txtKeepAlive").Text = "1";
                Bench.Start(form, url);
                Assert.True(Bench.WaitFor(() => Bench.Whole(file), 10000));

                // Firing the download timer ends the data segment. The downloaded file is deleted
                // and the first call is placed.
                Bench.Tick(form, "dnldTimer");
                Assert.False(File.Exists(file));
                Assert.Equal(1, Count(output, "placed to 5550199"));
                Bench.Pump(1500);
                // Raising the temperature mid-call from 3500 to 4500 pulls the average above 35.
                Bench.WriteState(Readings.Select(line => line.Replace("BatteryTemperature=3500", "BatteryTemperature=4500")).ToArray());
                Bench.Pump(2000);
                Assert.InRange(Count(output, "digits generated: 4321"), 2, 4);
                Assert.InRange(Number(Bench.Shown(form, "dAvgTemp")), 36, 45);  // the call's average takes in its readings

                // The first call-timer tick drops the call and dials again, which makes the second
                // "placed" line.
                Bench.Tick(form, "PhonecallTimer");
                Assert.Equal(1, Count(output, "dropped"));
                Assert.Equal(2, Count(output, "placed to 5550199"));
            });
        }

        [Fact]
        public void SecondCallTick_SavesReportAndEnablesClose()
        {
            Bench.WriteState(Readings);
            string report = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid() + ".txt");
            Bench.Run((form, output) =>
            {
                Bench.RunToReport(form, report, "Save");
                string[] lines = File.ReadAllLines(report);
                Assert.Equal("BattLog Power Usage Benchmark", lines[0]);
                Assert.Contains("Average Voltage:...................4", lines);
                // The peak-current line must appear exactly twice in the report.
                Assert.Equal(2, lines.Count(line => line == "  Peak Current:....................300"));
                Assert.Contains("Peak Battery Temp (deg C):.........35", lines);
                Assert.True(Bench.Field<MenuItem>(form, "menuItem1").Enabled);
            });
            File.Delete(report);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReportDialog_CancelledWritesNothing_ReplacedFileGetsReportAndEnablesClose(bool cancel)
        {
            Bench.WriteState(Readings);
            string report = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid() + ".txt");
            // For Save, an existing file makes the dialog ask to replace it, and Bench.Answer
            // confirms with OK. The first line then shows that the report overwrote it.
            if (!cancel)
                File.WriteAllText(report, "an earlier report");
            Bench.Run((form, output) =>
            {
                Bench.RunToReport(form, report, cancel ? "Cancel" : "Save");
                // A cancelled dialog leaves no file, and Close stays disabled.
                Assert.Equal(!cancel, File.Exists(report));
                if (!cancel)
                    Assert.Equal("BattLog Power Usage Benchmark", File.ReadLines(report).First());
                Assert.Equal(!cancel, Bench.Field<MenuItem>(form, "menuItem1").Enabled);
            });
            File.Delete(report);
        }

        [Fact]
        public void Abort_DuringDownload_StopsItAndClosesWindow()
        {
            Bench.WriteState(Readings);
            Bench.Run((form, output) =>
            {
                string url = Bench.Server.Url("slow");
                Bench.Start(form, url);
                // The "slow" name makes the server trickle the file over a minute. Waiting for the
                // request makes the abort land mid-download.
                Assert.True(Bench.WaitFor(() => Bench.Server.Served(url), 5000));
                Bench.Field<Button>(form, "btnAbort").PerformClick();
                // Abort closes the form at once. The server then fails writing to the cancelled
                // connection, which sets Aborted.
                Assert.True(form.IsDisposed);
                Assert.True(Bench.WaitFor(() => Bench.Server.Aborted, 10000));
            });
        }

        [Fact]
        public void CloseMenu_ClosesWindow()
        {
            Bench.WriteState(Readings);
            Bench.Run((form, output) =>
            {
                Bench.Field<MenuItem>(form, "menuItem1").PerformClick();
                Assert.True(form.IsDisposed);
                // Closing shuts TAPI down exactly once.
                Assert.Equal(1, Count(output, "TAPI shut down"));
            });
        }

        [Fact]
        public void StateFileChanges_ReachChargeTimeAndSignal()
        {
            Bench.WriteState(Readings);
            Bench.Run((form, output) =>
            {
                Bench.Start(form, Bench.Server.Url("notify"));
                Bench.Pump(2000);
                // With PowerBatteryState=1, the charge time stays at zero.
                Assert.Equal("0.00 min", Bench.Shown(form, "dChgTime"));

                // Rewriting the file while the form runs changes its readings. Each label gets up
                // to five seconds to pick up the change.
                Bench.WriteState(Readings.Select(line => line.Replace("PowerBatteryState=1", "PowerBatteryState=4")
                    .Replace("PhoneSignalStrength=50", "PhoneSignalStrength=70")).ToArray());
                Assert.True(Bench.WaitFor(() => Bench.Shown(form, "dChgTime") != "0.00 min", 5000));
                Assert.True(Bench.WaitFor(() => Bench.Shown(form, "dSignal") == "70 %", 5000));
            });
        }
    }
}
