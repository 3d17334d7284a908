/* Stand-in for the phone's coredll.dll: GetSystemTime, the one export of it that Form2 calls. */
#include <stdint.h>
#include <time.h>

typedef struct
{
    uint16_t wYear;
    uint16_t wMonth;
    uint16_t wDayOfWeek;
    uint16_t wDay;
    uint16_t wHour;
    uint16_t wMinute;
    uint16_t wSecond;
    uint16_t wMilliseconds;
} SYSTEMTIME;

/* Fills lpSystemTime with the time now, in UTC. */
void GetSystemTime(SYSTEMTIME *lpSystemTime)
{
    struct timespec now;
    struct tm utc;

    clock_gettime(CLOCK_REALTIME, &now);
    gmtime_r(&now.tv_sec, &utc);
    lpSystemTime->wYear = utc.tm_year + 1900;
    lpSystemTime->wMonth = utc.tm_mon + 1;
    lpSystemTime->wDayOfWeek = utc.tm_wday;
    lpSystemTime->wDay = utc.tm_mday;
    lpSystemTime->wHour = utc.tm_hour;
    lpSystemTime->wMinute = utc.tm_min;
    lpSystemTime->wSecond = utc.tm_sec;
    lpSystemTime->wMilliseconds = now.tv_nsec / 1000000;
}
