/*
 * Stand-in for serial port hardware: LD_PRELOAD library that lets Mono's SerialPort open a
 * pseudo-terminal. A pty refuses the modem-line ioctls (DTR/RTS, TIOCM*) and the serial-driver
 * ioctls (TIOCGSERIAL/TIOCSSERIAL, used for custom baud rates) with ENOTTY or EINVAL; this library
 * makes exactly those calls succeed when they fail so, and tcsetattr succeed where a pty keeps its
 * 8 data bits and no parity. Output written to a pty counts as sent: tcflush does not discard it
 * (the simulator on the other side may not have read it yet). Every other call goes through
 * unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>
#include <linux/serial.h>

static int is_pty(int fd)
{
	struct stat st;
	return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

/* glibc's tcsetattr reads the settings back and fails with EINVAL when a pty kept 8 data bits. */
int tcsetattr(int fd, int action, const struct termios *t)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	int rc;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	rc = real_tcsetattr(fd, action, t);
	return rc < 0 && errno == EINVAL && is_pty(fd) ? 0 : rc;
}

int tcflush(int fd, int queue)
{
	static int (*real_tcflush)(int, int);

	if (!real_tcflush)
		real_tcflush = (int (*)(int, int))dlsym(RTLD_NEXT, "tcflush");
	if (is_pty(fd) && queue != TCIFLUSH)
		return queue == TCOFLUSH ? 0 : real_tcflush(fd, TCIFLUSH);
	return real_tcflush(fd, queue);
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int rc;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	rc = real_ioctl(fd, request, arg);
	if (rc == 0 || (errno != ENOTTY && errno != EINVAL))
		return rc;
	switch (request) {
	case TIOCMGET:
		/* the lines a connected device drives */
		*(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
		return 0;
	case TIOCMSET:
	case TIOCMBIS:
	case TIOCMBIC:
	case TIOCSSERIAL:
		return 0;
	case TIOCGSERIAL:
		memset(arg, 0, sizeof(struct serial_struct));
		((struct serial_struct *)arg)->baud_base = 115200;
		return 0;
	}
	return rc;
}
