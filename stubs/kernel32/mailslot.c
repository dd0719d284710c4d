/*
 * Stand-in for Windows' kernel32 mailslots off Windows, built as libkernel32.so beside each program
 * (the device library's .config maps kernel32.dll to it). It holds only the calls MailSlotClient and
 * MailSlotServer make. A mailslot is a Unix datagram socket in the folder $MAILSLOT_DIR (default
 * /tmp/mailslots), named after the mailslot with '\' and '/' turned into '_': CreateMailslot binds it,
 * CreateFile connects to it (failing while no program holds it), and messages keep their order.
 */
#include <errno.h>
#include <fcntl.h>
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/un.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((intptr_t)-1)
#define MAILSLOT_NO_MESSAGE 0xFFFFFFFFu
#define MAX_HANDLES 1024

/* The socket path each server handle bound, removed again by CloseHandle. */
static char *bound[MAX_HANDLES];

/* The socket address of a mailslot name given in UTF-16 (CharSet.Unicode). */
static int address(const uint16_t *name, struct sockaddr_un *addr)
{
    char utf8[512], *from = (char *)name, *to = utf8, *c;
    size_t in_left = 0, out_left = sizeof utf8 - 1;
    const char *dir = getenv("MAILSLOT_DIR") ? getenv("MAILSLOT_DIR") : "/tmp/mailslots";
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");

    while (name[in_left / 2]) {
        in_left += 2;
    }
    iconv(cd, &from, &in_left, &to, &out_left);
    iconv_close(cd);
    *to = '\0';
    for (c = utf8; *c; c++) {
        if (*c == '\\' || *c == '/') {
            *c = '_';
        }
    }
    mkdir(dir, 0777);
    memset(addr, 0, sizeof *addr);
    addr->sun_family = AF_UNIX;
    if (snprintf(addr->sun_path, sizeof addr->sun_path, "%s/%s", dir, utf8) >= (int)sizeof addr->sun_path) {
        errno = ENAMETOOLONG;
        return -1;
    }
    return 0;
}

intptr_t CreateMailslot(const uint16_t *name, uint32_t max_size, uint32_t timeout, void *security)
{
    struct sockaddr_un addr;
    int fd;

    (void)max_size;
    (void)timeout;
    (void)security;
    if (address(name, &addr) < 0 || (fd = socket(AF_UNIX, SOCK_DGRAM, 0)) < 0) {
        return INVALID_HANDLE_VALUE;
    }
    unlink(addr.sun_path);
    if (fd >= MAX_HANDLES || bind(fd, (struct sockaddr *)&addr, sizeof addr) < 0) {
        close(fd);
        return INVALID_HANDLE_VALUE;
    }
    bound[fd] = strdup(addr.sun_path);
    return fd;
}

int GetMailslotInfo(intptr_t slot, uint32_t *max_size, uint32_t *next_size, uint32_t *count, uint32_t *timeout)
{
    char byte;
    ssize_t size = recv((int)slot, &byte, 1, MSG_PEEK | MSG_DONTWAIT | MSG_TRUNC);

    if (size < 0 && errno != EAGAIN && errno != EWOULDBLOCK) {
        return 0;
    }
    *max_size = 0;
    *next_size = size < 0 ? MAILSLOT_NO_MESSAGE : (uint32_t)size;
    *count = size < 0 ? 0 : 1;
    *timeout = 0;
    return 1;
}

intptr_t CreateFile(const uint16_t *name, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t flags, void *template_file)
{
    struct sockaddr_un addr;
    int fd;

    (void)access;
    (void)share;
    (void)security;
    (void)disposition;
    (void)flags;
    (void)template_file;
    if (address(name, &addr) < 0 || (fd = socket(AF_UNIX, SOCK_DGRAM, 0)) < 0) {
        return INVALID_HANDLE_VALUE;
    }
    if (connect(fd, (struct sockaddr *)&addr, sizeof addr) < 0) {
        int error = errno;
        close(fd);
        errno = error;
        return INVALID_HANDLE_VALUE;
    }
    return fd;
}

int ReadFile(intptr_t file, void *buffer, uint32_t size, uint32_t *read, void *overlapped)
{
    ssize_t n = recv((int)file, buffer, size, 0);

    (void)overlapped;
    *read = n < 0 ? 0 : (uint32_t)n;
    return n >= 0;
}

int WriteFile(intptr_t file, const void *buffer, uint32_t size, uint32_t *written, void *overlapped)
{
    ssize_t n = send((int)file, buffer, size, 0);

    (void)overlapped;
    *written = n < 0 ? 0 : (uint32_t)n;
    return n >= 0;
}

int CloseHandle(intptr_t handle)
{
    if (handle >= 0 && handle < MAX_HANDLES && bound[handle]) {
        unlink(bound[handle]);
        free(bound[handle]);
        bound[handle] = NULL;
    }
    return close((int)handle) == 0;
}
