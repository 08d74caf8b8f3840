/*
 * Stand-in for the Windows library wininet.dll, which Mono lacks: InternetGetConnectedState, the
 * check PostData and the user windows make before each request. It answers from this machine's
 * network interfaces: connected (over a LAN) when any interface is up and running. The loopback
 * interface counts, since the cloud-service stand-in that runs here is reached through it.
 */
#include <ifaddrs.h>
#include <net/if.h>
#include <stddef.h>
#include <stdint.h>

#define INTERNET_CONNECTION_LAN 0x02

__attribute__((visibility("default")))
int32_t InternetGetConnectedState(int32_t *flags, int32_t reserved)
{
    struct ifaddrs *list, *ifa;
    int32_t connected = 0;
    (void)reserved;
    if (flags)
        *flags = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (ifa = list; ifa != NULL; ifa = ifa->ifa_next) {
        if ((ifa->ifa_flags & IFF_UP) && (ifa->ifa_flags & IFF_RUNNING)) {
            connected = 1;
            break;
        }
    }
    freeifaddrs(list);
    if (connected && flags)
        *flags = INTERNET_CONNECTION_LAN;
    return connected;
}
