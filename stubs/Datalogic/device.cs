// Stand-in for the Datalogic SDK's datalogic.device (the handheld's serial number and battery),
// so that Inventory runs off the device: the serial is this machine's id, and the battery is
// reported as on AC at 100 %.
using System;
using System.IO;

namespace datalogic.device
{
    public class Device
    {
        public bool GetSerialNumber(out string sSerial)
        {
            sSerial = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            return true;
        }
    }

    public class BatteryMonitor
    {
        public bool GetBatteryLevel(ref int iBattLife, ref bool bOnACPower)
        {
            iBattLife = 100;
            bOnACPower = true;
            return true;
        }
    }

    public class Battery : BatteryMonitor
    {
    }
}
