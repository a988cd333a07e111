/*
 * Stand-in for Windows CE's coredll.dll, built as libcoredll.so so that
 * Mono finds it for [DllImport("coredll.dll")] beside the Inventory program. It exports only the
 * functions the project imports. Window, keyboard and sound calls succeed and change nothing;
 * power is reported as on AC at 100 % (flags from COREDLL_BATTERY_FLAG, if set); tick count, memory and system info come from this Linux
 * machine; the device id comes from /etc/machine-id; a named mutex is a lock file shared between
 * processes; the clock is never set.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/sysinfo.h>
#include <time.h>
#include <unistd.h>

#define TRUE 1
#define FALSE 0
#define ERROR_ALREADY_EXISTS 183
#define IOCTL_HAL_GET_DEVICEID 0x01010054

/* ---- power ---------------------------------------------------------------------------- */

/* SYSTEM_POWER_STATUS_EX2 starts with ACLineStatus, BatteryFlag and BatteryLifePercent;
 * SYSTEM_POWER_STATUS_EX has the same first twelve fields. The environment variable
 * COREDLL_BATTERY_FLAG replaces the battery flags. */
static void fill_power_status(uint8_t *status, uint32_t length)
{
    const char *flag = getenv("COREDLL_BATTERY_FLAG");
    memset(status, 0, length);
    if (length >= 3)
    {
        status[0] = 1;    /* ACLineStatus: online */
        status[1] = flag ? (uint8_t)strtol(flag, NULL, 0) : 0x09; /* BatteryFlag: high, charging */
        status[2] = 100;  /* BatteryLifePercent */
    }
}

uint32_t GetSystemPowerStatusEx2(void *status, uint32_t length, int update)
{
    (void)update;
    if (status == NULL)
        return 0;
    fill_power_status((uint8_t *)status, length);
    errno = 0;
    return length;
}

/* sizeof(SYSTEM_POWER_STATUS_EX) on the device: 4 + 4 + 4 + 4 + 4 + 4 bytes */
uint32_t GetSystemPowerStatusEx(void *status, int update)
{
    (void)update;
    if (status == NULL)
        return FALSE;
    fill_power_status((uint8_t *)status, 24);
    return TRUE;
}

/* ---- on-screen keyboard, windows, keyboard, sound ------------------------------------- */

int SipShowIM(uint32_t flag) { (void)flag; return TRUE; }

void *FindWindow(const char *className, const char *windowName)
{
    (void)className; (void)windowName;
    return NULL;
}

int SetForegroundWindow(void *hwnd) { (void)hwnd; return TRUE; }

int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, int flags)
{
    (void)hwnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
    errno = 0;
    return TRUE;
}

int GetWindowRect(void *hwnd, void *rect)
{
    (void)hwnd; (void)rect;
    errno = 0;
    return TRUE;
}

int ShowWindow(void *hwnd, int cmdShow) { (void)hwnd; (void)cmdShow; return TRUE; }

void *GetCapture(void) { return NULL; }

int SystemParametersInfo(int action, int size, void *buffer, int winIni)
{
    (void)action; (void)size; (void)buffer; (void)winIni;
    errno = 0;
    return TRUE;
}

void keybd_event(uint8_t vk, uint8_t scan, int flags, int extraInfo)
{
    (void)vk; (void)scan; (void)flags; (void)extraInfo;
    errno = 0;
}

int PostKeybdMessage(void *hwnd, uint32_t vKey, int flags, uint32_t count,
                     const int *shiftStates, const uint32_t *characters)
{
    (void)hwnd; (void)vKey; (void)flags; (void)count; (void)shiftStates; (void)characters;
    errno = 0;
    return TRUE;
}

int PlaySoundW(const char *name, int module, int flags)
{
    (void)name; (void)module; (void)flags;
    return TRUE;
}

int Beep(int frequency, int duration) { (void)frequency; (void)duration; return TRUE; }

/* ---- clock ---------------------------------------------------------------------------- */

/* This machine's clock is never changed. */
uint32_t SetLocalTime(const void *systemTime) { (void)systemTime; return FALSE; }

uint32_t GetTickCount(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_BOOTTIME, &ts);
    return (uint32_t)((uint64_t)ts.tv_sec * 1000u + (uint64_t)ts.tv_nsec / 1000000u);
}

/* ---- memory and processor ------------------------------------------------------------- */

typedef struct
{
    int32_t dwLength;
    int32_t dwMemoryLoad;
    int32_t dwTotalPhys;
    int32_t dwAvailPhys;
    int32_t dwTotalPageFile;
    int32_t dwAvailPageFile;
    int32_t dwTotalVirtual;
    int32_t dwAvailVirtual;
} MEMORYSTATUS;

/* The device's fields are 32 bits wide: larger figures are capped. */
static int32_t capped(uint64_t value)
{
    return value > INT32_MAX ? INT32_MAX : (int32_t)value;
}

void GlobalMemoryStatus(MEMORYSTATUS *status)
{
    struct sysinfo si;
    if (status == NULL || sysinfo(&si) != 0)
        return;
    uint64_t unit = si.mem_unit;
    uint64_t total = si.totalram * unit, avail = (si.freeram + si.bufferram) * unit;
    status->dwLength = sizeof(MEMORYSTATUS);
    status->dwMemoryLoad = total ? (int32_t)(100 - avail * 100 / total) : 0;
    status->dwTotalPhys = capped(total);
    status->dwAvailPhys = capped(avail);
    status->dwTotalPageFile = capped(si.totalswap * unit);
    status->dwAvailPageFile = capped(si.freeswap * unit);
    status->dwTotalVirtual = capped(total + si.totalswap * unit);
    status->dwAvailVirtual = capped(avail + si.freeswap * unit);
}

typedef struct
{
    int16_t wProcessorArchitecture;
    uint16_t wReserved;
    int32_t dwPageSize;
    int32_t lpMinimumApplicationAddress;
    int32_t lpMaximumApplicationAddress;
    int32_t dwActiveProcessorMask;
    int32_t dwNumberOfProcessors;
    int32_t dwProcessorType;
    int32_t dwAllocationGranularity;
    int16_t wProcessorLevel;
    int16_t wProcessorRevision;
} SYSTEM_INFO;

void GetSystemInfo(SYSTEM_INFO *info)
{
    if (info == NULL)
        return;
    long processors = sysconf(_SC_NPROCESSORS_ONLN);
    memset(info, 0, sizeof(*info));
#if defined(__arm__) || defined(__aarch64__)
    info->wProcessorArchitecture = 5;  /* ARM */
#else
    info->wProcessorArchitecture = 0;  /* Intel */
    info->dwProcessorType = 586;
#endif
    info->dwPageSize = (int32_t)sysconf(_SC_PAGESIZE);
    info->lpMinimumApplicationAddress = 0x10000;
    info->lpMaximumApplicationAddress = 0x7FFEFFFF;
    info->dwNumberOfProcessors = (int32_t)processors;
    info->dwActiveProcessorMask = processors >= 31 ? INT32_MAX : (int32_t)((1u << processors) - 1);
    info->dwAllocationGranularity = 0x10000;
    errno = 0;
}

/* ---- device id ------------------------------------------------------------------------ */

/* Reply layout (DEVICE_ID): dwSize, dwPresetIDOffset, dwPresetIDBytes, dwPlatformIDOffset,
 * dwPlatformIDBytes, then the preset id (10 bytes) and the platform id (16 bytes). */
int KernelIoControl(int code, void *in, int inSize, uint8_t *out, int outSize, int *returned)
{
    (void)in; (void)inSize;
    uint8_t id[16];
    const uint32_t header = 20, preset = 10, platform = sizeof(id), size = header + preset + platform;
    if (code != IOCTL_HAL_GET_DEVICEID || out == NULL || outSize < (int)size)
        return FALSE;

    FILE *f = fopen("/etc/machine-id", "r");
    if (f == NULL)
        return FALSE;
    char hex[33] = {0};
    size_t got = fread(hex, 1, 32, f);
    fclose(f);
    if (got != 32)
        return FALSE;
    for (int i = 0; i < 16; i++)
    {
        unsigned int byte;
        if (sscanf(hex + 2 * i, "%2x", &byte) != 1)
            return FALSE;
        id[i] = (uint8_t)byte;
    }

    uint32_t fields[5] = { size, header, preset, header + preset, platform };
    memcpy(out, fields, sizeof(fields));
    memcpy(out + header, id, preset);
    memcpy(out + header + preset, id, platform);
    if (returned != NULL)
        *returned = (int)size;
    return TRUE;
}

/* ---- named mutex ---------------------------------------------------------------------- */

/* A handle is the lock file's descriptor plus one. The lock is an flock on
 * /tmp/coredll-mutex-NAME.lock: held by another open handle, the last error is
 * ERROR_ALREADY_EXISTS. */
void *CreateMutex(void *attributes, int initialOwner, const char *name)
{
    (void)attributes; (void)initialOwner;
    char path[512];
    snprintf(path, sizeof(path), "/tmp/coredll-mutex-%s.lock", name ? name : "");
    int fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (fd < 0)
        return NULL;
    if (flock(fd, LOCK_EX | LOCK_NB) != 0)
    {
        if (errno != EWOULDBLOCK)
        {
            close(fd);
            return NULL;
        }
        errno = ERROR_ALREADY_EXISTS;
    }
    else
    {
        errno = 0;
    }
    return (void *)(intptr_t)(fd + 1);
}

int ReleaseMutex(void *handle)
{
    int fd = (int)(intptr_t)handle - 1;
    if (fd < 0 || flock(fd, LOCK_UN) != 0)
        return FALSE;
    errno = 0;
    return TRUE;
}

int CloseHandle(void *handle)
{
    int fd = (int)(intptr_t)handle - 1;
    if (fd < 0 || close(fd) != 0)
        return FALSE;
    errno = 0;
    return TRUE;
}
