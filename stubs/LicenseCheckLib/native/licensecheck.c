/*
 * Stand-in for the licence library LicenseCheckLib.dll (Init, Verify, Destroy, GetInfo), which
 * License and LicenseInfoWindow call. It always refuses: it holds no key, so no licence file can
 * be decrypted and no licence is ever imported or verified. Init checks what it can without the
 * key and answers with the failure code License gives that case (2 no file, 3 unreadable file,
 * 5 temporary folder not writable, 29 not a licence file: no tool sign on the first line and no
 * key=value line, 4 decryption failed); Verify answers 12 (initialisation failed), since no
 * licence was imported; GetInfo describes no licence (an empty text).
 */
#include <errno.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>

#define EXPORT __attribute__((visibility("default")))

enum {
    FILE_NOT_EXIST = 2,
    OPEN_FAILURE = 3,
    FILE_DECRYPT_FAILURE = 4,
    TEMP_FILE_FAILURE = 5,
    INIT_FAILURE = 12,
    LICENSE_FILE_ERROR = 29
};

EXPORT int Init(const char *licPath, const char *tmpDirectory)
{
    char line[4096];
    int lineNo = 0, hasSign = 0, hasEntry = 0;
    struct stat st;
    FILE *f;

    if (licPath == NULL || stat(licPath, &st) != 0 || !S_ISREG(st.st_mode))
        return FILE_NOT_EXIST;
    f = fopen(licPath, "rb");
    if (f == NULL)
        return OPEN_FAILURE;
    while (fgets(line, sizeof line, f) != NULL) {
        line[strcspn(line, "\r\n")] = '\0';
        if (lineNo++ == 0)
            hasSign = line[0] != '\0';
        else if (strchr(line, '=') != NULL)
            hasEntry = 1;
    }
    fclose(f);
    if (tmpDirectory == NULL || (mkdir(tmpDirectory, 0755) != 0 && errno != EEXIST))
        return TEMP_FILE_FAILURE;
    if (!hasSign || !hasEntry)
        return LICENSE_FILE_ERROR;
    return FILE_DECRYPT_FAILURE;
}

EXPORT int Verify(const char *productName, const char *productVersion, const char *device,
                  const char *user, const char *modules)
{
    (void)productName; (void)productVersion; (void)device; (void)user; (void)modules;
    return INIT_FAILURE;
}

EXPORT void Destroy(void)
{
}

EXPORT int GetInfo(const char *productName, const char *device, char *ret)
{
    (void)productName; (void)device;
    if (ret != NULL)
        ret[0] = '\0';
    return 0;
}
