/*
 * Stand-in for the NI-488.2 driver library GPIB-32.DLL (no GPIB board or goniometer here): the
 * calls that ZALDEDEX's GPIB_NI makes, simulating board GPIB0 with a goniometer's two units.
 *
 * - address 16, the goniometer unit: after a trigger it answers one line
 *   "<value> <status> <horizontal angle> <vertical angle>" (%+.4E %d %7.2f %7.2f).
 * - address 17, the control unit: after a trigger it answers its status byte (bit 0: the 'Auto'
 *   switch). Bytes written to it drive the axes: H 16-23 down / 24-31 up, V 48-55 down / 56-63 up,
 *   each at speed 23-b, 31-b, 55-b or 63-b (0 stops), and 1 (H) or 33 (V) starts the motor. A moving
 *   axis goes one step per trigger of the goniometer unit, in hundredths of a degree, bigger at
 *   higher speeds; each step is at most the distance at which Goniometer.SetSpeed picks that speed,
 *   so DoMoveTo ends exactly on its target. A stopping axis prints its angle to stderr.
 * - any other address answers nothing: the call waits for the timeout and reports TIMO.
 * Settable by environment: GPIB_H and GPIB_V (start angles, degrees), GPIB_AUTO (0: switch off),
 * GPIB_VALUE (the measured value).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define ERR 0x8000
#define TIMO 0x4000
#define END 0x2000
#define CMPL 0x0100
#define EDVR 0
#define EARG 4
#define EABO 6
#define ENEB 7
#define MAXDEV 32

static __thread short ibsta, iberr;
static __thread int ibcntl;
static struct { int used, pad, tmo; char answer[64]; int length; } dev[MAXDEV];
static const double tmo_ms[] = { 0, .01, .03, .1, .3, 1, 3, 10, 30, 100, 300, 1000, 3000, 10000, 30000, 100000, 300000, 1000000 };

struct axis { const char *name; int pos, dir, speed, started; int step[8]; };
static struct axis H = { "H", 0, 1, 0, 0, { 0, 1, 10, 100, 200, 300, 400, 500 } };
static struct axis V = { "V", 0, 1, 0, 0, { 0, 1, 10, 10, 50, 100, 200, 250 } };
static int initialized;

static void init(void)
{
	if (initialized++)
		return;
	H.pos = getenv("GPIB_H") ? (int)(atof(getenv("GPIB_H")) * 100 + (atof(getenv("GPIB_H")) < 0 ? -.5 : .5)) : 0;
	V.pos = getenv("GPIB_V") ? (int)(atof(getenv("GPIB_V")) * 100 + (atof(getenv("GPIB_V")) < 0 ? -.5 : .5)) : 0;
}

static unsigned short done(int status, int error, int count)
{
	ibsta = (short)status;
	iberr = (short)error;
	ibcntl = count;
	return (unsigned short)status;
}

static int valid(short ud) { return ud >= 0 && ud < MAXDEV && dev[ud].used; }

/* a device that is not on the bus: wait for the handle's timeout */
static unsigned short timeout(short ud)
{
	usleep((useconds_t)(tmo_ms[dev[ud].tmo] * 1000));
	return done(ERR | TIMO, EABO, 0);
}

static void drive(struct axis *a, unsigned char b, int base, int start)
{
	if (b == start) {
		a->started = 1;
		return;
	}
	a->dir = b < base - 7 + 8 ? -1 : 1;
	a->speed = a->dir < 0 ? base - b : base + 8 - b;
	if (a->speed == 0 && a->started) {
		a->started = 0;
		fprintf(stderr, "GPIB-32 stand-in: axis %s stands at %.2f\n", a->name, a->pos / 100.0);
	}
}

static void move(struct axis *a)
{
	if (a->started)
		a->pos += a->dir * a->step[a->speed];
}

short ThreadIbsta(void) { return ibsta; }
short ThreadIberr(void) { return iberr; }
short ThreadIbcnt(void) { return (short)ibcntl; }
int ThreadIbcntl(void) { return ibcntl; }

short ibdev(short board, short pad, short sad, short tmo, short eot, unsigned short eos)
{
	init();
	if (board != 0) {
		done(ERR, ENEB, 0);
		return -1;
	}
	for (short ud = 0; ud < MAXDEV; ud++)
		if (!dev[ud].used) {
			memset(&dev[ud], 0, sizeof dev[ud]);
			dev[ud].used = 1;
			dev[ud].pad = pad;
			dev[ud].tmo = tmo >= 0 && tmo <= 17 ? tmo : 13;
			done(CMPL, 0, 0);
			return ud;
		}
	done(ERR, EDVR, 0);
	return -1;
}

unsigned short ibonl(short ud, unsigned short v)
{
	if (!valid(ud))
		return done(ERR, EDVR, 0);
	dev[ud].used = v != 0;
	return done(CMPL, 0, 0);
}

unsigned short ibtmo(short ud, short v)
{
	if (!valid(ud) || v < 0 || v > 17)
		return done(ERR, valid(ud) ? EARG : EDVR, 0);
	dev[ud].tmo = v;
	return done(CMPL, 0, 0);
}

unsigned short ibask(short ud, unsigned short option, unsigned short *v)
{
	if (!valid(ud) || option != 3 /* IbaTMO */)
		return done(ERR, valid(ud) ? EARG : EDVR, 0);
	*v = (unsigned short)dev[ud].tmo;
	return done(CMPL, 0, 0);
}

unsigned short ibclr(short ud)
{
	if (!valid(ud))
		return done(ERR, EDVR, 0);
	return dev[ud].pad == 0 || dev[ud].pad == 16 || dev[ud].pad == 17 ? done(CMPL, 0, 0) : timeout(ud);
}

unsigned short ibtrg(short ud)
{
	if (!valid(ud))
		return done(ERR, EDVR, 0);
	if (dev[ud].pad == 16) {
		move(&H);
		move(&V);
		snprintf(dev[ud].answer, sizeof dev[ud].answer, "%+.4E %d %7.2f %7.2f\n",
			getenv("GPIB_VALUE") ? atof(getenv("GPIB_VALUE")) : 123.45, H.started || V.started, H.pos / 100.0, V.pos / 100.0);
		dev[ud].length = (int)strlen(dev[ud].answer);
	} else if (dev[ud].pad == 17) {
		dev[ud].answer[0] = getenv("GPIB_AUTO") && atoi(getenv("GPIB_AUTO")) == 0 ? 0 : 1;
		dev[ud].length = 1;
	} else {
		return timeout(ud);
	}
	return done(CMPL, 0, 0);
}

unsigned short ibrd(short ud, unsigned char *buf, int cnt)
{
	if (!valid(ud))
		return done(ERR, EDVR, 0);
	if (dev[ud].length == 0)
		return timeout(ud);
	int n = dev[ud].length < cnt ? dev[ud].length : cnt;
	memcpy(buf, dev[ud].answer, n);
	memmove(dev[ud].answer, dev[ud].answer + n, dev[ud].length - n);
	dev[ud].length -= n;
	return done(END | CMPL, 0, n);
}

unsigned short ibwrt(short ud, const unsigned char *buf, int cnt)
{
	if (!valid(ud))
		return done(ERR, EDVR, 0);
	if (dev[ud].pad != 17)
		return dev[ud].pad == 16 ? done(CMPL, 0, cnt) : timeout(ud);
	for (int i = 0; i < cnt; i++) {
		if (buf[i] == 1 || (buf[i] >= 16 && buf[i] <= 31))
			drive(&H, buf[i], 23, 1);
		else if (buf[i] == 33 || (buf[i] >= 48 && buf[i] <= 63))
			drive(&V, buf[i], 55, 33);
	}
	return done(CMPL, 0, cnt);
}
