/*
 * A Windows Forms control that reads the device's power status and draws it as a filled bar with a
 * short label. A 20-second timer, and one direct call from the constructor, run timer_Tick, which
 * calls Check and then invalidates the control. Check samples the battery percentage fifteen times
 * through a native call, then stores the average in currentValue and the label in progBarText.
 * OnPaint draws a border, a fill sized from currentValue, and the label. When the control is not
 * in runtime mode, or is in design mode, a tick disables the timer instead of reading.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

namespace Misafen.Controls
{
    public class BatteryStatusBar : System.Windows.Forms.Control
    {
        /// <summary>
        /// Fields are laid out in declaration order, and Check passes Marshal.SizeOf of this struct
        /// as the length argument, so the native call fills it in place.
        /// </summary>
        public struct PowerStatus
        {
            public ACLineStatus ACLineStatus;
            public BatteryFlag BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public int BatteryLifetime;
            public int BatteryFullLifetime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public int BackupBatteryLifetime;
            public int BackupBatteryFullLifetime;
            public int BatteryVoltage;
            public int BatteryCurrent;
            public int BatteryAverageCurrent;
            public int BatteryAverageInterval;
            public int BatterymAHourConsumed;
            public int BatteryTemperature;
            public int BackupBatteryVoltage;
            public byte BatteryChemistry;
        }

        public enum ACLineStatus : byte
        {
            Offline = 0x00,
            Online = 0x01,
            Unknown = 0xFF,
        }

        public enum BatteryFlag : byte
        {
            Low = 0x02,
            Critical = 0x04,
            Charging = 0x08,
            High = 0x01,
            NoBattery = 0x80,
            Unknown = 0xFF,
        }

        /// <summary>
        /// Check treats a zero return from this call as a failed read.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetSystemPowerStatusEx2", SetLastError = true)]
        private static extern Int32 GetSystemPowerStatus(ref PowerStatus powerStatus, Int32 length, bool update);

        private System.Windows.Forms.Timer timer;
        private int batteryAlert = 10;
        private Color bateryAlertColor = Color.Red;
        private Color borderColor = Color.Black;
        private Color valColor = Color.Blue;
        /// <summary>
        /// Percentage used for the bar fill; Check keeps it in 0 to 100 for normal readings.
        /// </summary>
        private int currentValue = 30;
        private string progBarText = string.Empty;
        private string notRead = "Not read";

        public BatteryStatusBar()
        {
            this.Width = 100;
            this.Height = 18;
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 20000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            // Reads once right away, so the bar has data before the first 20-second tick.
            this.timer_Tick(null, null);
        }

        public bool Check()
        {
            PowerStatus status = new PowerStatus();
            ACLineStatus firstStatus = ACLineStatus.Offline;
            int iCount = 0;

            // Adds up fifteen readings, with a 15 ms pause before each one after the first. Only
            // the first reading's AC status is kept. For example, fifteen readings of 80 sum to
            // 1200, and 1200 / 15 gives 80, shown as "80%".
            for (int n = 0; n < 15; n++)
            {
                if (n > 0)
                    Thread.Sleep(15);

                Int32 c;
                try
                {
                    c = GetSystemPowerStatus(ref status, Marshal.SizeOf(status), true);
                }
                catch
                {
                    // An exception from the native call counts as a failed read, so the tick shows
                    // the "Not read" text.
                    return false;
                }

                if( c == 0 )
                    return false;

                if (n == 0) firstStatus = status.ACLineStatus;

                iCount += status.BatteryLifePercent;
            }

            // AC power replaces the percentage in the label. A zero sum leaves the label empty,
            // and the bar is drawn with no fill.
            if (firstStatus == ACLineStatus.Online)
                progBarText = "AC";
            else if (iCount > 0)
                progBarText = (iCount / 15).ToString() + "%";
            else
                progBarText = string.Empty;

            currentValue = iCount / 15;

            // A byte reading above 100 pushes the average out of range: fifteen readings of 255
            // average to 255, and the label becomes "Error".
            if (currentValue < 0 || currentValue > 100) progBarText = "Error";

            return true;
        }

        private void InitializeComponent()
        { 
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Width < 1 || this.Height < 1) return;

            // Shows placeholder text in the designer in place of the failed-read text.
            if (this.progBarText == this.notRead && VisualPresentation.IsInDesignMode(this))
                this.progBarText = "Design";

            // OnPaintBackground does nothing, so this Clear is the only background erase.
            pe.Graphics.Clear(this.BackColor);
        
            using (Pen p = new Pen(this.borderColor))
                pe.Graphics.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);

            // The fill width scales with currentValue; at a width of 100 and a value of 30, it is
            // 30 pixels.
            using (SolidBrush b = new SolidBrush(this.valColor))
                pe.Graphics.FillRectangle(b, 1, 1, this.Width * currentValue / 100, this.Height - 2 );

            if (this.progBarText != string.Empty)
            {
                using (Font font = new Font("Tahoma", 9, FontStyle.Bold))
                using (SolidBrush b = new SolidBrush(this.BorderColor))
                    pe.Graphics.DrawString(progBarText, font, b, 1, 0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer stops with the control
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnResize(EventArgs e)
        {
            int minRatio = 5;

            // Keeps the width at least five times the height, using integer division. A 100 × 30
            // control gives 100 / 30 = 3, so the height becomes 20.
            if (this.Width > 0 && this.Height > 0 && this.Width / this.Height < minRatio)
                this.Height = this.Width / minRatio;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stops polling in the designer, so no native calls run there.
            if (!VisualPresentation.IsInRuntimeMode(this) || VisualPresentation.IsInDesignMode(this))
            {
                timer.Enabled = false;
                return;
            }

            if (!this.Check())
                progBarText = notRead;

            this.Invalidate();
        }

        public Color BackgroundColor
        {
            set { this.BackColor = value; }
            get { return this.BackColor; }
        }

        public int BatteryAlert
        {
            set { batteryAlert = value; }
            get { return batteryAlert; }
        }

        public Color BatteryAlertColor
        {
            set { bateryAlertColor = value; }
            get { return bateryAlertColor; }
        }

        public Color BorderColor
        {
            // Only this setter repaints at once; the other colour setters take effect at the next
            // paint.
            set { borderColor = value; this.Invalidate(); }
            get { return borderColor; }
        }

        public Color ValueColor
        {
            set { valColor = value; }
            get { return valColor; }
        }
    }
}
