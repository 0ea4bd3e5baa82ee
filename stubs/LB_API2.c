/* Stand-in for the LB_API2 power sensor driver and the sensors on its bus.
 * It is not the real driver: the sensors are read once, at the first call, from the text file that
 * the environment variable LB_API2_SENSORS names (see sensors.txt), and their readings are computed
 * from the power and duty cycle given there and the settings made through these calls.
 * Build: gcc -shared -fPIC -o stubs/libLB_API2.so stubs/LB_API2.c -lm
 * Every function returns 1 or more on success, 0 for "no", and a negative number on an error. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NO_SENSOR -1
#define BAD_ARG -2
#define NOT_INITIALIZED -3
#define ADDRESS_TAKEN -4
#define MAX_SENSORS 64
#define MAX_POINTS 201
#define DRIVER_VERSION 100

/* the enums of LB_API2_Declarations, in their order */
enum { DBM, DBW, DBKW, DBUV, W, V, DBREL, UNITS_COUNT };
enum { NO_DETERMINATION, PASS, FAIL };
enum { NO_LIMITS, SINGLE_SIDED, DOUBLE_SIDED };
enum { PASS_GT, PASS_LT };
enum { PASS_BETWEEN_EXC, PASS_BETWEEN_INC, PASS_OUTSIDE_EXC, PASS_OUTSIDE_INC };
static const char *MODELS[] = { "MNUknwn", "LB478A", "LB479A", "LB480A", "LB559A", "LB579A", "LB589A", "LB679A", "LB680A" };
static const char *CONNECTORS[] = { "NOT_SET", "N_TYPE", "SMA", "K_TYPE" };
enum { OPT_FILTER, OPT_TRIGGER, OPT_RECORDER, OPT_CAL_WTY, OPT_BEST_MATCH, OPT_COUNT };
enum { TTL_IN_ENABLED, TTL_IN_INVERTED, TTL_OUT_ENABLED, TTL_OUT_INVERTED, TTL_COUNT };

typedef struct { unsigned char index, address; char sn[6]; } SDByte;
typedef struct { double freq, correction; } ResponsePoint;

typedef struct {
	/* read from the sensors file */
	int addr, model, conn, opt[OPT_COUNT], wty[3], cal[3];
	char sn[7], fw[32];
	double power, duty;
	/* set through the calls */
	int calDue[3], init, units, averages;
	double freq;
	int limitStyle, ssUnits, ssRule, dsUnits, dsRule;
	double ssLimit, dsLower, dsUpper;
	int antiAliasing, autoPulse, dcMode, offsetMode, responseMode, ttl[TTL_COUNT], ttlTimeOut;
	double criteria, dcPerCent, offset, cwRef, pulseRef[4];
	int cwRefUnits, pulseRefUnits;
	ResponsePoint response[MAX_POINTS];
	int responseCount;
	double recZero, recOne;
	int recUnits, recMode;
} Sensor;

static Sensor sensors[MAX_SENSORS];
static int count = -1;

static int lookup(const char *name, const char **names, int n) {
	for (int i = 0; i < n; ++i)
		if (strcmp(name, names[i]) == 0)
			return i;
	return 0;
}

/* one line a sensor: address serial model firmware power(dBm) duty(%) connector
 * filter trigger recorder-out cal&wty best-match (on/off) warranty-expiry cal-expiry (MM/DD/YY);
 * a line that starts with # is a comment */
static void load(void) {
	if (count >= 0)
		return;
	count = 0;
	const char *path = getenv("LB_API2_SENSORS");
	FILE *f = path ? fopen(path, "r") : NULL;
	if (!f)
		return;
	char line[512], model[32], conn[32], opt[OPT_COUNT][8];
	while (count < MAX_SENSORS && fgets(line, sizeof line, f)) {
		Sensor *s = &sensors[count];
		memset(s, 0, sizeof *s);
		if (line[0] == '#' || sscanf(line, "%d %6s %31s %31s %lf %lf %31s %7s %7s %7s %7s %7s %d/%d/%d %d/%d/%d",
				&s->addr, s->sn, model, s->fw, &s->power, &s->duty, conn, opt[0], opt[1], opt[2], opt[3], opt[4],
				&s->wty[1], &s->wty[2], &s->wty[0], &s->cal[1], &s->cal[2], &s->cal[0]) != 18)
			continue;
		s->model = lookup(model, MODELS, sizeof MODELS / sizeof *MODELS);
		s->conn = lookup(conn, CONNECTORS, sizeof CONNECTORS / sizeof *CONNECTORS);
		for (int i = 0; i < OPT_COUNT; ++i)
			s->opt[i] = strcmp(opt[i], "on") == 0;
		s->freq = 1000;
		s->averages = 1;
		s->dcPerCent = 100;
		++count;
	}
	fclose(f);
}

static Sensor *by_idx(int idx) {
	load();
	return idx >= 1 && idx <= count ? &sensors[idx - 1] : NULL;
}

static Sensor *by_addr(int addr) {
	load();
	for (int i = 0; i < count; ++i)
		if (sensors[i].addr == addr)
			return &sensors[i];
	return NULL;
}

/* a serial number matches with its trailing spaces left out */
static Sensor *by_sn(const char *sn) {
	load();
	if (!sn)
		return NULL;
	size_t len = strlen(sn);
	while (len > 0 && sn[len - 1] == ' ')
		--len;
	for (int i = 0; i < count; ++i)
		if (strlen(sensors[i].sn) == len && strncmp(sensors[i].sn, sn, len) == 0)
			return &sensors[i];
	return NULL;
}

static int valid_addr(int addr) { return addr >= 1 && addr <= 255; }
static int valid_units(int units) { return units >= 0 && units < UNITS_COUNT; }

/* ---- sensors on the bus ---- */

int LB_SensorCnt(void) {
	load();
	return count;
}

static int get_model(Sensor *s, int *model) {
	if (!s)
		return NO_SENSOR;
	*model = s->model;
	return 1;
}
int LB_GetModelNumber_Addr(int addr, int *model) { return get_model(by_addr(addr), model); }
int LB_GetModelNumber_Idx(int idx, int *model) { return get_model(by_idx(idx), model); }
int LB_GetModelNumber_SN(const char *sn, int *model) { return get_model(by_sn(sn), model); }

#define OPTION(Name, Field) \
	int LB_Get##Name(const char *sn, int *state) { \
		Sensor *s = by_sn(sn); \
		if (!s) \
			return NO_SENSOR; \
		*state = Field; \
		return 1; \
	}
OPTION(FilterOpt, s->opt[OPT_FILTER])
OPTION(TriggerOpt, s->opt[OPT_TRIGGER])
OPTION(RecorderOutOption, s->opt[OPT_RECORDER])
OPTION(CalAndWtyOption, s->opt[OPT_CAL_WTY])
OPTION(BestMatchOpt, s->opt[OPT_BEST_MATCH])
OPTION(ConnectorOption, s->conn)

static int get_date(Sensor *s, const int *date, int *year, int *month, int *day) {
	if (!s)
		return NO_SENSOR;
	*year = date[0];
	*month = date[1];
	*day = date[2];
	return 1;
}
int LB_GetWtyOptExpDate(const char *sn, int *y, int *m, int *d) { Sensor *s = by_sn(sn); return get_date(s, s ? s->wty : NULL, y, m, d); }
int LB_GetCalOptExpDate(const char *sn, int *y, int *m, int *d) { Sensor *s = by_sn(sn); return get_date(s, s ? s->cal : NULL, y, m, d); }

/* ---- index, address, identity ---- */

int LB_GetAddress_SN(const char *sn) { Sensor *s = by_sn(sn); return s ? s->addr : NO_SENSOR; }
int LB_GetAddress_Idx(int idx) { Sensor *s = by_idx(idx); return s ? s->addr : NO_SENSOR; }
int LB_GetIndex_Addr(int addr) { Sensor *s = by_addr(addr); return s ? (int)(s - sensors) + 1 : NO_SENSOR; }
int LB_GetIndex_SN(const char *sn) { Sensor *s = by_sn(sn); return s ? (int)(s - sensors) + 1 : NO_SENSOR; }

/* the new address takes effect at once; one that another sensor has is refused */
static int set_address(Sensor *s, int newAddr) {
	if (!s)
		return NO_SENSOR;
	if (!valid_addr(newAddr))
		return BAD_ARG;
	for (int i = 0; i < count; ++i)
		if (&sensors[i] != s && sensors[i].addr == newAddr)
			return ADDRESS_TAKEN;
	s->addr = newAddr;
	return 1;
}
int LB_SetAddress_Idx(int idx, int newAddr) { return set_address(by_idx(idx), newAddr); }
int LB_SetAddress_SN(const char *sn, int newAddr) { return set_address(by_sn(sn), newAddr); }
int LB_ChangeAddress(int addr, int newAddr) { return set_address(by_addr(addr), newAddr); }

int LB_AddressConflictExists(void) {
	load();
	for (int i = 0; i < count; ++i)
		for (int j = i + 1; j < count; ++j)
			if (sensors[i].addr == sensors[j].addr)
				return 1;
	return 0;
}

int LB_WillAddressConflict(int addr) {
	if (!valid_addr(addr))
		return BAD_ARG;
	return by_addr(addr) != NULL;
}

int LB_BlinkLED_Idx(int idx) { return by_idx(idx) ? 1 : NO_SENSOR; }
int LB_BlinkLED_Addr(int addr) { return by_addr(addr) ? 1 : NO_SENSOR; }
int LB_BlinkLED_SN(const char *sn) { return by_sn(sn) ? 1 : NO_SENSOR; }

int LB_IsSensorConnected_Addr(int addr) {
	if (!valid_addr(addr))
		return BAD_ARG;
	return by_addr(addr) != NULL;
}
int LB_IsSensorConnected_SN(const char *sn) { return by_sn(sn) != NULL; }

int LB_GetFirmwareVersion(int addr, char *version, int len) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (len < 1)
		return BAD_ARG;
	strncpy(version, s->fw, (size_t)len);
	return 1;
}

static int get_sn(Sensor *s, char *sn) {
	if (!s)
		return NO_SENSOR;
	memset(sn, ' ', 6);
	memcpy(sn, s->sn, strlen(s->sn));
	return 1;
}

int LB_SensorList(SDByte *list, int n) {
	load();
	int filled = 0;
	for (; filled < n && filled < count; ++filled) {
		list[filled].index = (unsigned char)(filled + 1);
		list[filled].address = (unsigned char)sensors[filled].addr;
		get_sn(&sensors[filled], list[filled].sn);
	}
	return filled;
}

int LB_GetSerNo_Idx(int idx, char *sn) { return get_sn(by_idx(idx), sn); }
int LB_GetSerNo_Addr(int addr, char *sn) { return get_sn(by_addr(addr), sn); }

int LB_SetCalDueDate(const char *sn, int year, int month, int day) {
	static const int DAYS[] = { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
	Sensor *s = by_sn(sn);
	if (!s)
		return NO_SENSOR;
	if (year < 0 || year > 99 || month < 1 || month > 12 || day < 1 || day > DAYS[month - 1]
			|| (month == 2 && day == 29 && year % 4 != 0))
		return BAD_ARG;
	s->calDue[0] = year;
	s->calDue[1] = month;
	s->calDue[2] = day;
	return 1;
}
int LB_GetCalDueDate(const char *sn, int *y, int *m, int *d) { Sensor *s = by_sn(sn); return get_date(s, s ? s->calDue : NULL, y, m, d); }

int LB_DriverVersion(void) { return DRIVER_VERSION; }

/* ---- settings that each Set stores per sensor and its Get returns ---- */

#define SETTING(Name, Type, Field, Valid) \
	int LB_Set##Name(int addr, Type value) { \
		Sensor *s = by_addr(addr); \
		if (!s) \
			return NO_SENSOR; \
		if (!(Valid)) \
			return BAD_ARG; \
		s->Field = value; \
		return 1; \
	} \
	int LB_Get##Name(int addr, Type *value) { \
		Sensor *s = by_addr(addr); \
		if (!s) \
			return NO_SENSOR; \
		*value = s->Field; \
		return 1; \
	}
#define STATE(Name, Field) SETTING(Name, int, Field, value == 0 || value == 1)

SETTING(Frequency, double, freq, value > 0)
SETTING(MeasurementPowerUnits, int, units, valid_units(value))
SETTING(Averages, int, averages, value >= 1)
SETTING(LimitEnabled, int, limitStyle, value >= NO_LIMITS && value <= DOUBLE_SIDED)
STATE(AntiAliasingEnabled, antiAliasing)
STATE(AutoPulseEnabled, autoPulse)
SETTING(PulseCriteria, double, criteria, 1)
STATE(DutyCycleEnabled, dcMode)
SETTING(DutyCyclePerCent, double, dcPerCent, value > 0 && value <= 100)
STATE(OffsetEnabled, offsetMode)
SETTING(Offset, double, offset, 1)
STATE(ResponseEnabled, responseMode)
STATE(TTLTriggerInEnabled, ttl[TTL_IN_ENABLED])
STATE(TTLTriggerInInverted, ttl[TTL_IN_INVERTED])
STATE(TTLTriggerOutEnabled, ttl[TTL_OUT_ENABLED])
STATE(TTLTriggerOutInverted, ttl[TTL_OUT_INVERTED])
SETTING(TTLTriggerInTimeOut, int, ttlTimeOut, value >= 0)
STATE(RecorderOutEnabled, recMode)

int LB_SetSingleSidedLimit(int addr, double limit, int units, int rule) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (!valid_units(units) || (rule != PASS_GT && rule != PASS_LT))
		return BAD_ARG;
	s->ssLimit = limit;
	s->ssUnits = units;
	s->ssRule = rule;
	return 1;
}

int LB_GetSingleSidedLimit(int addr, double *limit, int *units, int *rule) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	*limit = s->ssLimit;
	*units = s->ssUnits;
	*rule = s->ssRule;
	return 1;
}

int LB_SetDoubleSidedLimit(int addr, double lower, double upper, int units, int rule) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (!valid_units(units) || rule < PASS_BETWEEN_EXC || rule > PASS_OUTSIDE_INC || lower > upper)
		return BAD_ARG;
	s->dsLower = lower;
	s->dsUpper = upper;
	s->dsUnits = units;
	s->dsRule = rule;
	return 1;
}

int LB_GetDoubleSidedLimit(int addr, double *lower, double *upper, int *units, int *rule) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	*lower = s->dsLower;
	*upper = s->dsUpper;
	*units = s->dsUnits;
	*rule = s->dsRule;
	return 1;
}

int LB_SetCWReference(int addr, double reference, int units) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (!valid_units(units) || units == DBREL)
		return BAD_ARG;
	s->cwRef = reference;
	s->cwRefUnits = units;
	return 1;
}

int LB_GetCWReference(int addr, double *reference, int *units) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	*reference = s->cwRef;
	*units = s->cwRefUnits;
	return 1;
}

int LB_SetPulseReference(int addr, double pulse, double peak, double avg, double dutyCycle, int units) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (!valid_units(units) || units == DBREL)
		return BAD_ARG;
	s->pulseRef[0] = pulse;
	s->pulseRef[1] = peak;
	s->pulseRef[2] = avg;
	s->pulseRef[3] = dutyCycle;
	s->pulseRefUnits = units;
	return 1;
}

int LB_GetPulseReference(int addr, double *pulse, double *peak, double *avg, double *dutyCycle, int *units) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	*pulse = s->pulseRef[0];
	*peak = s->pulseRef[1];
	*avg = s->pulseRef[2];
	*dutyCycle = s->pulseRef[3];
	*units = s->pulseRefUnits;
	return 1;
}

int LB_SetResponse(int addr, const ResponsePoint *points, int n) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (n < 1 || n > MAX_POINTS)
		return BAD_ARG;
	memcpy(s->response, points, (size_t)n * sizeof *points);
	s->responseCount = n;
	return 1;
}

/* fills at most *n points and sets *n to how many it filled */
int LB_GetResponse(int addr, ResponsePoint *points, int *n) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (*n < 0)
		return BAD_ARG;
	if (*n > s->responseCount)
		*n = s->responseCount;
	memcpy(points, s->response, (size_t)*n * sizeof *points);
	return 1;
}

int LB_SetRecorderOutSetup(int addr, double zero, double one, int units) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	if (!valid_units(units))
		return BAD_ARG;
	s->recZero = zero;
	s->recOne = one;
	s->recUnits = units;
	return 1;
}

int LB_GetRecorderOutSetup(int addr, double *zero, double *one, int *units) {
	Sensor *s = by_addr(addr);
	if (!s)
		return NO_SENSOR;
	*zero = s->recZero;
	*one = s->recOne;
	*units = s->recUnits;
	return 1;
}

/* ---- measuring ---- */

static int initialize(Sensor *s) {
	if (!s)
		return NO_SENSOR;
	s->init = 1;
	return 1;
}
int LB_InitializeSensor_Idx(int idx) { return initialize(by_idx(idx)); }
int LB_InitializeSensor_Addr(int addr) { return initialize(by_addr(addr)); }
int LB_InitializeSensor_SN(const char *sn) { return initialize(by_sn(sn)); }

/* dBm given in the units; dB relative is against rel (dBm); V and dBuV are across 50 ohms */
static double in_units(double dbm, int units, double rel) {
	double watts = pow(10, dbm / 10) / 1000;
	switch (units) {
	case DBW: return dbm - 30;
	case DBKW: return dbm - 60;
	case DBUV: return dbm + 90 + 10 * log10(50);
	case W: return watts;
	case V: return sqrt(watts * 50);
	case DBREL: return dbm - rel;
	default: return dbm;
	}
}

static double to_dbm(double value, int units, double rel) {
	switch (units) {
	case DBW: return value + 30;
	case DBKW: return value + 60;
	case DBUV: return value - 90 - 10 * log10(50);
	case W: return 10 * log10(value * 1000);
	case V: return 10 * log10(value * value / 50 * 1000);
	case DBREL: return value + rel;
	default: return value;
	}
}

/* the response correction (dB) at the set frequency, linear between the two nearest points */
static double correction(const Sensor *s) {
	const ResponsePoint *lo = NULL, *hi = NULL;
	for (int i = 0; i < s->responseCount; ++i) {
		const ResponsePoint *p = &s->response[i];
		if (p->freq <= s->freq && (!lo || p->freq > lo->freq))
			lo = p;
		if (p->freq >= s->freq && (!hi || p->freq < hi->freq))
			hi = p;
	}
	if (!lo || !hi)
		return lo ? lo->correction : hi ? hi->correction : 0;
	if (hi->freq == lo->freq)
		return lo->correction;
	return lo->correction + (hi->correction - lo->correction) * (s->freq - lo->freq) / (hi->freq - lo->freq);
}

/* the average and pulse power (dBm) and the duty cycle (fraction) of an initialized sensor */
static Sensor *measure(int addr, int *rslt, double *avg, double *pulse, double *dutyCycle) {
	Sensor *s = by_addr(addr);
	*rslt = !s ? NO_SENSOR : !s->init ? NOT_INITIALIZED : 1;
	if (*rslt < 0)
		return NULL;
	*dutyCycle = s->duty / 100;
	*avg = s->power + 10 * log10(*dutyCycle) + (s->offsetMode ? s->offset : 0) + (s->responseMode ? correction(s) : 0);
	if (s->dcMode)
		*dutyCycle = s->dcPerCent / 100;
	*pulse = *avg - 10 * log10(*dutyCycle);
	return s;
}

static int judge(const Sensor *s, double dbm) {
	double rel = to_dbm(s->cwRef, s->cwRefUnits, 0);
	if (s->limitStyle == SINGLE_SIDED) {
		double limit = to_dbm(s->ssLimit, s->ssUnits, rel);
		return (s->ssRule == PASS_GT ? dbm > limit : dbm < limit) ? PASS : FAIL;
	}
	if (s->limitStyle == DOUBLE_SIDED) {
		double lower = to_dbm(s->dsLower, s->dsUnits, rel), upper = to_dbm(s->dsUpper, s->dsUnits, rel);
		int inside = lower < dbm && dbm < upper, onOrInside = lower <= dbm && dbm <= upper;
		switch (s->dsRule) {
		case PASS_BETWEEN_EXC: return inside ? PASS : FAIL;
		case PASS_BETWEEN_INC: return onOrInside ? PASS : FAIL;
		case PASS_OUTSIDE_EXC: return onOrInside ? FAIL : PASS;
		default: return inside ? FAIL : PASS;
		}
	}
	return NO_DETERMINATION;
}

int LB_MeasureCW_PF(int addr, double *cw, int *pf) {
	int rslt;
	double avg, pulse, dutyCycle;
	Sensor *s = measure(addr, &rslt, &avg, &pulse, &dutyCycle);
	if (!s)
		return rslt;
	*cw = in_units(avg, s->units, to_dbm(s->cwRef, s->cwRefUnits, 0));
	if (pf)
		*pf = judge(s, avg);
	return 1;
}

int LB_MeasureCW(int addr, double *cw) { return LB_MeasureCW_PF(addr, cw, NULL); }

int LB_MeasurePulse_PF(int addr, double *pulse, double *peak, double *cw, double *dutyCycle, int *pf) {
	int rslt;
	double avgDbm, pulseDbm;
	Sensor *s = measure(addr, &rslt, &avgDbm, &pulseDbm, dutyCycle);
	if (!s)
		return rslt;
	*pulse = in_units(pulseDbm, s->units, to_dbm(s->pulseRef[0], s->pulseRefUnits, 0));
	*peak = in_units(pulseDbm, s->units, to_dbm(s->pulseRef[1], s->pulseRefUnits, 0));
	*cw = in_units(avgDbm, s->units, to_dbm(s->pulseRef[2], s->pulseRefUnits, 0));
	if (pf)
		*pf = judge(s, pulseDbm);
	return 1;
}

int LB_MeasurePulse(int addr, double *pulse, double *peak, double *cw, double *dutyCycle) {
	return LB_MeasurePulse_PF(addr, pulse, peak, cw, dutyCycle, NULL);
}
