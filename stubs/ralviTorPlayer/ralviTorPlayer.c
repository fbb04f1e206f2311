/* Stand-in for the native video player library "ralviTorPlayer": a device, not rebuilt. It keeps
 * each created player's id and state, answers the queries from that state, and reports through
 * the registered callbacks as a player would. Nothing is decoded or drawn: a prepared player
 * reports a nominal 1280x720 shared texture and a nominal duration. As a decoder would, it reports
 * the first decoded and rendered frame later, from the per-frame call of ralviTorPlayerDevice.cs on
 * the main thread at the second such call after Play: never in the frame of Play, and after Start.
 * Calls take UTF-8 ids; callbacks hand ids back as UTF-16 (the C# side marshals them as LPTStr). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef void (*texture_changed_fn)(const uint16_t *id, int w, int h, void *texture);
typedef void (*id_fn)(const uint16_t *id);
typedef void (*id_int_fn)(const uint16_t *id, int value);
typedef void (*id_long_fn)(const uint16_t *id, int64_t value);

enum { STOPPED = 0, PLAYING = 1, PAUSED = 2 };
enum { LOAD_PLAYABLE = 1, LOAD_PLAYTHROUGH_OK = 2 };
enum { FINISH_ENDED = 0, FINISH_USER_EXITED = 2 };
#define NOMINAL_WIDTH 1280
#define NOMINAL_HEIGHT 720
#define NOMINAL_DURATION 10.0f
#define MAX_PLAYERS 64

typedef struct {
    char id[32];
    uint16_t wide_id[32];
    int used, prepared, state, load_state, first_frame_shown, first_frame_due;
    float position;
    double playing_since;
} player_t;

static player_t players[MAX_PLAYERS];
static int next_player = 1;
static texture_changed_fn on_texture_changed;
static id_fn on_texture_needs_update, on_size_available, on_first_decoded, on_first_rendered;
static id_int_fn on_playback_state, on_load_state, on_finish;
static id_long_fn on_download_speed;

static double now_seconds(void) {
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static player_t *find(const char *id) {
    if (id == NULL) return NULL;
    for (int i = 0; i < MAX_PLAYERS; i++)
        if (players[i].used && strcmp(players[i].id, id) == 0) return &players[i];
    return NULL;
}

static float position_of(player_t *p) {
    float t = p->position;
    if (p->state == PLAYING) t += (float)(now_seconds() - p->playing_since);
    return t < NOMINAL_DURATION ? t : NOMINAL_DURATION;
}

static void set_state(player_t *p, int state) {
    p->position = position_of(p);
    p->playing_since = now_seconds();
    p->state = state;
    if (on_playback_state) on_playback_state(p->wide_id, state);
}

void IHVideoPlayerNativeyRegisterCallback(texture_changed_fn texture_changed, id_fn texture_needs_update,
                                          id_int_fn playback_state, id_int_fn load_state, id_int_fn finish,
                                          id_fn size_available, id_long_fn download_speed,
                                          id_fn first_decoded, id_fn first_rendered) {
    on_texture_changed = texture_changed;
    on_texture_needs_update = texture_needs_update;
    on_playback_state = playback_state;
    on_load_state = load_state;
    on_finish = finish;
    on_size_available = size_available;
    on_download_speed = download_speed;
    on_first_decoded = first_decoded;
    on_first_rendered = first_rendered;
}

void IHVideoPlayerNativeOnApplicationFocus(int has_focus) { (void)has_focus; }

/* A paused application pauses every playing player. */
void IHVideoPlayerNativeOnApplicationPause(int pause_status) {
    if (!pause_status) return;
    for (int i = 0; i < MAX_PLAYERS; i++)
        if (players[i].used && players[i].state == PLAYING) set_state(&players[i], PAUSED);
}

/* The returned id is malloc'd: the caller's marshaller frees it. */
char *IHVideoPlayerNativeCreateVideoPlayer(const char *url, int decode_type) {
    (void)url; (void)decode_type;
    for (int i = 0; i < MAX_PLAYERS; i++) {
        player_t *p = &players[i];
        if (p->used) continue;
        memset(p, 0, sizeof *p);
        p->used = 1;
        snprintf(p->id, sizeof p->id, "player-%d", next_player++);
        for (int c = 0; p->id[c]; c++) p->wide_id[c] = (uint16_t)p->id[c];
        return strdup(p->id);
    }
    return NULL;
}

void IHVideoPlayerNativeDestroyVideoPlayer(const char *id) {
    player_t *p = find(id);
    if (p) p->used = 0;
}

void IHVideoPlayerNativePrepare(const char *id) {
    player_t *p = find(id);
    if (p == NULL || p->prepared) return;
    p->prepared = 1;
    p->load_state = LOAD_PLAYABLE | LOAD_PLAYTHROUGH_OK;
    if (on_load_state) on_load_state(p->wide_id, p->load_state);
    if (on_size_available) on_size_available(p->wide_id);
    if (on_texture_changed) on_texture_changed(p->wide_id, NOMINAL_WIDTH, NOMINAL_HEIGHT, (void *)(intptr_t)(p - players + 1));
}

void IHVideoPlayerNativePlay(const char *id) {
    player_t *p = find(id);
    if (p == NULL || p->state == PLAYING) return;
    if (!p->prepared) IHVideoPlayerNativePrepare(id);
    set_state(p, PLAYING);
    if (!p->first_frame_shown) {
        p->first_frame_shown = 1;
        p->first_frame_due = 2;
    }
    if (on_texture_needs_update) on_texture_needs_update(p->wide_id);
}

/* Called once a frame: counts down each pending first frame and reports it when it is due. */
void IHVideoPlayerNativeDeviceFrame(void) {
    for (int i = 0; i < MAX_PLAYERS; i++) {
        player_t *p = &players[i];
        if (!p->used || p->first_frame_due == 0 || --p->first_frame_due > 0) continue;
        if (on_first_decoded) on_first_decoded(p->wide_id);
        if (on_first_rendered) on_first_rendered(p->wide_id);
    }
}

void IHVideoPlayerNativePause(const char *id) {
    player_t *p = find(id);
    if (p && p->state == PLAYING) set_state(p, PAUSED);
}

void IHVideoPlayerNativeStop(const char *id) {
    player_t *p = find(id);
    if (p == NULL || p->state == STOPPED) return;
    int ended = position_of(p) >= NOMINAL_DURATION;
    set_state(p, STOPPED);
    p->position = 0;
    if (on_finish) on_finish(p->wide_id, ended ? FINISH_ENDED : FINISH_USER_EXITED);
}

void IHVideoPlayerNativeSeekToTime(const char *id, float time) {
    player_t *p = find(id);
    if (p == NULL) return;
    p->position = time < 0 ? 0 : (time > NOMINAL_DURATION ? NOMINAL_DURATION : time);
    p->playing_since = now_seconds();
}

int IHVideoPlayerNativeIsPlaying(const char *id) { player_t *p = find(id); return p && p->state == PLAYING; }
int IHVideoPlayerNativeIsPrepared(const char *id) { player_t *p = find(id); return p && p->prepared; }
float IHVideoPlayerNativeDuration(const char *id) { player_t *p = find(id); return p && p->prepared ? NOMINAL_DURATION : 0; }
float IHVideoPlayerNativeCurrentPlaybackTime(const char *id) { player_t *p = find(id); return p ? position_of(p) : 0; }
int IHVideoPlayerNativePlaybackState(const char *id) { player_t *p = find(id); return p ? p->state : STOPPED; }
int IHVideoPlayerNativeLoadState(const char *id) { player_t *p = find(id); return p ? p->load_state : 0; }
int64_t IHVideoPlayerNativeNumberOfBytesTransferred(const char *id) { (void)id; return 0; }
