/*
 * A serializable settings holder in which each private field is read and written through a public
 * get/set property that stores any value as given, with no check or conversion. Strings with an
 * initializer start empty, two have no initializer and stay null until set, the int fields start
 * at 0, reversedInput starts true and cRMDatabaseDate starts at DateTime.MinValue.
 */
using System;

namespace Misafen.Configuration
{
   [Serializable]
    public class Aplikacija
    {
        private string version = "";
        private int timeZoneAdd;
        /// <summary>
        /// No initializer here or on exitPass, so both read as null until assigned, unlike wSPass
        /// and the other strings, which start empty.
        /// </summary>
        private string postavkeFormPass;
        private string exitPass;
        private string wSPass = "";
        private string terminalID = "";
        private bool pStaroStanje;
        private string printerIP = "";
        private string printerPort = "";
        private string aPSSID = "";
        private string printerSSID = "";
        private string hTTPSDFAddress = "";
        /// <summary>
        /// This is the only bool that starts true; pStaroStanje starts false.
        /// </summary>
        private bool reversedInput = true;
        /// <summary>
        /// Reads return DateTime.MinValue until a value is assigned, so a caller can compare
        /// against MinValue to tell that no date has been set.
        /// </summary>
        private DateTime cRMDatabaseDate = DateTime.MinValue;
        /// <summary>
        /// These four int fields start at 0, and their properties accept any int, negative or
        /// large, without a range check.
        /// </summary>
        private int _workWithDB = 0;
        private int _AllowNewArticle = 0;
        private int _SumQnty = 0;
        private int _AllowQntyEntry = 0;
        private string lastSelectedSkladiste = ""; 

        /// <summary>
        /// Does nothing beyond the field initializers, which run before this body.
        /// </summary>
        public Aplikacija()
        {

        }

        public DateTime CRMDatabaseDate
        {
            get { return cRMDatabaseDate; }
            set { cRMDatabaseDate = value; }
        }

        public int AllowQntyEntry
        {
            get { return _AllowQntyEntry; }
            set { _AllowQntyEntry = value; }
        }

        public string LastSelectedSkladiste
        {
            get { return lastSelectedSkladiste; }
            set { lastSelectedSkladiste = value; }
        }

        public string ExitPass
        {
            get { return exitPass; }
            set { exitPass = value; }
        }

        public bool ReversedInput
        {
            get { return reversedInput; }
            set { reversedInput = value; }
        }

        public string HTTPSDFAddress
        {
            get { return hTTPSDFAddress; }
            set { hTTPSDFAddress = value; }
        }

        public string APSSID
        {
            get { return aPSSID; }
            set { aPSSID = value; }
        }

        public string PrinterSSID
        {
            get { return printerSSID; }
            set { printerSSID = value; }
        }

        public string PrinterPort
        {
            get { return printerPort; }
            set { printerPort = value; }
        }

        public string PrinterIP
        {
            get { return printerIP; }
            set { printerIP = value; }
        }

        public bool PStaroStanje
        {
            get { return pStaroStanje; }
            set { pStaroStanje = value; }
        }

        public string TerminalID
        {
            get { return terminalID; }
            set { terminalID = value; }
        }


        public string PostavkeFormPass
        {
            get { return postavkeFormPass; }
            set { postavkeFormPass = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        public int TimeZoneAdd
        {
            get { return timeZoneAdd; }
            set { timeZoneAdd = value; }
        }

        public string WSPass
        {
            get { return wSPass; }
            set { wSPass = value; }
        }

        public int WorkWithDB
        {
            get { return _workWithDB; }
            set { _workWithDB = value; }

        }

        public int AllowNewArticle
        {
            get { return _AllowNewArticle; }
            set { _AllowNewArticle = value; }
        }
        public int SumQnty
        {
            get { return _SumQnty; }
            set { _SumQnty = value; }
        }
    }
}
