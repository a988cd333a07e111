namespace Misafen.Device
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    using NS = Misafen;
    using CO = Misafen.Common.MBox;
    using SCG = System.Collections.Generic;
    using NT = System.Net.Dns;
	using NE = System.Net.Sockets;

    //==========================================================================================

    public sealed class Core
    {
        #region SystemInfo Class
        /// <summary>
        /// Processor architecture constants
        /// </summary>
        public enum ProcessorArchitecture : short
        {
            /// <summary>
            /// Unknown architecture
            /// </summary>
            Unknown = -1,
            /// <summary>
            /// Intel architecture
            /// </summary>
            Intel = 0,
            /// <summary>
            /// MIPS architecture
            /// </summary>
            MIPS = 1,
            /// <summary>
            /// Alpha architecture
            /// </summary>
            Alpha = 2,
            /// <summary>
            /// PowerPC architecture
            /// </summary>
            PPC = 3,
            SHX = 4,
            /// <summary>
            /// ARM architecture
            /// </summary>
            ARM = 5,
            IA64 = 6,
            Alpha64 = 7
        } // ProcessorArchitecture

        /// <summary>
        /// Processor type constants
        /// </summary>
        public enum ProcessorType
        {
            /// <summary>
            /// No type processor
            /// </summary>
            None = 0,
            /// <summary>
            /// Alpha 21064 processor
            /// </summary>
            Alpha_21064 = 21064,
            /// <summary>
            /// Intel 386 processor
            /// </summary>
            Intel_386 = 386,
            /// <summary>
            /// Intel 486 processor
            /// </summary>
            Intel_486 = 486,
            /// <summary>
            /// Intel Pentium processor
            /// </summary>
            Intel_Pentium = 586,
            /// <summary>
            /// Intel PentiumII processor
            /// </summary>
            Intel_PentiumII = 686,
            /// <summary>
            /// Intel Itanium processor
            /// </summary>
            Intel_IA64 = 2200,
            /// <summary>
            /// MIPS R4000 processor
            /// </summary>
            MIPS_R4000 = 4000,
            /// <summary>
            /// Motorola 821 processor
            /// </summary>
            Motorola_821 = 821,
            /// <summary>
            /// PowerPC processor
            /// </summary>
            PPC_403 = 403,
            PPC_601 = 601,
            PPC_603 = 603,
            PPC_604 = 604,
            PPC_620 = 620,
            /// <summary>
            /// StrongARM processor
            /// </summary>
            StrongARM = 2577,
            /// <summary>
            /// Windows CE 3 version of the ARM720 processor
            /// </summary>
            ARM720 = 1824,
            /// <summary>
            /// Windows CE 3 version of the ARM820 processor
            /// </summary>
            ARM820 = 2080,
            /// <summary>
            /// Windows CE 3 version of the ARM920 processor
            /// </summary>
            ARM920 = 2336,
            /// <summary>
            /// Windows CE 4 version of the ARM 7TDMI processor
            /// </summary>
            ARM_7TDMI = 70001,
            SHx_SH3 = 103,
            SHx_SH4 = 104,
            /// <summary>
            ///  Windows CE 4 version of the SH3 processor
            /// </summary>
            Hitachi_SH3 = 10003,
            /// <summary>
            /// * Windows CE 4 version of the SH3E processor
            /// </summary>
            Hitachi_SH3E = 10004,
            /// <summary>
            ///  Windows CE 4 version of the Hitachi SH4 processor
            /// </summary>
            Hitachi_SH4 = 10005,
        } // ProcessorType

        /// <summary>
        /// Struct of system information.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemInfo
        {
            /// <summary>
            /// System architecture
            /// </summary>
            public ProcessorArchitecture ProcessorArchitecture;
            /// <summary>
            /// The 2-byte architecture field plus this 2-byte field put PageSize at offset 4, as in
            /// the native structure. With Sequential layout, removing or reordering any field
            /// shifts every field after it.
            /// </summary>
            internal ushort wReserved;
            /// <summary>
            /// System page size
            /// </summary>
            public int PageSize;
            /// <summary>
            /// Minimum memory address
            /// </summary>
            public int MinimumApplicationAddress;
            /// <summary>
            /// Maximum memory address
            /// </summary>
            public int MaximumApplicationAddress;
            /// <summary>
            /// Active processor mask (if more than one CPU is available)
            /// </summary>
            public int ActiveProcessorMask;
            /// <summary>
            /// Number of processors
            /// </summary>
            public int NumberOfProcessors;
            /// <summary>
            /// Processory type
            /// </summary>
            public ProcessorType ProcessorType;
            /// <summary>
            /// The granularity with which virtual memory is allocated
            /// </summary>
            public int AllocationGranularity;
            /// <summary>
            /// Processor level information
            /// </summary>
            public short ProcessorLevel;
            /// <summary>
            /// Processor revision information
            /// </summary>
            public short ProcessorRevision;
        } // SystemInfo

        #endregion

        /// <summary>
        /// Custom program name
        /// </summary>
        public const string APP_NAME = "MY_APP";

        /// <summary>
        /// Error code returned when the named object already exists.
        /// </summary>
        public const int NATIVE_ERROR_ALREADY_EXISTS = 0x000000B7;

        /// <summary>
        /// Any year below this value makes CheckCurrentYear return false.
        /// </summary>
        private const int iCurrentYear = 2010;

        /// <summary>
        /// Holds the handle from the last IsInstanceRunning call, and DestroyMutex releases through
        /// it. A second IsInstanceRunning call replaces the handle that DestroyMutex will use.
        /// </summary>
        private static IntPtr hMutex;

        #region GetDevceID

        [DllImport("coredll.dll", SetLastError=true)]
        public static extern bool CloseHandle(IntPtr hObject);

        static int FILE_DEVICE_HAL = 0x00000101;
        static int FILE_ANY_ACCESS = 0x00000000;
        static int METHOD_BUFFERED = 0x00000000;
        /// <summary>
        /// Shifts bind tighter than |, so this is 0x101 &lt;&lt; 16 | 0 &lt;&lt; 14 | 21 &lt;&lt; 2
        /// | 0. That gives 0x01010000 | 0x54 = 0x01010054.
        /// </summary>
        static int IOCTL_HAL_GET_DEVICEID = FILE_DEVICE_HAL << 16 | FILE_ANY_ACCESS << 14 | 21 << 2 | METHOD_BUFFERED;
        #endregion

        #region native WinCE API
        /// <summary>
        /// Enables a user to find a handle to the specified top-level window whose class name and window name match the specified strings.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindow")]
        internal extern static IntPtr FindWindow(String lpClassName, String lpWindowName);
        /// <summary>
        /// This overload lets IntPtr.Zero be passed as the class name, so the match is by window
        /// title alone, as RestoreWin does.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(IntPtr className, string windowName);

        [DllImport("coredll.dll", EntryPoint = "SetForegroundWindow")]
        internal extern static int SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// This overload takes an int placement argument. RestoreWin's literal 0 binds here rather
        /// than to the IntPtr overload further down.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint="SetWindowPos")]
        private static extern bool SetWindowPos(IntPtr hwnd,int hwnd2,int x,int y,int cx,int cy,int uFlags);

        /// <summary>
        /// With InitialOwner true, a newly created mutex is owned by the calling thread. If the
        /// name already exists, a handle to the existing mutex is returned and the last error is
        /// NATIVE_ERROR_ALREADY_EXISTS.
        /// </summary>
        [DllImport("coredll.dll", SetLastError=true)]
        public static extern IntPtr CreateMutex(
            IntPtr lpMutexAttributes,
            bool InitialOwner,
            string MutexName
            );

        [DllImport("coredll.dll", SetLastError=true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        [DllImport("coredll.dll")]
        public static extern uint SetLocalTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("coredll.dll")]
        public static extern void GlobalMemoryStatus(ref MEMORYSTATUS lpBuffer);
        [DllImport("coredll.dll")]
        static extern bool Beep(int freq, int duration);

        /// <summary>
        /// Flags 0 plays the file synchronously, so PlayWav returns only when the sound has
        /// finished.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "PlaySoundW")]
        static extern int PlaySoundW(string lpszName, int hModule, int dwFlags);
        /// <summary>
        /// GetBatteryStatus treats only a return value of 1 as success.
        /// </summary>
        [DllImport("coredll")]
        private static extern uint GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX lpSystemPowerStatus,
            bool fUpdate);
        /// <summary>
        /// Returns the number of bytes copied. GetBatteryStatus counts the read as complete only
        /// when this equals the struct size.
        /// </summary>
        [DllImport("coredll")]
        private static extern uint GetSystemPowerStatusEx2(SYSTEM_POWER_STATUS_EX2 lpSystemPowerStatus,
                uint dwLen,
                bool fUpdate);


        [DllImport("coredll.dll")]
        public static extern IntPtr GetCapture();

        /// <summary>
        /// Holds the taskbar rectangle saved by FullscreenEnable, with right and bottom stored in
        /// Width and Height. It stays all zeros until then, which FullscreenDisable reads as
        /// nothing saved.
        /// </summary>
        static Rectangle oldStartPos = new Rectangle(0, 0, 0, 0);

        #endregion

        #region MemoryStatus
        /// <summary>
        /// Formats one GlobalMemoryStatus result as labelled lines, one figure per line.
        /// </summary>
        public class MemoryStat
        {
            const string CRLF = "\r\n";

            public string GetMemStat()
            {
                // Get MEMORYSTATUS
                MEMORYSTATUS stat = new MEMORYSTATUS();
                stat.dwLength = Marshal.SizeOf(stat);
                GlobalMemoryStatus(ref stat);

                // Format results
                StringBuilder str = new StringBuilder();
                str.Append("Memory Load = ");
                // dwMemoryLoad is already a percentage, so only the sign is appended.
                str.Append(stat.dwMemoryLoad.ToString() + "%");
                str.Append(CRLF);

                str.Append("Total RAM = ");
                // "#,##0" groups thousands and always shows at least one digit. For example,
                // 33554432 becomes "33,554,432" with the current culture's separator, and 0
                // becomes "0".
                str.Append(stat.dwTotalPhys.ToString("#,##0"));
                str.Append(CRLF);

                str.Append("Avail RAM = ");
                str.Append(stat.dwAvailPhys.ToString("#,##0"));
                str.Append(CRLF);

                str.Append("Total Page = ");
                str.Append(stat.dwTotalPageFile.ToString("#,##0"));
                str.Append(CRLF);

                str.Append("Avail Page = ");
                str.Append(stat.dwAvailPageFile.ToString("#,##0"));
                str.Append(CRLF);

                str.Append("Total Virt = ");
                str.Append(stat.dwTotalVirtual.ToString("#,##0"));
                str.Append(CRLF);

                str.Append("Avail Virt = ");
                // The last figure gets no CRLF, so the string does not end with a line break.
                str.Append(stat.dwAvailVirtual.ToString("#,##0"));

                return str.ToString();
            }
        }
        #endregion
        /// <summary>
        /// The first twelve fields match SYSTEM_POWER_STATUS_EX. The Reserved bytes complete each
        /// group of four bytes, so every uint starts on a multiple of four; for example,
        /// BatteryLifeTime sits at offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SYSTEM_POWER_STATUS_EX2
        {

            public byte ACLineStatus;
            public byte BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public uint BatteryLifeTime;
            public uint BatteryFullLifeTime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public uint BackupBatteryLifeTime;
            public uint BackupBatteryFullLifeTime;
            public uint BatteryVoltage;
            public uint BatteryCurrent;
            public uint BatteryAverageCurrent;
            public uint BatteryAverageInterval;
            public uint BatterymAHourConsumed;
            public uint BatteryTemperature;
            public uint BackupBatteryVoltage;
            public byte BatteryChemistry;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class SYSTEM_POWER_STATUS_EX
        {

            public byte ACLineStatus;
            public byte BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public uint BatteryLifeTime;
            public uint BatteryFullLifeTime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public uint BackupBatteryLifeTime;
            public uint BackupBatteryFullLifeTime;
        }

        #region Battery Status enums
        /// <summary>
        /// Offline is 0 and Online is 1 by default numbering, and 255 marks an unknown state.
        /// </summary>
        public enum ACLineStatus : byte
        {
            Offline,
            Online,
            Unknown = 255
        }

        /// <summary>
        /// High, Low, Critical, Charging and NoBattery are single bits, but Unknown (255) has all
        /// bits set. Test for Unknown before testing any single bit.
        /// </summary>
        public enum BatteryFlag : byte
        {
            High = 1,
            Low = 2,
            Critical = 4,
            Charging = 8,
            NoBattery = 128,
            Unknown = 255
        }
        #endregion

        /// <summary>
        /// Flags for formatting system messages
        /// </summary>
        [Flags]
        public enum FormatMessageFlags : int
        {
            AllocateBuffer = 0x00000100,
            IgnoreInserts = 0x00000200,
            FromString = 0x00000400,
            FromHModule = 0x00000800,
            FromSystem = 0x00001000,
            ArgumentArray = 0x00002000,
            /// <summary>
            /// MaxWidthMask covers the whole low byte and is a mask, not one flag. Every other
            /// value is a single bit above it.
            /// </summary>
            MaxWidthMask = 0x000000FF
        }

        #region MemorySize Struct
        /// <summary>
        /// Defines the information MemorySize takes
        /// </summary>
        public struct MEMORYSTATUS
        {
            /// <summary>
            /// The size of the structure, in bytes
            /// </summary>
            public int dwLength;
            /// <summary>
            /// Memory in use in %.
            /// </summary>
            public int dwMemoryLoad;
            /// <summary>
            /// In bytes.
            /// </summary>
            public int dwTotalPhys;
            /// <summary>
            /// Free physical memory in bytes.
            /// </summary>
            public int dwAvailPhys;
            /// <summary>
            /// In bytes.
            /// </summary>
            public int dwTotalPageFile;
            /// <summary>
            /// Free bytes in paging file.
            /// </summary>
            public int dwAvailPageFile;
            /// <summary>
            /// User bytes of address space.
            /// </summary>
            public int dwTotalVirtual;
            /// <summary>
            /// Free user bytes.
            /// </summary>
            public int dwAvailVirtual;
        }
        #endregion

        /// <summary>
        /// Defines the memory information MemorySize takes
        /// </summary>
        public struct MemoryStatus
        {
            /// <summary>
            /// Keeps the same field order and sizes as MEMORYSTATUS, since GlobalMemoryStatusCE
            /// fills it through the same native function.
            /// </summary>
            internal uint dwLength;
            /// <summary>
            /// Number between 0 and 100 that specifies the approximate percentage of physical memory that is in use
            /// (0 indicates no memory use and 100 indicates full memory use)
            /// </summary>
            public int MemoryLoad;
            /// <summary>
            /// The amount of actual physical memory, in bytes
            /// </summary>
            public int TotalPhysical;
            /// <summary>
            /// The amount of physical memory currently available, in bytes
            /// </summary>
            public int AvailablePhysical;
            /// <summary>
            /// The current committed memory limit, in bytes
            /// </summary>
            public int TotalPageFile;
            /// <summary>
            /// The maximum amount of memory the current process can commit, in bytes
            /// </summary>
            public int AvailablePageFile;
            /// <summary>
            /// The size of the user-mode portion of the virtual address space of the calling process, in bytes
            /// </summary>
            public int TotalVirtual;
            /// <summary>
            /// The amount of unreserved and uncommitted memory currently in the user-mode portion of the virtual address space of the calling process, in bytes
            /// </summary>
            public int AvailableVirtual;
        }


        #region SYSTEMTIME
        /// <summary>
        /// Field order and 16-bit widths follow the native SYSTEMTIME, which SetLocalTime reads by
        /// position.
        /// </summary>
        public struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            /// <summary>
            /// SetLocalTime ignores wDayOfWeek, so it can stay 0.
            /// </summary>
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }
        #endregion

        #region SystemParametersInfo

        /// <summary>
        /// SystemParametersInfo actions
        /// </summary>
        public enum SystemParametersInfoAction
        {
            GetBatteryIdleTimeout = 0x00fc,
            GetExternalIdleTimeout = 0x00fe,
            GetFontSmoothing = 0x004a,
            GetFontSmoothingContrast = 0x200c,
            GetMouse = 0x0003,
            GetOemInfo = 0x0102,
            GetPlatformType = 0x0101,
            GetScreenSaveTimeout = 0x000e,
            GetShowSounds = 0x0038,
            GetWakeupIdleTimeout = 0x0100,
            GetWheelScrollLines = 0x0068,
            GetWorkArea = 0x0030,
            SetBatteryIdleTimeout = 0x00fb,
            SetDeskPattern = 0x0015,
            SetDeskWallpaper = 0x0014,
            SetExternalIdleTimeout = 0x00fd,
            SetFontSmoothing = 0x004b,
            SetFontSmoothingContrast = 0x200d,
            SetMouse = 0x0004,
            SetScreenSaveTimeout = 0x000f,
            SetShowSounds = 0x0039,
            SetWakeupIdleTimeout = 0x00ff,
            SetWheelScrollLines = 0x0069,
            SetWorkArea = 0x002f
        }

        public enum SystemParametersInfoFlags
        {
            None = 0,
            UpdateIniFile = 1,
            SendChange = 2
        }

        /// <summary>
        /// Both imports bind to the same native SystemParametersInfo and differ only in how the
        /// buffer is marshaled. The StringBuilder needs enough capacity before the call for
        /// whatever the action writes.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SystemParametersInfo",
             SetLastError = true)]
        public static extern Boolean SystemParametersInfoString(
            SystemParametersInfoAction action,
            Int32 size,
            StringBuilder buffer,
            SystemParametersInfoFlags winini);

        [DllImport("coredll.dll", EntryPoint = "SystemParametersInfo",
             SetLastError = true)]
        public static extern Boolean SystemParametersInfoArray(
            SystemParametersInfoAction action,
            Int32 size,
            Byte[] buffer,
            SystemParametersInfoFlags winini);
        #endregion

        #region Keyboards

        /// <summary>
        /// A set of flags describing the state of a virtual key
        /// </summary>
        [Flags]
        public enum KeyStateFlags : int
        {
            /// <summary>
            /// One or either shift key is currently pressed
            /// </summary>
            AnyShift = 0x20000000,
            /// <summary>
            /// One or either control key is currently pressed
            /// </summary>
            AnyCtrl = 0x40000000,
            /// <summary>
            /// One or either alt key is currently pressed
            /// </summary>
            AnyAlt = 0x10000000,
            /// <summary>
            /// The left alt key is currently pressed
            /// </summary>
            LeftAlt = 0x01000000,
            /// <summary>
            /// The left ctrl key is currently pressed
            /// </summary>
            LeftCtrl = 0x04000000,
            /// <summary>
            /// The left shift key is currently pressed
            /// </summary>
            LeftShift = 0x02000000,
            /// <summary>
            /// The left windows key is currently pressed
            /// </summary>
            LeftWin = 0x00800000,
            /// <summary>
            /// The right alt key is currently pressed
            /// </summary>
            RightAlt = 0x00100000,
            /// <summary>
            /// The right ctrl key is currently pressed
            /// </summary>
            RightCtrl = 0x00400000,
            /// <summary>
            /// The right shift key is currently pressed
            /// </summary>
            RightShift = 0x00200000,
            /// <summary>
            /// The right windows key is currently pressed
            /// </summary>
            RightWin = 0x00080000,
            /// <summary>
            /// No actual virtual key was pressed, this value is used to leave the virtual key just shift/ctrl modified
            /// </summary>
            NoCharacter = 0x00010000,
            /// <summary>
            /// Asynchronous key down, the key press will occur in the near future
            /// </summary>
            AsyncDown = 2,
            /// <summary>
            /// Dead key value
            /// </summary>
            Dead = 0x00020000,
            /// <summary>
            /// The key was/is being pressed
            /// </summary>
            Down = 0x00000080,
            /// <summary>
            /// Currently unused
            /// </summary>
            Language1 = 0x00008000,
            /// <summary>
            /// The key was down when the last key was pressed
            /// </summary>
            PrevDown = 0x00000040,
            /// <summary>
            /// The key's state has been toggled
            /// </summary>
            Toggled = 0x00000001,
            /// <summary>
            /// The capital toggle is on
            /// </summary>
            Capital = 0x08000000,
            /// <summary>
            /// The num toggle is on
            /// </summary>
            NumLock = 0x00001000
        }

        /// <summary>
        /// These are values for the dwFlags argument of keybd_event.
        /// </summary>
        private enum KeyEvents
        {
            ExtendedKey = 0x00000001,
            KeyUp = 0x00000002,
            Silent = 0x00000004
        }

        #region PostKeybdMessage
        /// <summary>
        /// Simulates keyboard input
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        internal extern static void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Posts a number of keystrokes to a target window
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        internal extern static bool PostKeybdMessage(
            IntPtr hwnd,
            uint vKey,
            KeyStateFlags flags,
            uint cCharacters,
            KeyStateFlags[] pShiftStateBuffer,
            uint[] pCharacterBuffer
            );
        #endregion

        #endregion

        #region Fullscreen support

        /// <summary>
        /// Sets the window size and position
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        extern static bool SetWindowPos(
            IntPtr hwnd, // window handle
            IntPtr hWndInsertAfter, // placement-order handle
            int x, // horizontal position
            int y, // vertical position
            int cx, // width
            int cy, // height
            int uFlags // window-positioning options
            );


        /// <summary>
        /// Gets window attributes.
        /// </summary>
        /// <param name="hwnd">Handle of window Task bar.</param>
        /// <param name="lpRect">reference of Rectangele that reviced position parameters.</param>
        /// <returns>True of False.</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool GetWindowRect(IntPtr hwnd, ref Rectangle lpRect);


        /// <summary>
        /// Sets the specified window's show state.
        /// </summary>
        /// <param name="hwnd">Window handle.</param>
        /// <param name="nCmdShow">Controls how the window is to be shown</param>
        [DllImport("coredll.dll")]
        public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);


        /// <summary>
        /// Disable the "Start Bar" and set it back to its original position
        /// </summary>
        public static void FullscreenDisable()
        {
            // FindWindow returns IntPtr.Zero when no window of this class exists.
            IntPtr hwnd = Core.FindWindow("HHTaskBar", string.Empty);
            // A positive saved right and bottom means FullscreenEnable ran. A saved 0,300,240,320
            // is restored at (0,300) with size 240 x 20.
            if (oldStartPos.Height > 0 && oldStartPos.Width > 0)
            {
                // GetWindowRect stores right/bottom in Width/Height
                Core.SetWindowPos(hwnd, IntPtr.Zero, oldStartPos.X, oldStartPos.Y,
                    oldStartPos.Width - oldStartPos.X, oldStartPos.Height - oldStartPos.Y, 0x0040);
            }
            else
            {
                // With nothing saved, the bar is rebuilt as a 20-pixel strip across the bottom of
                // the primary screen. On a 240 x 320 screen that is y 300 with width 240.
                int height = 20;
                Core.SetWindowPos(hwnd, IntPtr.Zero, 0,
                   Screen.PrimaryScreen.Bounds.Height - height,
                    Screen.PrimaryScreen.Bounds.Width, height,
                    0x0040);
            }
            Core.ShowWindow(hwnd, 5); // show window (5)
        }

        /// <summary>
        /// Enables fullscreen for the window and hide the "Start Bar"
        /// </summary>
        public static void FullscreenEnable()
        {
            // enable fullscreen and hide the startbar
            IntPtr hwnd = Core.FindWindow("HHTaskBar", string.Empty); // get startbar window
            // This must run before the SetWindowPos below. After that call the bar is collapsed,
            // and reading it would save no usable size.
            Core.GetWindowRect(hwnd, ref oldStartPos); // save startbar position and size
            Core.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, 0x0080); // hide startbar window

            Core.ShowWindow(hwnd, 0); // hide startbar
        }

        /// <summary>
        /// Turns fullscreen on or off.
        /// </summary>
        public static bool Fullscreen
        {
            set
            {
                if (value)
                {
                    FullscreenEnable();
                }
                else
                {
                    FullscreenDisable();
                }
            }
        }

        /// <summary>
        /// Gets the instance state of application.
        /// </summary>
        /// <returns>True - if any other instance of application is running.</returns>
        public static bool IsInstanceRunning()
        {
            // This is a named system mutex, so every process calling this with the same APP_NAME
            // shares it.
            hMutex = CreateMutex(IntPtr.Zero, true, Core.APP_NAME);
            if (hMutex == IntPtr.Zero)
            {
                throw new ApplicationException("Failure creating mutex: " +
                    Marshal.GetLastWin32Error().ToString("X"));
            }
            // Read the error straight after CreateMutex, because another P/Invoke declared with
            // SetLastError could overwrite it. When the mutex already exists, its handle is still
            // kept in hMutex.
            if (Marshal.GetLastWin32Error() == Core.NATIVE_ERROR_ALREADY_EXISTS)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Destroy existing mutex object.
        /// </summary>
        /// <returns>True of False</returns>
        public static bool DestroyMutex()
        {
            // Releases ownership only; the handle stays in hMutex.
            return ReleaseMutex(hMutex);
        }

        #endregion

        #region Win Restore
        /// <summary>
        /// Restore - set main Application instance on top, and scale it to full desktop size
        /// </summary>
        public static bool RestoreWin(string sFirstFormName)
        {
            bool bRet;
            try
            {

                // Matches by title only. An unmatched title gives IntPtr.Zero without an
                // exception, so the method still returns true.
                IntPtr hWnd = Core.FindWindow(IntPtr.Zero, sFirstFormName);
                Core.SetForegroundWindow(hWnd);
                // Places the window at the top-left corner, sized to the full primary screen
                // bounds.
                Core.SetWindowPos(hWnd, 0, 0, 0,
                    Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height,
                    0x0040);
                bRet = true;
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user instead of being thrown, so the caller only
                // sees false.
                NS.Common.MBox.MB("RestoreWin" + ex.Message, 2);
                bRet = false;
            }

            return bRet;
        }
        #endregion

        /// <summary>
        /// Postavki za mobilne podešavanja sata.Parametar iAddHour predstavlja broj sati koji će se dodati na qurent vreme.
        /// </summary>
        /// <param name="dt">DateTime parametar je aktueln datum + sat.</param>
        public static void PostavkeZaHRSat(DateTime dt, int iAddHour)
        {
            // set the system time
            try
            {
                // AddHours rolls the date over as needed. For example, 23:30 plus 2 gives 01:30 on
                // the next day, and a negative iAddHour moves the time back.
                DateTime t = dt.AddHours(iAddHour);
                // wMilliseconds is left at 0, so the new time starts on a whole second.
                SYSTEMTIME st = new SYSTEMTIME();
                st.wDay = (ushort)t.Day;
                st.wMonth = (ushort)t.Month;
                st.wYear = (ushort)t.Year;
                st.wHour = (ushort)t.Hour;
                st.wMinute = (ushort)t.Minute;
                st.wSecond = (ushort)t.Second;
                Core.SetLocalTime(ref st);
            }
            catch (Exception ex)
            {
                // Only managed exceptions reach the log; the return value of SetLocalTime is not
                // looked at.
                NS.Log.Log.Add(ex, "PostavkeZaHRSat()");
            }
        }

        /// <summary>
        /// Proverava da li je godina i svemu prethodi.
        /// </summary>
        public static bool CheckCurrentYear()
        {
            // The current year and any later year pass.
            if (DateTime.Now.Year < iCurrentYear) { return false; }
            return true;
        }
        /// <summary>
        /// Proverava da li podešena TimeZone (Europe) i vraca je u parametru sTimeZone.
        /// </summary>
        /// <param name="sTimeZone">Sting TimeZone View.</param>
        public static bool CheckCurentTimeZone(ref string sTimeZone)
        {
            // StandardName is used, so the result does not change with daylight saving time.
            sTimeZone = TimeZone.CurrentTimeZone.StandardName;
            // One spelling of the Central Europe name is normalized to the other before the check,
            // and the caller receives the normalized name.
            if (sTimeZone == "Central European Standard Time")
            {
                sTimeZone = "Central Europe Standard Time";
            }
            // This is an ordinal, case-sensitive comparison against exactly two names. sTimeZone
            // is set even when the method returns false.
            if (sTimeZone == "Central Europe Standard Time" ||
                sTimeZone == "W. Europe Standard Time") 
            { return true; }
            return false;
        }
        /// <summary>
        /// Vraca Memory Status as string.
        /// </summary>
        /// <returns>string</returns>
        public static string GetMemStatus()
        {
            MemoryStat m = new MemoryStat();
            return m.GetMemStat();
        }
        /// <summary>
        /// Vraca OS Version kao string ceo.
        /// </summary>
        /// <returns>Text OS Informacije.</returns>
        public static string getOSVersion()
        {
            OperatingSystem osInfo = System.Environment.OSVersion;
            return osInfo.ToString();
        }
        public static string getOSFullVersion()
        {
            OperatingSystem osInfo = System.Environment.OSVersion;
            // Joins Major, Minor and Build with dots, leaving out Revision. For example, 1, 2 and
            // 3 give "1.2.3".
            return osInfo.Version.Major.ToString() + "." + osInfo.Version.Minor.ToString() + "." + osInfo.Version.Build;
        }
        public static string getOSName()
        {
            OperatingSystem osInfo = System.Environment.OSVersion;
            PlatformID pi = osInfo.Platform;
            // Returns the name of the PlatformID enum value.
            return pi.ToString();
        }
        public static void beep(int freq, int duration) { Beep(freq, duration); }
        public static void PlayWav(string FileName) { PlaySoundW(FileName, 0, 0); }

        /// <summary>
        /// Returns true when the host name PPP_PEER resolves and false on a SocketException; other
        /// exceptions reach the caller. Both outcomes are logged.
        /// </summary>
        public static bool GetActiveSyncConnected()
        {
            try
            {

                NT.GetHostEntry("PPP_PEER");
                NS.Log.Log.Add(null, "Connected via AS");
                return true;
            }
            catch (NE.SocketException exe)
            {
                NS.Log.Log.Add(exe, "System.Net.Sockets.SocketException - Not connected via AS");
                return false;
            }
        }

        public static string GetBatteryStatus()
        {
            SYSTEM_POWER_STATUS_EX ps = new SYSTEM_POWER_STATUS_EX();
            SYSTEM_POWER_STATUS_EX2 ps2 = new SYSTEM_POWER_STATUS_EX2();

            string sStatus = "";

            // The percentage is added only when GetSystemPowerStatusEx returns 1; otherwise the
            // string starts empty.
            if (GetSystemPowerStatusEx(ps, false) == 1)
            {
               sStatus = ps.BatteryLifePercent + "%";
            }

            // Each suffix needs its own full-size read, and tests its own bit of the flags. With
            // both reads done, the result has the form "85% AC ", "85%  CRITICAL" or "85%  ".
            if (GetSystemPowerStatusEx2(ps2, (uint)Marshal.SizeOf(ps2), false) ==
            (uint)Marshal.SizeOf(ps2))
            {
                sStatus +=  (ps2.BatteryFlag & (byte)BatteryFlag.Charging) != 0 ? " AC" : " ";
            }
            if (GetSystemPowerStatusEx2(ps2, (uint)Marshal.SizeOf(ps2), false) ==
            (uint)Marshal.SizeOf(ps2))
            {
                sStatus += (ps2.BatteryFlag & (byte)BatteryFlag.Critical) != 0 ? " CRITICAL" : " ";
            }
            
            return sStatus;
        }
        public static string GetDeviceID()
        {

            int OutSize = 256;
            int BytesReturned = 0;
            Byte[] Output = new Byte[OutSize];
            StringBuilder SerialNumber = new StringBuilder();

            Output[0] = 0x00; // Output[] = 0

            Output[1] = 0x01;

            // A failed call gives null, as in Misafen_GetDeviceID, not an ID from an unfilled buffer
            if (!KernelIoControl(IOCTL_HAL_GET_DEVICEID,
                IntPtr.Zero, 0, Output, OutSize, ref BytesReturned))
                return null;

            // The reply header is read with BitConverter in machine byte order. It holds the
            // preamble size at offset 4, the data offset at 0xC and the data length at 0x10, all
            // counted from the start of Output.
            int SizeOfPreamble = BitConverter.ToInt32(Output, 4);

            int OffsetToData = BitConverter.ToInt32(Output, 0xC);
            int DataLength = BitConverter.ToInt32(Output, 0x10);

            // First, build GUID string from preamble
            SerialNumber.Append(String.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
                BitConverter.ToInt32(Output, SizeOfPreamble),
                BitConverter.ToInt16(Output, SizeOfPreamble + 4),
                BitConverter.ToInt16(Output, SizeOfPreamble + 6),
                BitConverter.ToInt16(Output, SizeOfPreamble + 8)));

            // Now add the rest of the ID to the string
            for (int i = OffsetToData; i < OffsetToData + DataLength; i++)
                SerialNumber.Append(String.Format("{0:X2}", Output[i]));
            // The result is the preamble as 8-4-4-4 hex groups and a trailing dash, then two hex
            // digits per data byte; 8 data bytes add 16 characters. Offsets that reach past the
            // 256-byte buffer throw.
            return SerialNumber.ToString();
        }


        #region ID readers
        [DllImport("coredll.dll")]
        extern static bool KernelIoControl(int IoControlCode,
            System.IntPtr InputBuffer, int InputBufferSize,
            byte[] OutputBuffer, int OutputBufferSize,
            ref int BytesReturned);
        #endregion
        public static string Misafen_GetDeviceID()
        {
            Byte[] Output = new Byte[256];
            int OutSize = Output.Length;
            int BytesReturned = 0;
            
            bool res = KernelIoControl(Core.IOCTL_HAL_GET_DEVICEID,
             IntPtr.Zero, 0, Output, OutSize, ref BytesReturned);
            
            // A failed KernelIoControl call gives null here, not a string built from an unfilled
            // buffer.
            if (!res)
            {
                return null;
            }

            int SizeOfPreamble = BitConverter.ToInt32(Output, 4);

            int OffsetToData = BitConverter.ToInt32(Output, 0xC);
            int DataLength = BitConverter.ToInt32(Output, 0x10);

            StringBuilder SerialNumber = new StringBuilder();

            // First, build GUID string from preamble
            SerialNumber.Append(string.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
                BitConverter.ToInt32(Output, SizeOfPreamble),
                BitConverter.ToInt16(Output, SizeOfPreamble + 4),
                BitConverter.ToInt16(Output, SizeOfPreamble + 6),
                BitConverter.ToInt16(Output, SizeOfPreamble + 8)));

            // Now add the rest of the ID to the string
            for (int i = OffsetToData; i < OffsetToData + DataLength; i++)
                SerialNumber.Append(string.Format("{0:X2}", Output[i]));
            // The format is the same as GetDeviceID: hex groups from the preamble, then two hex
            // digits per data byte.
            return SerialNumber.ToString();
        }


        #region GetSystemInfo
        [DllImport("coredll.dll", EntryPoint = "GetSystemInfo", SetLastError = true)]
        internal extern static void GetSystemInfoCE(out SystemInfo pSI);
        #endregion

        #region Uptime

        /// <summary>
        /// Gets the amount of time since boot in milliseconds.
        /// </summary>
        public static TimeSpan Uptime
        {
            get
            {
                try
                {
                    // GetTickCount is a 32-bit millisecond counter. After 2^32 ms, about 49.7
                    // days, it wraps to 0 and Uptime starts again from zero.
                    return TimeSpan.FromMilliseconds(GetTickCount());
                }
                catch
                {
                    // On any exception, one second is returned instead of throwing.
                    return new TimeSpan(0, 0, 1);
                }
            }
        }

        [DllImport("coredll.dll")]
        private static extern uint GetTickCount();

        #endregion
        #region GetSystemInfo
        public static SystemInfo GetSystemInfo()
        {
            SystemInfo si;
            // Any failure is rethrown as a plain Exception, without the original attached as the
            // inner exception.
            try
            {
                //Call the get system info
                GetSystemInfoCE(out si);
            }
            catch (Exception)
            {
                // If we get here there was a problem, so throw an exception
                throw new Exception("Error retrieving system info.");
            }

            return si;
        }
        #endregion
        #region GlobalMemoryStatus
        [DllImport("coredll.dll", EntryPoint = "GlobalMemoryStatus")]
        internal extern static void GlobalMemoryStatusCE(out MemoryStatus msce);

        public static MemoryStatus GlobalMemoryStatus()
        {
            MemoryStatus ms;

            //Call the get system memory
            GlobalMemoryStatusCE(out ms);

            return ms;
        }
        #endregion

        #region SendKeyboardKey
        /// <summary>
        /// Sends a virtual key press
        /// </summary>
        /// <param name="VirtualKey">The virtual key to send</param>
        public static void SendKeyboardKey(byte VirtualKey)
        {
            // The one-argument overload passes Silent as true.
            SendKeyboardKey(VirtualKey, true);
        }

        /// <summary>
        /// Sends a virtual key press
        /// </summary>
        /// <param name="VirtualKey">The virtual key to send</param>
        /// <param name="Silent">Should the click be silent, or should it simulate the key's click sound
        /// and vibration if the SIP and Vibration are enabled</param>
        public static void SendKeyboardKey(byte VirtualKey, bool Silent)
        {
            int Flags = 0;

            if (Silent == true)
                Flags = (int)KeyEvents.Silent;

            // The key-down event must come before the key-up event so the pair forms one press.
            Core.keybd_event(VirtualKey, 0, Flags, 0);
            Core.keybd_event(VirtualKey, 0, (int)KeyEvents.KeyUp | Flags, 0);
        }
        #endregion

        #region SendKeyboardString
        /// <summary>
        /// Sends a string to keyboard
        /// </summary>
        /// <param name="Keys">Which keys to send</param>
        public static void SendKeyboardString(string Keys)
        {
            SendKeyboardString(Keys, Core.KeyStateFlags.Down, IntPtr.Zero);
        }

        /// <summary>
        /// Sends a string to the keyboard
        /// </summary>
        /// <param name="Keys">Which keys to send</param>
        /// <param name="Flags">Which flags to use, use KeyStateFlags.Down or KeyStateFlags.AsyncDown</param>
        public static void SendKeyboardString(string Keys, Core.KeyStateFlags Flags)
        {
            SendKeyboardString(Keys, Flags, IntPtr.Zero);
        }

        /// <summary>
        /// Sends a string to a target window
        /// </summary>
        /// <param name="Keys">Which keys to send</param>
        /// <param name="Flags">Which flags to use, use KeyStateFlags.Down or KeyStateFlags.AsyncDown</param>
        /// <param name="hWnd">Target window's handle</param>
        public static void SendKeyboardString(string Keys, Core.KeyStateFlags Flags, IntPtr hWnd)
        {
            // There is one entry per character. A null Keys throws here, and an empty string posts
            // a count of 0.
            uint[] CharBuffer = new uint[Keys.Length];
            Core.KeyStateFlags[] ShiftStateBuffer = new KeyStateFlags[Keys.Length];

            Core.KeyStateFlags[] DeadStateBuffer =
				new KeyStateFlags[] { Core.KeyStateFlags.Dead };

            for (int i = 0; i < Keys.Length; i++)
            {
                // Every character gets the same shift state, so one call cannot mix different
                // states per character.
                ShiftStateBuffer[i] = Flags;
                // Each UTF-16 char is sent as its code value, so 'A' becomes 65.
                CharBuffer[i] = Convert.ToUInt32(Keys[i]);
            }

            Core.PostKeybdMessage(hWnd, 0, Flags, (uint)CharBuffer.Length, ShiftStateBuffer, CharBuffer);
            Core.PostKeybdMessage(hWnd, 0, DeadStateBuffer[0], 1, DeadStateBuffer, CharBuffer);
        }
        #endregion

    }
}
