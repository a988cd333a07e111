/*
 * Reads the executable's connection string and appSettings entries into private fields, then
 * exposes them through underscore-prefixed properties. Every field initializer runs when an
 * AppConfig is constructed, so each instance holds a snapshot of the settings as loaded at that
 * moment. Properties with a setter change the in-memory field and also write the new value back to
 * the configuration file on disk, so the change survives a restart. Properties without a setter
 * can only be changed by editing the file. The numeric field lengths are parsed once, during
 * construction.
 */
using System;
using System.Configuration;
using System.Data.SQLite;

namespace BusinessLogic.HelperClasses
{
    /// <summary>
    /// Nothing here is static, so each instance keeps its own snapshot, and two instances can
    /// disagree after one of them is changed through a setter.
    /// </summary>
    public class AppConfig
    {
        #region Polja u konfiguracionoj datoteci

        /// <summary>
        /// The ConnectionStrings indexer returns a ConnectionStringSettings object, so
        /// Convert.ToString goes through its ToString and yields the connection string text. If the
        /// "ConnectionString" entry is missing, the indexer returns null and
        /// Convert.ToString(object) turns that into an empty string rather than null.
        /// </summary>
        private string connString = Convert.ToString(ConfigurationManager.ConnectionStrings["ConnectionString"]);
        /// <summary>
        /// AppSettings returns a string, so this overload of Convert.ToString passes it through
        /// unchanged. A missing key therefore leaves the field null, unlike connString above, and
        /// the same holds for every string field below.
        /// </summary>
        private string LocalDBName = Convert.ToString(ConfigurationManager.AppSettings["LocalDBName"]);
        private string OutFileNameOnTerminal = Convert.ToString(ConfigurationManager.AppSettings["OutFileNameOnTerminal"]);
        /// <summary>
        /// Read from the "InFileNameOnTerminal" key even though the field name differs;
        /// _IndbNameOnTerminal exposes it.
        /// </summary>
        private string IndbOnTerminalName = Convert.ToString(ConfigurationManager.AppSettings["InFileNameOnTerminal"]);
        private string LogPath = Convert.ToString(ConfigurationManager.AppSettings["LogPath"]);
        /// <summary>
        /// The ASCII, HEX and type delimiter settings are kept as three separate strings; this
        /// class does not choose between them, it only stores and persists each one.
        /// </summary>
        private string outdelimiterASCII = Convert.ToString(ConfigurationManager.AppSettings["OutDelimiterASCII"]);
        private string outdelimiterHEX = Convert.ToString(ConfigurationManager.AppSettings["OutDelimiterHEX"]);
        private string outdelimiterType = Convert.ToString(ConfigurationManager.AppSettings["OutdelimiterType"]);
        private string ImportFileDelimiter = Convert.ToString(ConfigurationManager.AppSettings["ImportFileDelimiter"]);
        private string createTable = Convert.ToString(ConfigurationManager.AppSettings["CreateTable"]);
        private string createIndex = Convert.ToString(ConfigurationManager.AppSettings["CreateIndex"]);
        private string selectDataForExport = Convert.ToString(ConfigurationManager.AppSettings["SelectForExport"]);
        private string ExportASCIIFileCreateMode = Convert.ToString(ConfigurationManager.AppSettings["ExportASCIIFileCreateMode"]);
        private string CreateBackupFile = Convert.ToString(ConfigurationManager.AppSettings["CreateBackupFile"]);
        private string ImportASCIIfile = Convert.ToString(ConfigurationManager.AppSettings["ImportASCIIfile"]);
        private string ExportASCIIfile = Convert.ToString(ConfigurationManager.AppSettings["ExportASCIIfile"]);
        private string AutomaticFileDelOnTerminal = Convert.ToString(ConfigurationManager.AppSettings["AutomaticFileDelOnTerminal"]);
        private string WorkingMode = Convert.ToString(ConfigurationManager.AppSettings["WorkingMode"]);
        private string ConvertDecimalPointTo = Convert.ToString(ConfigurationManager.AppSettings["ConvertDecimalPointTo"]);
        private string FormulaLegacy = Convert.ToString(ConfigurationManager.AppSettings["FormulaLegacy"]);
        private string FastImportString = Convert.ToString(ConfigurationManager.AppSettings["FastImportString"]);
        /// <summary>
        /// Convert.ToInt32 on a string returns 0 for a missing key and throws FormatException for
        /// non-numeric text, or OverflowException beyond the Int32 range. Because these are field
        /// initializers, such an exception comes out of the AppConfig constructor. For example,
        /// BarcodeFieldLen="13" yields 13, and an absent entry yields 0.
        /// </summary>
        private int BarcodeFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["BarcodeFieldLen"]);
        private int KolicinaFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["KolicinaFieldLen"]);
        private int NazivFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["NazivFieldLen"]);
        private int CijenaFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["CijenaFieldLen"]);
        private int SifraFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["SifraFieldLen"]);
        private int ZalihaFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["ZalihaFieldLen"]);
        private int JedinicaMjereFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["JedinicaMjereFieldLen"]);
        private int BatchFieldLen = Convert.ToInt32(ConfigurationManager.AppSettings["BatchFieldLen"]);
        private string CijenaBezDecTocke = Convert.ToString(ConfigurationManager.AppSettings["CijenaBezDecTocke"]);
        /// <summary>
        /// Kept as text; the property below returns it exactly as stored, with no check that it
        /// names a valid code page.
        /// </summary>
        private string CodePage = Convert.ToString(ConfigurationManager.AppSettings["CodePage"]);

        #endregion

        #region Javni podatci properties

        /// <summary>
        /// Read-write; its setter shows the pattern that every writable property in this class
        /// repeats.
        /// </summary>
        public string _CodePage
        {
            get
            {
                return CodePage;
            }
            set
            {
                // The field is assigned before the file is opened, so if opening or saving throws,
                // this instance already reports the new value while the file still holds the old
                // one.
                CodePage = value;
                // Opens the configuration file that belongs to the running executable, not a
                // per-user file, so the change applies to that whole installation and needs write
                // access to the file.
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Settings["CodePage"] returns null when the key is absent from the file, so the
                // key must already exist there; this setter only updates values and never adds
                // keys.
                configuration.AppSettings.Settings["CodePage"].Value = value;
                // Save writes the configuration back to disk but does not refresh the section that
                // ConfigurationManager has already cached. AppConfig instances created later in
                // the same process can therefore still read the earlier value.
                configuration.Save();
            }
        }
        /// <summary>
        /// Getter only: the length comes from the configuration file and cannot be changed at run
        /// time through this class.
        /// </summary>
        public int _KolicinaFieldLen
        {
            get
            {
                return KolicinaFieldLen;
            }
        }
        public string _CijenaBezDecTocke
        {
            get
            {
                return CijenaBezDecTocke;
            }
        }
        public int _BatchFieldLen
        {
            get
            {
                return BatchFieldLen;
            }
        }
        public int _JedinicaMjereFieldLen
        {
            get
            {
                return JedinicaMjereFieldLen;
            }
        }
        public int _ZalihaFieldLen
        {
            get
            {
                return ZalihaFieldLen;
            }
        }
        public int _SifraFieldLen
        {
            get
            {
                return SifraFieldLen;
            }
        }
        public int _CijenaFieldLen
        {
            get
            {
                return CijenaFieldLen;
            }
        }
        public int _NazivFieldLen
        {
            get
            {
                return NazivFieldLen;
            }
        }
        public int _BarcodeFieldLen
        {
            get
            {
                return BarcodeFieldLen;
            }
        }
        public string _FastImportString
        {
            get
            {
                return FastImportString;
            }
        }
        /// <summary>
        /// Works like _CodePage; assigning a value persists it under the "FormulaLegacy" key.
        /// </summary>
        public string _FormulaLegacy
        {
            get
            {
                return FormulaLegacy;
            }
            set
            {
                FormulaLegacy = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["FormulaLegacy"].Value = value;
                configuration.Save();
            }

        }
        /// <summary>
        /// Returns the raw setting; this class applies no decimal-point conversion itself.
        /// </summary>
        public string _ConvertDecimalPointTo
        {
            get
            {
                return ConvertDecimalPointTo;
            }
        }
        /// <summary>
        /// Writes under "CreateBackupFile"; any string is accepted and stored as given, with no
        /// check against allowed values.
        /// </summary>
        public string _CreateBackupFile
        {
            get
            {
                return CreateBackupFile;
            }
            set
            {
                CreateBackupFile = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["CreateBackupFile"].Value = value;
                configuration.Save();
            }
        }
        public string _ExportASCIIFileCreateMode
        {
            get
            {
                return ExportASCIIFileCreateMode;
            }
            set
            {
                ExportASCIIFileCreateMode = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["ExportASCIIFileCreateMode"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Returns the text taken from the "ConnectionString" entry, which is empty rather than
        /// null when the entry is missing.
        /// </summary>
        public string _connString
        {
            get
            {
                return connString;
            }
        }
        /// <summary>
        /// The setter writes the "OutFileNameOnTerminal" key, the same key the field was read from.
        /// </summary>
        public string _OutFileNameOnTerminal
        {
            get
            { return OutFileNameOnTerminal; }
            set
            {
                OutFileNameOnTerminal = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["OutFileNameOnTerminal"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Exposes the value of the "InFileNameOnTerminal" key; unlike the out file name, it has no
        /// setter.
        /// </summary>
        public string _IndbNameOnTerminal
        {
            get
            { return IndbOnTerminalName; }
        }
        /// <summary>
        /// Read-only; taken from the "LocalDBName" key at construction.
        /// </summary>
        public string _localDBName { get { return LocalDBName; } }
        /// <summary>
        /// The new path is stored in the field and the file, but any caller that already read
        /// _LogPath keeps its own copy of the old string.
        /// </summary>
        public string _LogPath
        {
            get
            {
                return LogPath;
            }
            set
            {
                LogPath = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["LogPath"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Persists the ASCII delimiter the same way _CodePage persists its value.
        /// </summary>
        public string _outdelimiterASCII
        {
            get
            {
                return outdelimiterASCII;
            }
            set
            {
                outdelimiterASCII = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["OutdelimiterASCII"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Persists the HEX delimiter text without checking that it is valid hexadecimal.
        /// </summary>
        public string _outdelimiterHEX
        {
            get
            { return outdelimiterHEX; }
            set
            {
                outdelimiterHEX = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                configuration.AppSettings.Settings["OutdelimiterHEX"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Stores the delimiter type as plain text; nothing here links it to the ASCII or HEX
        /// value.
        /// </summary>
        public string _outdelimiterType
        {
            get
            { return outdelimiterType; }
            set
            {
                outdelimiterType = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["OutdelimiterType"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// The import delimiter is independent of the three output delimiter settings, so changing
        /// one does not touch the others.
        /// </summary>
        public string _ImportFileDelimiter
        {
            get
            {
                return ImportFileDelimiter;
            }
            set
            {
                ImportFileDelimiter = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["ImportFileDelimiter"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// These three settings are read-only text, returned exactly as read. Changing them
        /// requires editing the file and creating a new instance.
        /// </summary>
        public string _createTable { get { return createTable; } }
        public string _createIndex { get { return createIndex; } }
        public string _selectDataForExport { get { return selectDataForExport; } }
        /// <summary>
        /// Persists under "ImportASCIIfile" in the same way as the other setters.
        /// </summary>
        public string _ImportASCIIfile
        {
            get
            {
                return ImportASCIIfile;
            }
            set
            {
                ImportASCIIfile = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["ImportASCIIfile"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Persists under "ExportASCIIfile" in the same way as the other setters.
        /// </summary>
        public string _ExportASCIIfile { get { return ExportASCIIfile; }
            set
            {
                ExportASCIIfile = value;                
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["ExportASCIIfile"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Stored as text; this class does not interpret it as a boolean, so callers decide which
        /// strings mean enabled.
        /// </summary>
        public string _AutomaticFileDelOnTerminal
        {
            get
            {
                return AutomaticFileDelOnTerminal;
            }
            set
            {
                AutomaticFileDelOnTerminal = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["AutomaticFileDelOnTerminal"].Value = value;
                configuration.Save();
            }
        }
        /// <summary>
        /// Any string is saved as the working mode; no set of allowed modes is enforced here.
        /// </summary>
        public string _WorkingMode
        {
            get
            {
                return WorkingMode;
            }
            set
            {
                WorkingMode = value;
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                configuration.AppSettings.Settings["WorkingMode"].Value = value;
                // As with every setter, each assignment reopens and saves the whole file, so
                // setting several properties in a row writes the file once per property.
                configuration.Save();
            }
        }
        #endregion
    }
}
