/* Stand-in for a real serial port's modem lines: an LD_PRELOAD library under which the modem-signal
   ioctls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC), refused by a pseudo-terminal, succeed on any tty,
   so Mono's SerialPort.Open can set DTR/RTS on the stand-in device's pty. A poll with a timeout on a tty keeps
   its deadline when a signal interrupts it (Mono's read timeout restarts the whole wait on EINTR, and its
   garbage collector's signals then keep a silent port's read from ever timing out). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <poll.h>
#include <sys/ioctl.h>
#include <time.h>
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

static long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000L + t.tv_nsec / 1000000L;
}

int poll(struct pollfd *fds, nfds_t n, int timeout)
{
    static int (*real)(struct pollfd *, nfds_t, int);
    if (!real) real = (int (*)(struct pollfd *, nfds_t, int))dlsym(RTLD_NEXT, "poll");
    if (timeout <= 0 || n != 1 || !isatty(fds[0].fd)) return real(fds, n, timeout);
    long end = now_ms() + timeout;
    int r;
    while ((r = real(fds, n, timeout)) == -1 && errno == EINTR && (timeout = (int)(end - now_ms())) > 0) { }
    if (r == -1 && errno == EINTR) { fds[0].revents = 0; return 0; }
    return r;
}
