/* Stand-in for a real serial port's modem lines: an LD_PRELOAD library under which the modem-signal
   ioctls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC), refused by a pseudo-terminal, succeed on any tty,
   so Mono's SerialPort.Open can set DTR/RTS on the stand-in device's pty. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY && isatty(fd)
        && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return r;
}
