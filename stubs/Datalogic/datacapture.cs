// Stand-in for the Datalogic SDK's datalogic.datacapture (the handheld's laser scanner), so that
// Inventory runs off the device. A scan is a line added to the text file that the environment
// variable LASER_INPUT names: while ScannerEnabled is true, each new line is raised as one
// GoodReadEvent on the UI thread, with BarcodeDataAsText set to it. Lines added while the scanner
// is disabled are not read.
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace datalogic.datacapture
{
    public class ScannerEngine : Component
    {
        public delegate void LaserEventHandler(ScannerEngine sender);

        public event LaserEventHandler GoodReadEvent;

        public string BarcodeDataAsText { get; protected set; }

        protected void RaiseGoodRead(string sBarcode)
        {
            BarcodeDataAsText = sBarcode;
            if (GoodReadEvent != null)
                GoodReadEvent(this);
        }
    }

    public class Laser : ScannerEngine
    {
        #region Set Variables
        private readonly string sInputFile = Environment.GetEnvironmentVariable("LASER_INPUT");
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private long nPozicija;
        private bool bCitam;
        #endregion

        public Laser()
        {
            if (!String.IsNullOrEmpty(sInputFile) && File.Exists(sInputFile))
                nPozicija = new FileInfo(sInputFile).Length;
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = !String.IsNullOrEmpty(sInputFile);
        }

        public bool ApplyDesignTimeConfiguration { get; set; }

        public bool ScannerEnabled { get; set; }

        public int ScanTimeout { get; set; }

        public void DeInit()
        {
            timer.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }

        // Reads the whole lines added since the last tick
        private void timer_Tick(object sender, EventArgs e)
        {
            // A handler that shows a message box lets the timer tick again inside it
            if (bCitam || !File.Exists(sInputFile))
                return;
            bCitam = true;
            try
            {
                string sNovo;
                using (FileStream fs = new FileStream(sInputFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fs.Length < nPozicija)
                        nPozicija = 0;
                    fs.Seek(nPozicija, SeekOrigin.Begin);
                    byte[] buffer = new byte[fs.Length - nPozicija];
                    int nProcitano = fs.Read(buffer, 0, buffer.Length);
                    int nKraj = nProcitano > 0 ? Array.LastIndexOf(buffer, (byte)'\n', nProcitano - 1) : -1;
                    if (nKraj < 0)
                        return;
                    nPozicija += nKraj + 1;
                    sNovo = Encoding.UTF8.GetString(buffer, 0, nKraj);
                }
                foreach (string sLinija in sNovo.Split('\n'))
                {
                    string sBarcode = sLinija.TrimEnd('\r');
                    if (ScannerEnabled && sBarcode.Length > 0)
                        RaiseGoodRead(sBarcode);
                }
            }
            finally
            {
                bCitam = false;
            }
        }
    }
}
