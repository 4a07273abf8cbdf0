/* A plain stand-in for the TUTK IOTC/AV SDK (IOTCAPIs.dll, AVAPIs.dll), which can't be had here. Written from the
 * project's callers (src/Interop/InteropConstants.cs) and the SDK's public names and error codes; not the vendor's
 * code. Each connected session is a small simulated camera: the test adds the known devices (tutk_add_device); a
 * connect to an unknown UID fails with IOTC_ER_UNLICENSE, a wrong password fails avClientStart with
 * AV_ER_WRONG_VIEWACCorPWD; video frames (25 a second) flow only between IOTYPE_USER_IPCAM_START and _STOP, audio
 * (50 a second) only between _AUDIOSTART and _AUDIOSTOP, else AV_ER_DATA_NOREADY; the voice call's keep-alive read
 * answers what was last written; the LAN search reports the known devices; tutk_last_ioctrl reads the last IOCtrl a
 * device's session received. The test build links the one .so as IOTCAPIs.dll and AVAPIs.dll (one shared state). */
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <time.h>

enum { IOTC_ER_ALREADY_INITIALIZED = -3, IOTC_ER_UNLICENSE = -10, IOTC_ER_NOT_INITIALIZED = -12, IOTC_ER_TIMEOUT = -13,
       IOTC_ER_INVALID_SID = -14, IOTC_ER_EXCEED_MAX_SESSION = -18, IOTC_ER_CH_NOT_ON = -26,
       IOTC_ER_SESSION_NO_FREE_CHANNEL = -31 };
enum { AV_ER_INVALID_ARG = -20000, AV_ER_BUFPARA_MAXSIZE_INSUFF = -20001, AV_ER_EXCEED_MAX_CHANNEL = -20002,
       AV_ER_WRONG_VIEWACCorPWD = -20009, AV_ER_INVALID_SID = -20010, AV_ER_TIMEOUT = -20011,
       AV_ER_DATA_NOREADY = -20012, AV_ER_NOT_INITIALIZED = -20019 };
/* IOCtrl types as InteropConstants gives them (the voice call's are the project's picks) */
enum { IPCAM_START = 0x01FF, IPCAM_STOP = 0x02FF, AUDIOSTART = 0x0300, AUDIOSTOP = 0x0301, SPEAKERSTART = 0x0350,
       SPEAKERSTOP = 0x0351, VOICECALL_REQ = 0x6001, VOICECALL_HUNG_UP = 0x6003 };
enum { CALL_UNSTART = 0, CALL_WAITING = 1, CALL_CALLING = 2 };
enum { MAX_DEV = 64, MAX_SID = 16, MAX_AV = 32, MAX_CH = 32, MAX_IO = 1024 };
enum { VIDEO_SIZE = 8000, VIDEO_MS = 40, AUDIO_SIZE = 160, AUDIO_MS = 20 }; /* H.264 frames, G.711 A-law 20 ms */

typedef struct { uint16_t codec_id; uint8_t flags, cam_index, onlineNum, reserve1[3]; uint32_t reserve2, timestamp; } FRAMEINFO_t;
struct st_SInfo { uint8_t Mode; char CorD, UID[21], RemoteIP[17]; uint16_t RemotePort; uint32_t TX_Packetcount,
                  RX_Packetcount, IOTCVersion; uint16_t VID, PID, GID; uint8_t NatType, isSecure; };
struct st_LanSearchInfo2 { char UID[21], IP[16]; uint16_t port; char DeviceName[129], Reserved; };

typedef struct { char uid[21], name[129], ip[16], pwd[65]; uint16_t port; uint32_t io_type; int io_size;
                 uint8_t io[MAX_IO]; } Device;
typedef struct { int used; Device *dev; uint32_t chans; int video, audio; long long video_t0, audio_t0;
                 uint32_t video_n, audio_n, call_sid, call_status; int speaker_ch, alive_ch, reply_size;
                 uint8_t reply[20]; } Session;
typedef struct { int used, sid, serv; } AvChannel;

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static Device devs[MAX_DEV];
static int ndev, iotc_init, av_init;
static Session ses[MAX_SID];
static AvChannel avs[MAX_AV];

#define LOCKED(expr) do { pthread_mutex_lock(&mu); int r_ = (expr); pthread_mutex_unlock(&mu); return r_; } while (0)

static long long now_ms(void) { struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t); return t.tv_sec * 1000LL + t.tv_nsec / 1000000; }
static uint32_t le32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static void copy_str(char *dst, const char *src, size_t n) { memset(dst, 0, n); if (src) memcpy(dst, src, strnlen(src, n - 1)); }
static Session *session(int sid) { return sid >= 0 && sid < MAX_SID && ses[sid].dev ? &ses[sid] : NULL; }
static Session *av_session(int av, int serv)
{
    return av >= 0 && av < MAX_AV && avs[av].used && avs[av].serv == serv ? session(avs[av].sid) : NULL;
}
static Device *find_device(const char *uid)
{
    for (int i = 0; uid && i < ndev; i++) if (!strcmp(devs[i].uid, uid)) return &devs[i];
    return NULL;
}
static int new_av(int sid, int serv)
{
    for (int i = 0; i < MAX_AV; i++)
        if (!avs[i].used) { avs[i] = (AvChannel){ 1, sid, serv }; return i; }
    return AV_ER_EXCEED_MAX_CHANNEL;
}
/* frames the camera has produced since the stream started, the first one at once */
static uint32_t due(long long t0, int period) { return (uint32_t)((now_ms() - t0) / period + 1); }
static void frame(uint8_t *buf, int size, uint32_t n, uint8_t fill, void *info, int info_max, FRAMEINFO_t fi)
{
    memset(buf, fill, size);
    memcpy(buf, &n, 4);
    memcpy(info, &fi, info_max < (int)sizeof fi ? info_max : (int)sizeof fi);
}

/* ---- test-only calls ---- */
void tutk_add_device(const char *uid, const char *name, const char *ip, unsigned short port, const char *pwd)
{
    pthread_mutex_lock(&mu);
    Device *d = find_device(uid);
    if (!d && ndev < MAX_DEV) d = &devs[ndev++];
    if (d) {
        copy_str(d->uid, uid, sizeof d->uid); copy_str(d->name, name, sizeof d->name);
        copy_str(d->ip, ip, sizeof d->ip); copy_str(d->pwd, pwd, sizeof d->pwd);
        d->port = port; d->io_size = -1;
    }
    pthread_mutex_unlock(&mu);
}

/* the last IOCtrl the device's session received: type and bytes; returns its size, -1 if none */
int tutk_last_ioctrl(const char *uid, unsigned int *type, uint8_t *buf, int max)
{
    pthread_mutex_lock(&mu);
    Device *d = find_device(uid);
    int n = d ? d->io_size : -1;
    if (n >= 0) { *type = d->io_type; memcpy(buf, d->io, n < max ? n : max); }
    pthread_mutex_unlock(&mu);
    return n;
}

/* ---- IOTC ---- */
static int initialize(void)
{
    if (iotc_init) return IOTC_ER_ALREADY_INITIALIZED;
    memset(ses, 0, sizeof ses);
    iotc_init = 1;
    return 0;
}
int IOTC_Initialize2(unsigned short port) { (void)port; LOCKED(initialize()); }
int IOTC_DeInitialize(void) { LOCKED((memset(ses, 0, sizeof ses), iotc_init = 0)); }

static int get_session_id(void)
{
    if (!iotc_init) return IOTC_ER_NOT_INITIALIZED;
    for (int i = 0; i < MAX_SID; i++)
        if (!ses[i].used) { memset(&ses[i], 0, sizeof ses[i]); ses[i].used = 1; return i; }
    return IOTC_ER_EXCEED_MAX_SESSION;
}
int IOTC_Get_SessionID(void) { LOCKED(get_session_id()); }

static int connect_uid(const char *uid, int sid)
{
    if (!iotc_init) return IOTC_ER_NOT_INITIALIZED;
    if (sid < 0 || sid >= MAX_SID || !ses[sid].used || ses[sid].dev) return IOTC_ER_INVALID_SID;
    Device *d = find_device(uid);
    if (!d) { ses[sid].used = 0; return IOTC_ER_UNLICENSE; }
    ses[sid].dev = d;
    ses[sid].chans = 1;                 /* channel 0 is on once connected */
    ses[sid].speaker_ch = ses[sid].alive_ch = -1;
    d->io_size = -1;
    return sid;
}
int IOTC_Connect_ByUID_Parallel(const char *uid, int sid) { LOCKED(connect_uid(uid, sid)); }
int IOTC_Connect_Stop_BySID(int sid) { LOCKED(sid >= 0 && sid < MAX_SID ? 0 : IOTC_ER_INVALID_SID); }

static int session_check(int sid, struct st_SInfo *info)
{
    Session *s = session(sid);
    if (!s) return IOTC_ER_INVALID_SID;
    memset(info, 0, sizeof *info);
    info->Mode = 2;                     /* LAN */
    copy_str(info->UID, s->dev->uid, sizeof info->UID);
    copy_str(info->RemoteIP, s->dev->ip, sizeof info->RemoteIP);
    info->RemotePort = s->dev->port;
    return 0;
}
int IOTC_Session_Check(int sid, struct st_SInfo *info) { LOCKED(session_check(sid, info)); }

static int session_close(int sid)
{
    if (sid < 0 || sid >= MAX_SID) return 0;
    for (int i = 0; i < MAX_AV; i++) if (avs[i].used && avs[i].sid == sid) avs[i].used = 0;
    memset(&ses[sid], 0, sizeof ses[sid]);
    return 0;
}
void IOTC_Session_Close(int sid) { pthread_mutex_lock(&mu); session_close(sid); pthread_mutex_unlock(&mu); }

/* a free channel is turned on as it is handed out */
static int free_channel(int sid)
{
    Session *s = session(sid);
    if (!s) return IOTC_ER_INVALID_SID;
    for (int ch = 1; ch < MAX_CH; ch++) if (!(s->chans & 1u << ch)) { s->chans |= 1u << ch; return ch; }
    return IOTC_ER_SESSION_NO_FREE_CHANNEL;
}
int IOTC_Session_Get_Free_Channel(int sid) { LOCKED(free_channel(sid)); }

static int channel_set(int sid, unsigned char ch, int on)
{
    Session *s = session(sid);
    if (!s) return IOTC_ER_INVALID_SID;
    if (ch >= MAX_CH) return IOTC_ER_CH_NOT_ON;
    s->chans = on ? s->chans | 1u << ch : s->chans & ~(1u << ch);
    return 0;
}
int IOTC_Session_Channel_ON(int sid, unsigned char ch) { LOCKED(channel_set(sid, ch, 1)); }
int IOTC_Session_Channel_OFF(int sid, unsigned char ch) { LOCKED(channel_set(sid, ch, 0)); }

/* the keep-alive: the camera answers a write of {session, index, phone} with {session, index, its call session,
   call status, phone} */
static int session_write(int sid, const uint8_t *buf, int size, unsigned char ch)
{
    Session *s = session(sid);
    if (!s) return IOTC_ER_INVALID_SID;
    if (ch >= MAX_CH || !(s->chans & 1u << ch)) return IOTC_ER_CH_NOT_ON;
    if (ch == s->alive_ch && size >= 12) {
        uint32_t r[5] = { le32(buf), le32(buf + 4), s->call_sid, s->call_status, le32(buf + 8) };
        memcpy(s->reply, r, sizeof r);
        s->reply_size = sizeof r;
    }
    return size;
}
int IOTC_Session_Write(int sid, const char *buf, int size, unsigned char ch) { LOCKED(session_write(sid, (const uint8_t *)buf, size, ch)); }

static int session_read(int sid, char *buf, int max, unsigned char ch)
{
    Session *s = session(sid);
    if (!s) return IOTC_ER_INVALID_SID;
    if (ch >= MAX_CH || !(s->chans & 1u << ch)) return IOTC_ER_CH_NOT_ON;
    if (ch != s->alive_ch || !s->reply_size) return IOTC_ER_TIMEOUT;
    int n = s->reply_size < max ? s->reply_size : max;
    memcpy(buf, s->reply, n);
    s->reply_size = 0;
    return n;
}
int IOTC_Session_Read(int sid, char *buf, int max, unsigned int timeout, unsigned char ch) { (void)timeout; LOCKED(session_read(sid, buf, max, ch)); }

static int lan_search(struct st_LanSearchInfo2 *out, int len)
{
    if (!iotc_init) return IOTC_ER_NOT_INITIALIZED;
    int n = ndev < len ? ndev : len;
    for (int i = 0; i < n; i++) {
        memset(&out[i], 0, sizeof out[i]);
        copy_str(out[i].UID, devs[i].uid, sizeof out[i].UID);
        copy_str(out[i].IP, devs[i].ip, sizeof out[i].IP);
        copy_str(out[i].DeviceName, devs[i].name, sizeof out[i].DeviceName);
        out[i].port = devs[i].port;
    }
    return n;
}
int IOTC_Lan_Search2(struct st_LanSearchInfo2 *out, int len, int wait_ms) { (void)wait_ms; LOCKED(lan_search(out, len)); }

/* ---- AV ---- */
int avInitialize(int max) { LOCKED((memset(avs, 0, sizeof avs), av_init = 1, max < MAX_AV ? max : MAX_AV)); }
int avDeInitialize(void) { LOCKED(av_init ? (memset(avs, 0, sizeof avs), av_init = 0) : AV_ER_NOT_INITIALIZED); }

static int client_start(int sid, const char *pwd, unsigned int *serv_type)
{
    if (!av_init) return AV_ER_NOT_INITIALIZED;
    Session *s = session(sid);
    if (!s) return AV_ER_INVALID_SID;
    if (!pwd || strcmp(pwd, s->dev->pwd)) return AV_ER_WRONG_VIEWACCorPWD;
    *serv_type = 0;
    return new_av(sid, 0);
}
int avClientStart(int sid, const char *acc, const char *pwd, unsigned int timeout, unsigned int *serv_type, unsigned char ch)
{
    (void)acc; (void)timeout; (void)ch;
    LOCKED(client_start(sid, pwd, serv_type));
}

static int client_stop(int av)
{
    Session *s = av_session(av, 0);
    if (s) { s->video = s->audio = 0; avs[av].used = 0; }
    return 0;
}
void avClientStop(int av) { pthread_mutex_lock(&mu); client_stop(av); pthread_mutex_unlock(&mu); }

static int clean_local_buf(int av)
{
    Session *s = av_session(av, 0);
    if (!s) return AV_ER_INVALID_SID;
    if (s->video) s->video_n = due(s->video_t0, VIDEO_MS);
    if (s->audio) s->audio_n = due(s->audio_t0, AUDIO_MS);
    return 0;
}
int avClientCleanLocalBuf(int av) { LOCKED(clean_local_buf(av)); }

/* the camera connects back as the AV client on the channel SPEAKERSTART named */
static int serv_start(int sid, unsigned char ch)
{
    if (!av_init) return AV_ER_NOT_INITIALIZED;
    Session *s = session(sid);
    if (!s) return AV_ER_INVALID_SID;
    return s->speaker_ch == ch ? new_av(sid, 1) : AV_ER_TIMEOUT;
}
int avServStart(int sid, const char *acc, const char *pwd, unsigned int timeout, unsigned int serv_type, unsigned char ch)
{
    (void)acc; (void)pwd; (void)timeout; (void)serv_type;
    LOCKED(serv_start(sid, ch));
}
void avServStop(int av) { pthread_mutex_lock(&mu); if (av_session(av, 1)) avs[av].used = 0; pthread_mutex_unlock(&mu); }

static int send_ioctrl(int av, unsigned int type, const uint8_t *data, int size)
{
    Session *s = av_session(av, 0);
    if (!s) return AV_ER_INVALID_SID;
    if (size < 0 || size > MAX_IO || (size && !data)) return AV_ER_INVALID_ARG;
    Device *d = s->dev;
    d->io_type = type; d->io_size = size;
    memcpy(d->io, data, size);
    switch (type) {
    case IPCAM_START: s->video = 1; s->video_t0 = now_ms(); s->video_n = 0; break;
    case IPCAM_STOP: s->video = 0; break;
    case AUDIOSTART: s->audio = 1; s->audio_t0 = now_ms(); s->audio_n = 0; break;
    case AUDIOSTOP: s->audio = 0; break;
    case VOICECALL_REQ: if (size >= 4) { s->call_sid = le32(data); s->call_status = CALL_WAITING; } break;
    case SPEAKERSTART: if (size >= 8) { s->speaker_ch = le32(data); s->alive_ch = le32(data + 4); s->call_status = CALL_CALLING; } break;
    case SPEAKERSTOP: s->speaker_ch = -1; break;
    case VOICECALL_HUNG_UP: s->call_status = CALL_UNSTART; s->alive_ch = -1; break;
    }
    return 0;
}
int avSendIOCtrl(int av, unsigned int type, const char *data, int size) { LOCKED(send_ioctrl(av, type, (const uint8_t *)data, size)); }

/* the simulated camera sends no IOCtrl of its own */
int avRecvIOCtrl(int av, unsigned int *type, char *buf, int max, unsigned int timeout)
{
    (void)type; (void)buf; (void)max; (void)timeout;
    LOCKED(av_session(av, 0) ? AV_ER_TIMEOUT : AV_ER_INVALID_SID);
}

static int recv_video(int av, char *buf, int max, int *actual, int *expected, char *info, int info_max, int *info_size, unsigned int *idx)
{
    Session *s = av_session(av, 0);
    if (!s) return AV_ER_INVALID_SID;
    if (!s->video || s->video_n >= due(s->video_t0, VIDEO_MS)) return AV_ER_DATA_NOREADY;
    if (max < VIDEO_SIZE) return AV_ER_BUFPARA_MAXSIZE_INSUFF;
    uint32_t n = s->video_n++;
    FRAMEINFO_t fi = { 0x4E /* H.264 */, n % 25 == 0 /* I-frame */, 0, 1, { 0 }, 0, (uint32_t)now_ms() };
    frame((uint8_t *)buf, VIDEO_SIZE, n, 'V', info, info_max, fi);
    *actual = *expected = VIDEO_SIZE;
    *info_size = sizeof fi;
    *idx = n;
    return VIDEO_SIZE;
}
int avRecvFrameData2(int av, char *buf, int max, int *actual, int *expected, char *info, int info_max, int *info_size, unsigned int *idx)
{
    LOCKED(recv_video(av, buf, max, actual, expected, info, info_max, info_size, idx));
}

static int audio_buffered(int av)
{
    Session *s = av_session(av, 0);
    if (!s) return AV_ER_INVALID_SID;
    return s->audio ? (int)(due(s->audio_t0, AUDIO_MS) - s->audio_n) : 0;
}
int avCheckAudioBuf(int av) { LOCKED(audio_buffered(av)); }

static int recv_audio(int av, char *buf, int max, char *info, int info_max, unsigned int *idx)
{
    Session *s = av_session(av, 0);
    if (!s) return AV_ER_INVALID_SID;
    if (!s->audio || s->audio_n >= due(s->audio_t0, AUDIO_MS)) return AV_ER_DATA_NOREADY;
    if (max < AUDIO_SIZE) return AV_ER_BUFPARA_MAXSIZE_INSUFF;
    uint32_t n = s->audio_n++;
    /* G.711 A-law; flags: 8 kHz, 16 bit, mono */
    FRAMEINFO_t fi = { 0x8A, 2, 0, 1, { 0 }, 0, (uint32_t)now_ms() };
    frame((uint8_t *)buf, AUDIO_SIZE, n, 'A', info, info_max, fi);
    *idx = n;
    return AUDIO_SIZE;
}
int avRecvAudioData(int av, char *buf, int max, char *info, int info_max, unsigned int *idx) { LOCKED(recv_audio(av, buf, max, info, info_max, idx)); }

/* the voice sent to the camera on the channel avServStart opened */
int avSendAudioData(int av, const char *data, int size, const void *info, int info_size)
{
    (void)data; (void)info; (void)info_size;
    LOCKED(!av_session(av, 1) ? AV_ER_INVALID_SID : size < 0 ? AV_ER_INVALID_ARG : 0);
}
