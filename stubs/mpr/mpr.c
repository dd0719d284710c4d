/*
 * Stand-in for Windows' mpr.dll (network connections) off Windows, built as libmpr.so beside each
 * program. It is not an SMB client: it holds only the two calls SendFileController makes and
 * answers them from this machine's files. A share "\\address\folder" is a folder of exactly that
 * name in the working folder; the file of the same name plus ".account" beside it holds the share's
 * one user name (first line) and password (second line).
 */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>

#define NO_ERROR 0
#define ERROR_ACCESS_DENIED 5
#define ERROR_BAD_NET_NAME 67
#define ERROR_INVALID_PASSWORD 1216
#define ERROR_NOT_CONNECTED 2250

/* NETRESOURCE as SendFileController declares it: four ints, then four UTF-16 strings. */
typedef struct {
    int32_t dwScope, dwType, dwDisplayType, dwUsage;
    uint16_t *lpLocalName, *lpRemoteName, *lpComment, *lpProvider;
} NETRESOURCEW;

/* CharSet.Unicode strings arrive as UTF-16; file names here are UTF-8. NULL gives "". */
static void utf8(uint16_t *in, char *out, size_t size)
{
    size_t in_left = 0, out_left = size - 1;
    char *from = (char *)in, *to = out;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");

    while (in && in[in_left / 2]) {
        in_left += 2;
    }
    if (cd != (iconv_t)-1) {
        iconv(cd, &from, &in_left, &to, &out_left);
        iconv_close(cd);
    }
    *to = '\0';
}

static int is_share(const char *name)
{
    struct stat st;
    return strncmp(name, "\\\\", 2) == 0 && stat(name, &st) == 0 && S_ISDIR(st.st_mode);
}

/* Reads one line of the account file without its line end. */
static void read_line(FILE *file, char *line, size_t size)
{
    if (!fgets(line, (int)size, file)) {
        line[0] = '\0';
    }
    line[strcspn(line, "\r\n")] = '\0';
}

int WNetAddConnection2(NETRESOURCEW *resource, uint16_t *password, uint16_t *username, int flags)
{
    char share[4096], account[4200], user[256], pass[256], share_user[256], share_pass[256];
    FILE *file;

    (void)flags;
    utf8(resource->lpRemoteName, share, sizeof share);
    if (!is_share(share)) {
        return ERROR_BAD_NET_NAME;
    }
    snprintf(account, sizeof account, "%s.account", share);
    if (!(file = fopen(account, "r"))) {
        return ERROR_ACCESS_DENIED;
    }
    read_line(file, share_user, sizeof share_user);
    read_line(file, share_pass, sizeof share_pass);
    fclose(file);

    utf8(username, user, sizeof user);
    utf8(password, pass, sizeof pass);
    if (strcmp(user, share_user) != 0) {
        return ERROR_ACCESS_DENIED;
    }
    return strcmp(pass, share_pass) == 0 ? NO_ERROR : ERROR_INVALID_PASSWORD;
}

/* Declared without a CharSet, so the name arrives as UTF-8. */
int WNetCancelConnection2(const char *name, int flags, int force)
{
    (void)flags;
    (void)force;
    return name && is_share(name) ? NO_ERROR : ERROR_NOT_CONNECTED;
}
