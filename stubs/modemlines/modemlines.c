/*
 * Stand-in for the USB serial driver's modem lines. Mono's SerialPort.Open sets DTR/RTS with
 * TIOCMGET/TIOCMSET, which a pseudo terminal refuses ("Inappropriate ioctl for device"). Preloaded
 * (LD_PRELOAD), this library makes TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC succeed on a
 * terminal that refuses them, as the USB CDC driver does: it keeps the lines set on each
 * descriptor and reports the board's lines (CTS, DSR, CD) as asserted.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

#define MAX_FDS 4096

static int lines[MAX_FDS];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int ret = real_ioctl(fd, request, arg);
    if (ret == 0 || errno != ENOTTY || fd < 0 || fd >= MAX_FDS || arg == NULL)
        return ret;

    int *value = (int *)arg;
    switch (request) {
    case TIOCMGET:
        *value = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        break;
    case TIOCMSET:
        lines[fd] = *value;
        break;
    case TIOCMBIS:
        lines[fd] |= *value;
        break;
    case TIOCMBIC:
        lines[fd] &= ~*value;
        break;
    default:
        return ret;
    }
    errno = 0;
    return 0;
}
