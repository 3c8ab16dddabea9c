/* Stand-in for a serial line's modem-control signals, loaded with LD_PRELOAD: where a
   pseudo-terminal refuses TIOCMGET/SET/BIS/BIC (ENOTTY), the bits are kept here. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int bits;

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real)(int, unsigned long, void *);
	va_list args;
	va_start(args, request);
	int *arg = va_arg(args, int *);
	va_end(args);
	if (!real)
		real = dlsym(RTLD_NEXT, "ioctl");
	int result = real(fd, request, arg);
	if (result == 0 || errno != ENOTTY)
		return result;
	switch (request)
	{
	case TIOCMGET: *arg = bits; return 0;
	case TIOCMSET: bits = *arg; return 0;
	case TIOCMBIS: bits |= *arg; return 0;
	case TIOCMBIC: bits &= ~*arg; return 0;
	}
	return result;
}
