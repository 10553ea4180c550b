/*
 * Стенд для линий модема последовательного порта. Mono при открытии SerialPort всегда выставляет DTR
 * (ioctl TIOCMBIS/TIOCMBIC/TIOCMSET/TIOCMGET), а псевдотерминал стенда прибора этих ioctl не знает
 * ("Inappropriate ioctl for device"), и SerialPort.Open падает. Библиотека подгружается через
 * LD_PRELOAD в процесс, который открывает порт: для этих четырёх запросов неудача ENOTTY/EINVAL
 * превращается в успех (TIOCMGET отвечает DSR|CTS|CD), всё остальное уходит в настоящий ioctl.
 *
 * gcc -shared -fPIC -o libmodemlines.so modemlines.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *argp;
    int result;

    va_start(args, request);
    argp = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, argp);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL)
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && argp)
            *(int *)argp = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return result;
}
