/*
 * Lets Lua scripts play, pause, resume, stop and query sounds on a GameObject, with one
 * GameObjectAudioPlayer component per sound. The static extension methods find the target player
 * among the object's GameObjectAudioPlayer components by the int guid it took from a shared
 * counter, and the play_audio methods return that guid to the caller. Each player owns an
 * AudioSource it adds in Awake. It moves through a small state machine in change_state_to, loads
 * url or file audio with UnityWebRequest in a coroutine, and reports state ints to an optional
 * delegate. By default a player destroys itself, and its AudioSource, once its sound completes, is
 * stopped or fails to load.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using UnityEngine.Networking;
/// <summary>
/// GameObject的扩展类,用于lua调用的播放声音相关方法
/// </summary>
[LuaCallCSharp]
public static class GameObjectAudioExtension {
    /// <summary>
    /// 设置全部音源的音量
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="volume">Volume.</param>
    public static void set_all_volume(this GameObject obj,float volume) {
        if (obj == null) {
            return;
        }
        
        // Volume goes straight to each player's AudioSource, so it applies to every sound on this
        // object, including ones whose clip is still downloading.
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                player.set_volume(volume);
            }
        }
    }
    
    /// <summary>
    /// 设置指定GUID的音源音量
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    /// <param name="volume">Volume.</param>
    public static void set_volume(this GameObject obj,int guid,float volume) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                // Guids are issued from 1 upward, so an unknown guid, or 0, changes nothing; the
                // scan ends at the first match.
                if (player.get_guid() == guid) {
                    player.set_volume(volume);
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// 暂停全部音源
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void pause_all_audio(this GameObject obj) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                // Pause pauses the AudioSource and reports state 3; Update ignores players that
                // are not Playing, so a paused sound is never treated as finished.
                player.pause();
            }
        }
    }
    
    /// <summary>
    /// 暂停指定GUID的音源
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static void pause_audio(this GameObject obj,int guid) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (player.get_guid() == guid) {
                    player.pause();
                }
            }
        }
    }
    
    /// <summary>
    /// 停止全部音源
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void stop_all_audio(this GameObject obj) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                // stop moves each player to Complete, so with the default auto-destroy every
                // player on the object is removed and later guid lookups find nothing.
                player.stop();
            }
        }
    }
    
    /// <summary>
    /// 停止指定GUID的音源
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static void stop_audio(this GameObject obj,int guid) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    player.stop();
                    return;
                }
            }
        }
    }
    
    
    /// <summary>
    /// 获取指定音源的时间长度
    /// </summary>
    /// <returns>The audio length.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static float get_audio_length(this GameObject obj,int guid) {
        if (obj == null) {
            return 0;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    // Returns 0 both for an unknown guid and for a player whose clip has not
                    // finished downloading yet.
                    return player.GetAudioClipLength();
                }
            }
        }
        return 0;
    }
    
    /// <summary>
    /// 获取指定音源的播放进度
    /// </summary>
    /// <returns>The current time.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static float get_current_time(this GameObject obj,int guid) {
        if (obj == null) {
            return 0;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    // Playback position in seconds, taken from AudioSource.time; 0 when no player
                    // matches.
                    return player.get_current_time();
                }
            }
        }
        return 0;
    }
    
    /// <summary>
    /// 恢复所有音源
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void resume_all_audio(this GameObject obj) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                // Resume unpauses rather than restarting the clip, so playback continues from
                // where it was paused.
                player.resume();
            }
        }
    }
    
    /// <summary>
    /// 恢复指定的音源
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static void resume_audio(this GameObject obj,int guid) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    player.resume();
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// 循环播放指定音源
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static void loop_audio(this GameObject obj,int guid) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    // With looping on, AudioSource.isPlaying stays true past the clip's end, so
                    // Update never reaches Complete and the player is not auto-destroyed until it
                    // is stopped.
                    player.set_loop(true);
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// 取消循环播放指定音源
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static void unloop_audio(this GameObject obj,int guid) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    player.set_loop(false);
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// 指定音源是否暂停 
    /// </summary>
    /// <returns><c>true</c>, if audio paused was ised, <c>false</c> otherwise.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static bool is_audio_paused(this GameObject obj,int guid) {
        if (obj == null) {
            return false;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    // An unknown guid gives false, while a matching player that is not sounding,
                    // for example one still downloading, gives true.
                    return player.is_pause();
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// 指定音源是否在播放中
    /// </summary>
    /// <returns><c>true</c>, if audio playing was ised, <c>false</c> otherwise.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static bool is_audio_playing(this GameObject obj,int guid) {
        if (obj == null) {
            return false;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    return player.is_playing();
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// 重播指定音源
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="guid">Guid.</param>
    public static void replay_audio(this GameObject obj,int guid) {
        if (obj == null) {
            return;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (guid == player.get_guid()) {
                    player.play();
                }
            }
        }
    }
    
    /// <summary>
    /// 使用另外一个音源来播放指定的音频，方便用于在播放中再次播放音频
    /// </summary>
    /// <returns>The audio.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="clip">Clip.</param>
    public static int play_audio(this GameObject obj, AudioClip clip, GameObjectAudioPlayer.AudioPlayerDelegate playerDelegate = null) {
        if (obj == null) {
            return 0;
        }
        // A new component is added on every call, so the same clip can overlap itself. On an
        // active object AddComponent runs Awake before returning, and Awake sets the AudioSource
        // and guid used next.
        GameObjectAudioPlayer player = obj.AddComponent<GameObjectAudioPlayer>();
        player.SetDelegate (playerDelegate);
        player.play_audio (clip);
        return player.get_guid ();
    }
    
    /// <summary>
    /// 播放具体的音频
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="url">URL.</param>
    public static int play_audio_with_url(this GameObject obj, string url, GameObjectAudioPlayer.AudioPlayerDelegate playerDelegate = null) {
        if (obj == null) {
            return 0;
        }
        
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                // A player already holding this url is reused: play restarts its clip if one is
                // loaded. The playerDelegate argument is not attached to a reused player, which
                // keeps its own delegate.
                if (player.is_contain_url(url)) {
                    player.play();
                    return player.get_guid();
                }
            }
        }
        
        GameObjectAudioPlayer playerObj = obj.AddComponent<GameObjectAudioPlayer>();
        // The delegate is set before play_with_url because entering Downloading reports state 1 at
        // once.
        playerObj.SetDelegate (playerDelegate);
        // An empty url leaves the new player in Init with nothing to play, yet its guid is still
        // returned.
        playerObj.play_with_url (url);
        return playerObj.get_guid();
    }
    
    /// <summary>
    /// 加载在URL中的内容播放声音
    /// </summary>
    /// <returns>The audio at path.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="path">Path.</param>
    public static int play_audio_at_path(this GameObject obj, string path, GameObjectAudioPlayer.AudioPlayerDelegate playerDelegate = null) {
        if (obj == null) {
            return 0;
        }
        GameObjectAudioPlayer[] arr = obj.GetComponents<GameObjectAudioPlayer>();
        if (arr != null && arr.Length>0) {
            foreach (GameObjectAudioPlayer player in arr) {
                if (player.is_contain_path(path)) {
                    player.play();
                    return player.get_guid();
                }
            }
        }
        
        
        GameObjectAudioPlayer playerObj = obj.AddComponent<GameObjectAudioPlayer>();
        playerObj.SetDelegate (playerDelegate);
        playerObj.play_with_file (path);
        return playerObj.get_guid();
    }
}
/// <summary>
/// 使用GameObject来播放其他的类
/// </summary>
[LuaCallCSharp]
public class GameObjectAudioPlayer : MonoBehaviour {
    /// <summary>
    /// The int is a PlayerState value as returned by get_state: 0 Init, 1 Downloading, 2 Playing, 3
    /// Pause, 4 Resume, 5 Complete.
    /// </summary>
    [CSharpCallLua]
    public delegate void AudioPlayerDelegate(GameObjectAudioPlayer player, int state);
    
    protected enum PlayerState {
        Init,               //初始状态
        Downloading,        //下载中状态
        Playing,            //播放中
        Pause,              //暂停中
        Resume,             //播放恢复
        Complete,           //播放结束
    }
    
    /// <summary>
    /// Added in Awake and destroyed and cleared in OnDestroy, which is why the methods check it for
    /// null.
    /// </summary>
    protected AudioSource source;
    /// <summary>
    /// Starts empty rather than null so is_contain_url and is_contain_path can call Equals before
    /// any url is set.
    /// </summary>
    protected string url = "";
    /// <summary>
    /// Stays 0 until Awake assigns one. The counter is incremented before use, so issued guids
    /// begin at 1 and the extension methods can return 0 to mean no player.
    /// </summary>
    protected int guid;
    /// <summary>
    /// Static and shared by every player, so guids are distinct across all GameObjects, not just
    /// within one.
    /// </summary>
    public static int autoGUID = 0;
    protected bool autoDie = true; //播放完毕后自动销毁
    /// <summary>
    /// Set when LoadResource is started and cleared only by play_with_url and play_with_file, so
    /// re-entering Downloading through play() does not start a second request for the same url.
    /// </summary>
    protected bool requestSented; //请求发送状态
    /// <summary>
    /// Defaults to a no-op, but SetDelegate may store null, which ReportState checks for.
    /// </summary>
    protected AudioPlayerDelegate playerDelegate = (GameObjectAudioPlayer player, int state) => {
    
    };
    protected PlayerState state = PlayerState.Init;

    /// <summary>
    /// playOnAwake is off, so nothing sounds until a clip is assigned and play runs.
    /// </summary>
    void Awake() {
        if (source == null) {
            source = gameObject.AddComponent<AudioSource>();
            source.loop = false;
            source.volume = 1.0f;
            source.playOnAwake = false;
        }

        if (guid == 0) {
            guid = GeneratorGUID();
        }

    }

    public static int GeneratorGUID() {
        GameObjectAudioPlayer.autoGUID += 1;
        return GameObjectAudioPlayer.autoGUID;
    }

    public void SetDelegate(AudioPlayerDelegate dele) {
        this.playerDelegate = dele;
    }

    public void play_audio(AudioClip clip) {
        source.clip = clip;
        // change_state_to sets state to Playing before calling play(), so play() sees Playing and
        // starts the clip with source.Play().
        change_state_to(PlayerState.Playing);
    }

    public int get_guid() {
        return guid;
    }

    public void play_with_file(string path) {
        if (!string.IsNullOrEmpty(path)) {
            requestSented = false;
            // requestSented is reset so Downloading sends a fresh request; if the player is
            // already Downloading, change_state_to returns early and no new request starts.
            url = UrlFromPath(path);
            change_state_to(PlayerState.Downloading);
        }
    }

    public bool is_contain_url(string url) {
        return this.url.Equals(url);
    }
    public bool is_contain_path(string path) {
        string url = UrlFromPath(path);
        return this.url.Equals(url);
    }

    public void play_with_url(string url) {
        if (!string.IsNullOrEmpty(url)) {
            requestSented = false;
            this.url = url;
            change_state_to(PlayerState.Downloading);
        }
    }

    public void pause() {
        change_state_to(PlayerState.Pause);
    }
    
    public void resume() {
        change_state_to(PlayerState.Resume);
    }

    public float GetAudioClipLength() {
        if (source != null && source.clip != null) {
            return source.clip.length;
        }
        return 0;
    }

    /// <summary>
    /// With false, a finished or stopped player stays on the object in Complete and can be started
    /// again with play().
    /// </summary>
    public void auto_destroy(bool bl=true) {
        autoDie = bl;
    }

    public int get_state() {
        return (int)state;
    }

    /// <summary>
    /// While Playing, this reports state 2 every frame the source is sounding, and on the first
    /// frame it is not, the player moves to Complete. Players in other states are left alone.
    /// </summary>
    void Update() {
        if (source != null && state == PlayerState.Playing) {
            if (source.isPlaying) {
                ReportState();
            } else {
                change_state_to(PlayerState.Complete);
            }

        }
    }

    public bool is_complete() {
        return state == PlayerState.Complete;
    }

    void ReportState(string msg="") {
        if (playerDelegate != null) {
            playerDelegate(this, get_state());
        }
    }

    void OnEnable () {
        Debug.Log("OnEnableOnEnableOnEnable ");
    }
    public void die() {
        Destroy(this);
    }

    /// <summary>
    /// A request for the current state is ignored, so a state's side effects never repeat. state is
    /// assigned before the switch, which play() relies on to tell a restart from a fresh start.
    /// </summary>
    protected void change_state_to(PlayerState status) {
        if (status == state) {
            return ;
        }
        state = status;
        switch (state) {
            case PlayerState.Complete:
                // Completion is reported before the component is destroyed, so the delegate still
                // receives state 5.
                ReportState();
                if (autoDie) {
                    die();
                }
                break;
            case PlayerState.Init:
                break;
            case PlayerState.Downloading: {
                    // Without a source or url the player is set to Pause directly, skipping
                    // source.Pause and the report.
                    if (source != null && !string.IsNullOrEmpty(url)) {
                        if (!requestSented) {
                            Debug.Log("qingqiu xiazai ");
                            requestSented = true;
                            StartCoroutine(LoadResource());
                            ReportState();
                        }
                    } else {
                        state = PlayerState.Pause;
                    }
                }
                break;
            case PlayerState.Pause: {
                    if (source != null) {
                        source.Pause();
                        ReportState();
                    }
                }
                break;
            case PlayerState.Playing:
                play();
                break;
            case PlayerState.Resume:
                if (source != null) {
                    source.UnPause();
                    // Resume is transient: state becomes Playing so Update watches the source
                    // again, and the report carries 2, not 4.
                    state = PlayerState.Playing;
                    ReportState();
                }
                break;


        }
    }

    public float get_current_time() {
        if (source != null) {
            return source.time;
        }
        return 0;
    }

    public bool is_playing() {
        if (source == null) {
            return false;
        }
        return source.isPlaying;
    }

    public bool is_pause() {
        // A missing source counts as paused; otherwise anything not sounding, including a clip
        // that is loaded but not started, counts as paused.
        if (source == null) {
            return true;
        }
        return !source.isPlaying;
    }

    public void stop() {
        // Stopping first silences a looping source even when auto-destroy is off; Complete then
        // reports 5 and, by default, destroys the player.
        if (source != null) {
            source.Stop();
        }
        change_state_to(PlayerState.Complete);
    }

    public void set_loop(bool trueOrfalse) {
        if (source != null) {
            source.loop = trueOrfalse;
        }
    }

    public void set_volume(float v) {
        if (source != null) {
            source.volume = v;
        }
    }

    /// <summary>
    /// Plays the held clip again from the start (moving to Playing from any other state); without a
    /// clip, with a url set, it goes to Downloading, and with neither it does nothing.
    /// </summary>
    public void play() {
        if (source != null && source.clip != null ) {
            if (state == PlayerState.Playing) {
                source.Play();
            } else {
                change_state_to(PlayerState.Playing);
            }
            return;
        }
        if (!string.IsNullOrEmpty(url)) {
            change_state_to(PlayerState.Downloading);
        }
    }

    string UrlFromPath(string path) {
        return "file://" + path;
    }

    AudioType GetAudioTypeByURL(string url) {
        // The url is lowercased and searched for ".wav" anywhere: "A.WAV" gives WAV, while "a.ogg"
        // or a url with no extension is decoded as MPEG.
        url = url.ToLower();
        if (url.Contains(".wav")) {
            return AudioType.WAV;
        } else {
            return AudioType.MPEG;
        }
    }

    IEnumerator LoadResource() {
        using (UnityWebRequest request = new UnityWebRequest(url)) {
            DownloadHandlerAudioClip handler = new DownloadHandlerAudioClip(url, GetAudioTypeByURL(url));
            request.downloadHandler = handler;
            yield return request.SendWebRequest();
            // On failure the player goes to Complete, which by default destroys it. On success the
            // clip is stored and started, and the player moves to Playing from whatever state it
            // reached during the download, such as Pause.
            if (request.isHttpError || request.isNetworkError) {
                Debug.Log(request.error);
                change_state_to(PlayerState.Complete);
            } else {
                source.clip = handler.audioClip;
                if (state == PlayerState.Playing) {
                    source.Play();
                } else {
                    change_state_to(PlayerState.Playing);
                }
                
            }
        }
    }

    void OnDestroy() {
        // The AudioSource added in Awake goes with its player, so a destroyed player leaves no
        // source behind.
        if (source != null) {
            Destroy(source);
            source = null;
        }

    }
    
}
