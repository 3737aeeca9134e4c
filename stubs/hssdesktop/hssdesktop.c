/* Stand-in for the native sound library hssdesktop.d, which can't be had here. It exports every
 * function that src/hssNET/Wrapper.cs declares and plays nothing aloud, but keeps the engine's
 * bookkeeping: each speaker, sound, music and channel keeps the values set on it; WAV files and
 * WAV images in memory are read for their rate and length; a playing channel's position runs on
 * at its frequency in real time until it reaches the end (or wraps, when it loops).
 * Channels are numbered from 0: first the speaker's music channels, then its sound channels.
 * Built with gcc as libhssdesktop.d.so by hssNET.csproj. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define HSS_OK 0
#define HSS_ERR_ALLOCATED (-2)
#define HSS_ERR_FILE_FORMAT (-100)
#define HSS_ERR_FILE_NOTFOUND (-200)
#define HSS_ERR_PLAY (-1000)
#define HSS_ERR_BUFFERLENGTH (-10000)
#define HSS_PLAY_FREE 0x10000000u
#define HSS_PLAY_PAUSED 0x20000000u
#define HSS_PLAY_CHANNEL 0x0FFFFFFFu

/* A sound or a music: its settings and what was loaded into it. */
typedef struct { unsigned volume, frequency, speed, pan, length; int loop, maxplaybacks, loaded; } Sample;

typedef struct Speaker Speaker;
typedef struct {
	Speaker *speaker;
	int busy, paused, loop;
	unsigned volume, frequency, speed, pan, length;
	double position, stamp;
} Channel;

struct Speaker {
	int open, suspended, bufferLength;
	unsigned musics, sounds, volumeSounds, volumeMusics;
	Channel *channels;
};

static double now(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec + t.tv_nsec / 1e9;
}

/* Brings the channel's position up to now; a channel that passes its end stops, unless it loops. */
static void update(Channel *c)
{
	double t = now();
	if (c->busy && !c->paused && !c->speaker->suspended) {
		c->position += (t - c->stamp) * c->frequency;
		if (c->position >= c->length) {
			if (c->loop && c->length)
				c->position = fmod(c->position, c->length);
			else
				c->busy = 0, c->position = 0;
		}
	}
	c->stamp = t;
}

static unsigned le16(const unsigned char *p) { return p[0] | p[1] << 8; }
static unsigned le32(const unsigned char *p) { return le16(p) | (unsigned)le16(p + 2) << 16; }

/* Reads a RIFF WAVE image: the rate from its "fmt " chunk, the length in samples from "data". */
static int readWav(Sample *s, const unsigned char *b, size_t n)
{
	size_t p = 12;
	unsigned rate = 0, align = 0;
	if (n < 12 || memcmp(b, "RIFF", 4) || memcmp(b + 8, "WAVE", 4))
		return HSS_ERR_FILE_FORMAT;
	while (p + 8 <= n) {
		unsigned size = le32(b + p + 4);
		if (!memcmp(b + p, "fmt ", 4) && size >= 16 && p + 24 <= n) {
			rate = le32(b + p + 12);
			align = le16(b + p + 20);
		} else if (!memcmp(b + p, "data", 4) && rate && align) {
			s->frequency = rate;
			s->length = size / align;
			s->loaded = 1;
			return HSS_OK;
		}
		p += 8 + (size_t)size + (size & 1);
	}
	return HSS_ERR_FILE_FORMAT;
}

static int loadFile(Sample *s, const char *name)
{
	char *path = strdup(name), *c;
	unsigned char *buf;
	long n;
	int result;
	FILE *f;
	for (c = path; *c; c++)
		if (*c == '\\')
			*c = '/';
	f = fopen(path, "rb");
	free(path);
	if (!f)
		return HSS_ERR_FILE_NOTFOUND;
	fseek(f, 0, SEEK_END);
	n = ftell(f);
	rewind(f);
	buf = malloc(n > 0 ? n : 1);
	n = fread(buf, 1, n > 0 ? n : 0, f);
	fclose(f);
	result = readWav(s, buf, n);
	free(buf);
	return result;
}

static int loadMemory(Sample *s, const unsigned char *mem)
{
	if (memcmp(mem, "RIFF", 4))
		return HSS_ERR_FILE_FORMAT;
	return readWav(s, mem, 8 + (size_t)le32(mem + 4));
}

static Sample *createSample(void)
{
	Sample *s = calloc(1, sizeof(Sample));
	s->volume = 255;
	s->pan = 128;
	s->speed = 100;
	return s;
}

/* Puts a sample on a free channel of its group (HSS_PLAY_FREE) or on the channel in the low bits. */
static int play(Speaker *sp, Sample *s, unsigned flags, int music)
{
	unsigned first = music ? 0 : sp->musics, count = music ? sp->musics : sp->sounds, i = 0;
	Channel *c;
	if (!sp->open || !s->loaded)
		return HSS_ERR_PLAY;
	if (flags & HSS_PLAY_FREE) {
		for (; i < count; i++) {
			update(&sp->channels[first + i]);
			if (!sp->channels[first + i].busy)
				break;
		}
	} else
		i = (flags & HSS_PLAY_CHANNEL) - first;
	if (i >= count)
		return HSS_ERR_PLAY;
	c = &sp->channels[first + i];
	c->busy = 1;
	c->paused = (flags & HSS_PLAY_PAUSED) != 0;
	c->loop = s->loop;
	c->volume = s->volume;
	c->frequency = s->frequency;
	c->speed = s->speed;
	c->pan = s->pan;
	c->length = s->length;
	c->position = 0;
	c->stamp = now();
	return first + i;
}

/* What the group calls do to each channel: 0 stop, 1 pause, 2 resume; 3 only counts the busy ones. */
static unsigned group(Speaker *sp, int music, int action)
{
	unsigned first = music ? 0 : sp->musics, count = music ? sp->musics : sp->sounds, i, busy = 0;
	for (i = first; sp->open && i < first + count; i++) {
		Channel *c = &sp->channels[i];
		update(c);
		if (action == 0)
			c->busy = c->paused = 0, c->position = 0;
		else if (action != 3)
			c->paused = c->busy && action == 1;
		busy += c->busy;
	}
	return busy;
}

#define ACCESSORS(prefix, T, type, Name, field) \
	void prefix##_set##Name(T *o, type v) { o->field = v; } \
	type prefix##_get##Name(T *o) { return o->field; }
#define SAMPLE(prefix) \
	Sample *prefix##_create(void) { return createSample(); } \
	void prefix##_destroy(Sample *s) { free(s); } \
	ACCESSORS(prefix, Sample, unsigned, Volume, volume) \
	ACCESSORS(prefix, Sample, unsigned, Frequency, frequency) \
	ACCESSORS(prefix, Sample, unsigned, Speed, speed) \
	ACCESSORS(prefix, Sample, int, Loop, loop) \
	ACCESSORS(prefix, Sample, unsigned, Pan, pan) \
	int prefix##_loadFile(Sample *s, const char *name) { return loadFile(s, name); } \
	int prefix##_loadMemory(Sample *s, const unsigned char *mem, int copytomem) { return loadMemory(s, mem); }

SAMPLE(hssMusic)
SAMPLE(hssSound)
ACCESSORS(hssSound, Sample, int, Maxplaybacks, maxplaybacks)

/* A channel's settings take effect from now on, so the position is brought up to date first. */
#define CHANNEL_ACCESSORS(type, Name, field) \
	void hssChannel_set##Name(Channel *c, type v) { update(c); c->field = v; } \
	type hssChannel_get##Name(Channel *c) { update(c); return c->field; }
CHANNEL_ACCESSORS(unsigned, Volume, volume)
CHANNEL_ACCESSORS(unsigned, Frequency, frequency)
CHANNEL_ACCESSORS(unsigned, Speed, speed)
CHANNEL_ACCESSORS(int, Loop, loop)
CHANNEL_ACCESSORS(unsigned, Pan, pan)

void hssChannel_setPosition(Channel *c, unsigned p) { update(c); c->position = p; }
unsigned hssChannel_getPosition(Channel *c) { update(c); return (unsigned)c->position; }
unsigned hssChannel_length(Channel *c) { return c->length; }
void hssChannel_stop(Channel *c) { c->busy = c->paused = 0; c->position = 0; }
void hssChannel_pause(Channel *c) { update(c); c->paused = c->busy; }
void hssChannel_resume(Channel *c) { update(c); c->paused = 0; }
int hssChannel_playing(Channel *c) { update(c); return c->busy; }
int hssChannel_paused(Channel *c) { update(c); return c->paused; }

Speaker *hssSpeaker_create(void)
{
	Speaker *sp = calloc(1, sizeof(Speaker));
	sp->bufferLength = 100;
	sp->volumeSounds = sp->volumeMusics = 255;
	return sp;
}

int hssSpeaker_close(Speaker *sp)
{
	free(sp->channels);
	sp->channels = NULL;
	sp->open = 0;
	return HSS_OK;
}

void hssSpeaker_destroy(Speaker *sp) { hssSpeaker_close(sp); free(sp); }

int hssSpeaker_setBufferLength(Speaker *sp, int ms)
{
	if (ms <= 0)
		return HSS_ERR_BUFFERLENGTH;
	sp->bufferLength = ms;
	return HSS_OK;
}

int hssSpeaker_getBufferLength(Speaker *sp) { return sp->bufferLength; }

int hssSpeaker_open(Speaker *sp, unsigned freqmix, unsigned bps, int stereo, unsigned maxmodchannels, unsigned maxsfxchannels)
{
	unsigned i;
	if (sp->open)
		return HSS_ERR_ALLOCATED;
	sp->musics = maxmodchannels;
	sp->sounds = maxsfxchannels;
	sp->channels = calloc(maxmodchannels + maxsfxchannels + 1, sizeof(Channel));
	for (i = 0; i < maxmodchannels + maxsfxchannels; i++)
		sp->channels[i].speaker = sp;
	sp->open = 1;
	return HSS_OK;
}

/* Suspending holds every channel where it is; resuming lets them run on from there. */
static void suspend(Speaker *sp, int suspended)
{
	unsigned i;
	for (i = 0; sp->open && i < sp->musics + sp->sounds; i++)
		update(&sp->channels[i]);
	sp->suspended = suspended;
}

void hssSpeaker_suspend(Speaker *sp) { suspend(sp, 1); }
void hssSpeaker_resume(Speaker *sp) { suspend(sp, 0); }

Channel *hssSpeaker_channel(Speaker *sp, int chl)
{
	if (!sp->open || chl < 0 || (unsigned)chl >= sp->musics + sp->sounds)
		return NULL;
	return &sp->channels[chl];
}

unsigned hssSpeaker_maxChannelMusics(Speaker *sp) { return sp->musics; }
unsigned hssSpeaker_maxChannelSounds(Speaker *sp) { return sp->sounds; }
unsigned hssSpeaker_playingChannelMusics(Speaker *sp) { return group(sp, 1, 3); }
unsigned hssSpeaker_playingChannelSounds(Speaker *sp) { return group(sp, 0, 3); }
int hssSpeaker_playSound(Speaker *sp, Sample *s, unsigned flags) { return play(sp, s, flags, 0); }
void hssSpeaker_stopSounds(Speaker *sp) { group(sp, 0, 0); }
void hssSpeaker_pauseSounds(Speaker *sp) { group(sp, 0, 1); }
void hssSpeaker_unpauseSounds(Speaker *sp) { group(sp, 0, 2); }
int hssSpeaker_playMusic(Speaker *sp, Sample *s, unsigned flags) { return play(sp, s, flags, 1); }
void hssSpeaker_stopMusics(Speaker *sp) { group(sp, 1, 0); }
void hssSpeaker_pauseMusics(Speaker *sp) { group(sp, 1, 1); }
void hssSpeaker_unpauseMusics(Speaker *sp) { group(sp, 1, 2); }
ACCESSORS(hssSpeaker, Speaker, unsigned, VolumeSounds, volumeSounds)
ACCESSORS(hssSpeaker, Speaker, unsigned, VolumeMusics, volumeMusics)
