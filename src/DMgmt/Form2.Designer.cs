namespace BatteryStatus
{
    partial class Form2
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.Pbar1 = new System.Windows.Forms.ProgressBar();
            this.btnAbort = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.dChgTime = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.dACTime = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.dAvgTemp = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.dBattPeak = new System.Windows.Forms.Label();
            this.dTotPowerW = new System.Windows.Forms.Label();
            this.dPowerMAH = new System.Windows.Forms.Label();
            this.dAvgCurr = new System.Windows.Forms.Label();
            this.dPeakCurr = new System.Windows.Forms.Label();
            this.dSignal = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tCurrent = new System.Windows.Forms.Label();
            this.ACurrent = new System.Windows.Forms.Label();
            this.PCurrent = new System.Windows.Forms.Label();
            this.txtSignal = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.txtKeepAlive = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtKANum = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtPhoneNum = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtDnldURL = new System.Windows.Forms.TextBox();
            this.PowerKeepAlive = new System.Windows.Forms.Timer();
            this.PhoneKeepAlive = new System.Windows.Forms.Timer();
            this.timer1 = new System.Windows.Forms.Timer();
            this.dnldTimer = new System.Windows.Forms.Timer();
            this.PhonecallTimer = new System.Windows.Forms.Timer();
            this.ReportSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Close";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 265);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.progressBar1);
            this.tabPage1.Controls.Add(this.Pbar1);
            this.tabPage1.Controls.Add(this.btnAbort);
            this.tabPage1.Controls.Add(this.btnStart);
            this.tabPage1.Controls.Add(this.dChgTime);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.dACTime);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.dAvgTemp);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.dBattPeak);
            this.tabPage1.Controls.Add(this.dTotPowerW);
            this.tabPage1.Controls.Add(this.dPowerMAH);
            this.tabPage1.Controls.Add(this.dAvgCurr);
            this.tabPage1.Controls.Add(this.dPeakCurr);
            this.tabPage1.Controls.Add(this.dSignal);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.tCurrent);
            this.tabPage1.Controls.Add(this.ACurrent);
            this.tabPage1.Controls.Add(this.PCurrent);
            this.tabPage1.Controls.Add(this.txtSignal);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(240, 240);
            this.tabPage1.Text = "Test Status";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(24, 228);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 9);
            this.label2.Text = "Test Progress";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(24, 213);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 9);
            this.label1.Text = "Segment Progress";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(117, 227);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(116, 10);
            // 
            // Pbar1
            // 
            this.Pbar1.Location = new System.Drawing.Point(117, 213);
            this.Pbar1.Name = "Pbar1";
            this.Pbar1.Size = new System.Drawing.Size(116, 10);
            this.Pbar1.ParentChanged += new System.EventHandler(this.Pbar1_ParentChanged);
            // 
            // btnAbort
            // 
            this.btnAbort.Location = new System.Drawing.Point(133, 187);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(72, 20);
            this.btnAbort.TabIndex = 19;
            this.btnAbort.Text = "Abort";
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(11, 187);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(72, 20);
            this.btnStart.TabIndex = 18;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // dChgTime
            // 
            this.dChgTime.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dChgTime.Location = new System.Drawing.Point(133, 164);
            this.dChgTime.Name = "dChgTime";
            this.dChgTime.Size = new System.Drawing.Size(100, 20);
            this.dChgTime.Text = "Average Temp";
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label14.Location = new System.Drawing.Point(3, 164);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(124, 20);
            this.label14.Text = "Charge time (min)";
            // 
            // dACTime
            // 
            this.dACTime.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dACTime.Location = new System.Drawing.Point(133, 144);
            this.dACTime.Name = "dACTime";
            this.dACTime.Size = new System.Drawing.Size(100, 20);
            this.dACTime.Text = "Average Temp";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label12.Location = new System.Drawing.Point(3, 144);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(124, 20);
            this.label12.Text = "AC Connect (min)";
            // 
            // dAvgTemp
            // 
            this.dAvgTemp.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dAvgTemp.Location = new System.Drawing.Point(133, 124);
            this.dAvgTemp.Name = "dAvgTemp";
            this.dAvgTemp.Size = new System.Drawing.Size(100, 20);
            this.dAvgTemp.Text = "Average Temp";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(3, 124);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(124, 20);
            this.label10.Text = "Average Temp";
            // 
            // dBattPeak
            // 
            this.dBattPeak.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dBattPeak.Location = new System.Drawing.Point(133, 104);
            this.dBattPeak.Name = "dBattPeak";
            this.dBattPeak.Size = new System.Drawing.Size(100, 20);
            this.dBattPeak.Text = "Peak Batt Temp";
            // 
            // dTotPowerW
            // 
            this.dTotPowerW.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dTotPowerW.Location = new System.Drawing.Point(133, 84);
            this.dTotPowerW.Name = "dTotPowerW";
            this.dTotPowerW.Size = new System.Drawing.Size(100, 20);
            this.dTotPowerW.Text = "Total Power (W)";
            // 
            // dPowerMAH
            // 
            this.dPowerMAH.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dPowerMAH.Location = new System.Drawing.Point(133, 64);
            this.dPowerMAH.Name = "dPowerMAH";
            this.dPowerMAH.Size = new System.Drawing.Size(100, 20);
            this.dPowerMAH.Text = "Total Power";
            // 
            // dAvgCurr
            // 
            this.dAvgCurr.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dAvgCurr.Location = new System.Drawing.Point(133, 44);
            this.dAvgCurr.Name = "dAvgCurr";
            this.dAvgCurr.Size = new System.Drawing.Size(100, 20);
            this.dAvgCurr.Text = "Average Current";
            // 
            // dPeakCurr
            // 
            this.dPeakCurr.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dPeakCurr.Location = new System.Drawing.Point(133, 24);
            this.dPeakCurr.Name = "dPeakCurr";
            this.dPeakCurr.Size = new System.Drawing.Size(100, 20);
            this.dPeakCurr.Text = "PeakCurrent";
            // 
            // dSignal
            // 
            this.dSignal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dSignal.Location = new System.Drawing.Point(133, 4);
            this.dSignal.Name = "dSignal";
            this.dSignal.Size = new System.Drawing.Size(100, 20);
            this.dSignal.Text = "Signal";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(3, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(124, 20);
            this.label3.Text = "Peak Batt Temp";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(3, 84);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(124, 20);
            this.label4.Text = "Total Power (W)";
            // 
            // tCurrent
            // 
            this.tCurrent.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.tCurrent.Location = new System.Drawing.Point(3, 64);
            this.tCurrent.Name = "tCurrent";
            this.tCurrent.Size = new System.Drawing.Size(124, 20);
            this.tCurrent.Text = "Total Power( mAH)";
            // 
            // ACurrent
            // 
            this.ACurrent.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.ACurrent.Location = new System.Drawing.Point(3, 44);
            this.ACurrent.Name = "ACurrent";
            this.ACurrent.Size = new System.Drawing.Size(124, 20);
            this.ACurrent.Text = "Average Current";
            // 
            // PCurrent
            // 
            this.PCurrent.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.PCurrent.Location = new System.Drawing.Point(3, 24);
            this.PCurrent.Name = "PCurrent";
            this.PCurrent.Size = new System.Drawing.Size(124, 20);
            this.PCurrent.Text = "PeakCurrent";
            // 
            // txtSignal
            // 
            this.txtSignal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtSignal.Location = new System.Drawing.Point(3, 4);
            this.txtSignal.Name = "txtSignal";
            this.txtSignal.Size = new System.Drawing.Size(124, 20);
            this.txtSignal.Text = "Signal";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtKeepAlive);
            this.tabPage2.Controls.Add(this.label18);
            this.tabPage2.Controls.Add(this.txtKANum);
            this.tabPage2.Controls.Add(this.label17);
            this.tabPage2.Controls.Add(this.label16);
            this.tabPage2.Controls.Add(this.txtPhoneNum);
            this.tabPage2.Controls.Add(this.label15);
            this.tabPage2.Controls.Add(this.txtDnldURL);
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(232, 238);
            this.tabPage2.Text = "Test Config";
            // 
            // txtKeepAlive
            // 
            this.txtKeepAlive.Location = new System.Drawing.Point(177, 186);
            this.txtKeepAlive.Name = "txtKeepAlive";
            this.txtKeepAlive.Size = new System.Drawing.Size(22, 22);
            this.txtKeepAlive.TabIndex = 10;
            this.txtKeepAlive.Text = "15";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(14, 188);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(157, 20);
            this.label18.Text = "Keep Alive Frequency (S)";
            // 
            // txtKANum
            // 
            this.txtKANum.Location = new System.Drawing.Point(15, 154);
            this.txtKANum.Name = "txtKANum";
            this.txtKANum.Size = new System.Drawing.Size(218, 22);
            this.txtKANum.TabIndex = 8;
            this.txtKANum.Text = "368";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(14, 131);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(219, 20);
            this.label17.Text = "Number to Dial to keep Call Active";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(7, 70);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(192, 21);
            this.label16.Text = "Telephone Number to Call";
            // 
            // txtPhoneNum
            // 
            this.txtPhoneNum.Location = new System.Drawing.Point(12, 94);
            this.txtPhoneNum.Name = "txtPhoneNum";
            this.txtPhoneNum.Size = new System.Drawing.Size(221, 22);
            this.txtPhoneNum.TabIndex = 2;
            this.txtPhoneNum.Text = "5550100123";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(12, 6);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(131, 20);
            this.label15.Text = "File Download URL";
            // 
            // txtDnldURL
            // 
            this.txtDnldURL.Location = new System.Drawing.Point(7, 29);
            this.txtDnldURL.Name = "txtDnldURL";
            this.txtDnldURL.Size = new System.Drawing.Size(226, 22);
            this.txtDnldURL.TabIndex = 0;
            this.txtDnldURL.Text = "http://ardownload.adobe.com/pub/adobe/reader/win/9.x/9.0/enu/AdbeRdr90_en_US.exe";
            // 
            // PowerKeepAlive
            // 
            this.PowerKeepAlive.Interval = 3000;
            this.PowerKeepAlive.Tick += new System.EventHandler(this.PowerKeepAlive_Tick);
            // 
            // PhoneKeepAlive
            // 
            this.PhoneKeepAlive.Tick += new System.EventHandler(this.PhoneKeepAlive_Tick);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // dnldTimer
            // 
            this.dnldTimer.Tick += new System.EventHandler(this.dnldTimer_Tick);
            // 
            // PhonecallTimer
            // 
            this.PhonecallTimer.Tick += new System.EventHandler(this.PhonecallTimer_Tick);
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Form2";
            this.Text = "Benchmark Test v";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form2_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label tCurrent;
        private System.Windows.Forms.Label ACurrent;
        private System.Windows.Forms.Label PCurrent;
        private System.Windows.Forms.Label txtSignal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label dBattPeak;
        private System.Windows.Forms.Label dTotPowerW;
        private System.Windows.Forms.Label dPowerMAH;
        private System.Windows.Forms.Label dAvgCurr;
        private System.Windows.Forms.Label dPeakCurr;
        private System.Windows.Forms.Label dSignal;
        private System.Windows.Forms.Label dAvgTemp;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label dChgTime;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label dACTime;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtPhoneNum;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtDnldURL;
        private System.Windows.Forms.TextBox txtKeepAlive;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtKANum;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Timer PowerKeepAlive;
        private System.Windows.Forms.Timer PhoneKeepAlive;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer dnldTimer;
        private System.Windows.Forms.Timer PhonecallTimer;
        public System.Windows.Forms.ProgressBar Pbar1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SaveFileDialog ReportSaveDialog;
    }
}
