/* LD_PRELOAD shim for the virtual serial cable (a pseudo-terminal pair made by socat).
 * Mono's SerialPort.Open sets the modem lines, which the kernel refuses on a pseudo-terminal
 * (ENOTTY, "Inappropriate ioctl for device"). This ioctl() answers TIOCMGET (as no lines set),
 * TIOCMSET, TIOCMBIS and TIOCMBIC with success when the real call fails so; all else passes on.
 * Built by stubs/run: gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
