/* Stand-in for the iOS native plugin and the ad SDK behind it (the device and the ad service),
 * not the real plugin: each _em_MmediaAd_* call prints one line naming it and its arguments, and
 * keeps that line for _em_MmediaAd_Calls. GetDeviceId answers with this machine's host name.
 * A C# bool arrives as a 4-byte int, a string as const char *. */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static char *calls = NULL;
static size_t calls_len = 0;

static void record(const char *format, ...)
{
    char line[1024];
    va_list args;
    va_start(args, format);
    vsnprintf(line, sizeof line, format, args);
    va_end(args);
    printf("%s\n", line);
    fflush(stdout);
    size_t n = strlen(line);
    calls = realloc(calls, calls_len + n + 2);
    memcpy(calls + calls_len, line, n);
    calls_len += n;
    calls[calls_len++] = '\n';
    calls[calls_len] = '\0';
}

/* The lines recorded since the last call; for the tests. */
const char *_em_MmediaAd_Calls(void)
{
    static char *taken = NULL;
    free(taken);
    taken = calls ? calls : strdup("");
    calls = NULL;
    calls_len = 0;
    return taken;
}

void _em_MmediaAd_SetBannerApId(const char *apId) { record("SetBannerApId %s", apId); }
void _em_MmediaAd_SetRectangleApId(const char *apId) { record("SetRectangleApId %s", apId); }
void _em_MmediaAd_SetInterstitialApId(const char *apId) { record("SetInterstitialApId %s", apId); }

void _em_MmediaAd_LoadBannerAd(int adType, int layout, int offsetX, int offsetY, int hide)
{
    record("LoadBannerAd %d %d %d %d %d", adType, layout, offsetX, offsetY, hide);
}

void _em_MmediaAd_RefreshBannerAd(void) { record("RefreshBannerAd"); }
void _em_MmediaAd_ShowBannerAd(void) { record("ShowBannerAd"); }
void _em_MmediaAd_HideBannerAd(void) { record("HideBannerAd"); }
void _em_MmediaAd_DestroyBannerAd(void) { record("DestroyBannerAd"); }
void _em_MmediaAd_LoadInterstitialAd(int hide) { record("LoadInterstitialAd %d", hide); }
void _em_MmediaAd_ShowInterstitialAd(void) { record("ShowInterstitialAd"); }

const char *_em_MmediaAd_GetDeviceId(void)
{
    static char host[256];
    record("GetDeviceId");
    if(gethostname(host, sizeof host - 1) != 0) {
        host[0] = '\0';
    }
    return host;
}

void _em_MmediaAd_SetSDKLogLevel(int logLevel) { record("SetSDKLogLevel %d", logLevel); }
void _em_MmediaAd_SetDisableBannerAutoRefresh(int disabled) { record("SetDisableBannerAutoRefresh %d", disabled); }
void _em_MmediaAd_SetUseCustomBannerRefreshInterval(int shouldUse) { record("SetUseCustomBannerRefreshInterval %d", shouldUse); }
void _em_MmediaAd_SetCustomBannerRefreshInterval(int interval) { record("SetCustomBannerRefreshInterval %d", interval); }
