using System;
using System.IO;
using System.Windows.Forms;
using Misafen.Configuration;
using Misafen.Log;

namespace Inventory
{
    /// <summary>
    /// Start of the handheld program: the log, the two settings files beside the program, the
    /// device, then counting (frmInventura2) until the exit dialog (frmExit) is answered with OK.
    /// </summary>
    public class Program
    {
        #region Set Variables
        public static Postavke setPostavke = new Postavke();
        public static FileSys setfileSistemDef = new FileSys();
        public static MISAFEN.DatalogicWC50.DatalogicWC50 myDevice;
        #endregion

        [STAThread]
        static void Main()
        {
            string sPath = AppDomain.CurrentDomain.BaseDirectory;
            Log.MultiSession = true;
            Log.AttachLogger(new TextLogger(Path.Combine(sPath, "Inventory.log")));

            // A missing or unreadable file keeps the defaults
            object oPostavke = XMLSerializerObject.Load(setPostavke, Path.Combine(sPath, "Postavke.xml"));
            if (oPostavke != null)
                setPostavke = (Postavke)oPostavke;
            object oFileSys = XMLSerializerObject.Load(setfileSistemDef, Path.Combine(sPath, "FileSys.xml"));
            if (oFileSys != null)
                setfileSistemDef = (FileSys)oFileSys;

            myDevice = new MISAFEN.DatalogicWC50.DatalogicWC50();

            do
            {
                using (frmInventura2 frm = new frmInventura2())
                {
                    frm.ShowDialog();
                }
            }
            while (!IzlazPotvrden());
            Log.Close(true);
        }

        private static bool IzlazPotvrden()
        {
            using (frmExit frm = new frmExit())
            {
                return frm.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
