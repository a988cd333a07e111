/*
 * Reads the serial number, battery level and AC status through the datalogic.device Device,
 * BatteryMonitor and Battery objects, and shows or hides the on-screen keyboard through a coredll
 * import. Each getter queries the device anew on every call, stores the result in a field and
 * returns it. ShowStatusLine builds on GetBattStat to produce a one-line time and battery text.
 */
using System;
using System.Runtime.InteropServices;
using datalogic.device;
using System.Globalization;

namespace MISAFEN.DatalogicWC50
{
    public class DatalogicWC50
    {
        private string m_strSerial = "";
        private int m_iBattLife;
        private Boolean m_OnACPower;

        private datalogic.device.Device device1 = new datalogic.device.Device();
        private datalogic.device.BatteryMonitor batteryMonitor1 = new datalogic.device.BatteryMonitor();
        private datalogic.device.Battery battery1 = new datalogic.device.Battery();

        /// <summary>
        /// The attribute applies to the extern declaration below despite the comment between them;
        /// coredll.dll is the Windows CE system library.
        /// </summary>
        [DllImport("coredll.dll")]

        // turns on onscreen keyboard
        public static extern void SipShowIM(UInt32 dwFlag);

        public DatalogicWC50()
        {
        }

        //method to return Serial Number
        public string GetSerial()
        {
            String strSerial;
            device1.GetSerialNumber(out strSerial);
            m_strSerial = strSerial;
            return m_strSerial;
        }
        public int GetBattStat()
        {
            int iBattLife = 0;
            Boolean bOnACPower = false;
            // Both ref values are filled, but only the level is kept; the AC flag from this call
            // is discarded.
            batteryMonitor1.GetBatteryLevel(ref iBattLife, ref bOnACPower);
            m_iBattLife = iBattLife;
            return m_iBattLife;
        }
        public Boolean GetACStat()
        {
            m_OnACPower = false;
            int lifeBatt = 0;
            Boolean bOnACPower = false;
            // The result stays false unless this call reports AC power.
            battery1.GetBatteryLevel(ref lifeBatt, ref bOnACPower);
            if (bOnACPower == true)
            {
                m_OnACPower = true;
                return m_OnACPower;
            }
            else
            {
                return m_OnACPower;
            }
        }

        public string ShowStatusLine()
        {
            DateTime now = DateTime.Now;
            string sStatus = null;
            // The false argument ignores user culture overrides, so "G" always gives the de-DE
            // form dd.MM.yyyy HH:mm:ss followed by the battery percentage.
            CultureInfo ci = new CultureInfo("de-DE", false);
            DateTimeFormatInfo dt = ci.DateTimeFormat;
            sStatus = now.ToString("G", dt) + "  " + "Baterija: " + this.GetBattStat().ToString() + "%";
            return sStatus;
        }

        public void SIPShowKeyboard()
        {
            // Flag 1 shows the input panel; SIPHideKeyboard passes 0 to hide it.
            SipShowIM(1);
        }
        public void SIPHideKeyboard()
        {
            SipShowIM(0);
        }
    }
}
