/*
 * Stand-in for the serial cable's modem lines, loaded with LD_PRELOAD by the test and start
 * commands. Mono's SerialPort sets DTR and RTS when it opens a port; a pseudo-terminal, which
 * stands in for the cable here, refuses those ioctls with ENOTTY. Every ioctl is passed on;
 * only that refusal of TIOCMBIS, TIOCMBIC and TIOCMSET becomes success, and of TIOCMGET an
 * answer of no lines set.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*next_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int r;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!next_ioctl)
		next_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	r = next_ioctl(fd, request, arg);
	if (r == -1 && errno == ENOTTY) {
		if (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET)
			return 0;
		if (request == TIOCMGET) {
			*(int *)arg = 0;
			return 0;
		}
	}
	return r;
}
