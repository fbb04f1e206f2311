/*
 * Drives the per-object audio player from Lua against a local HTTP server and files, recording
 * each player's reported states, then checks the state machine directly through a subclass.
 * Reported states seen here: 1 while downloading, 2 playing, 3 paused, 5 at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class AudioTests
{
    /// <summary>Silent 8 kHz 8-bit mono WAV of the given length.</summary>
    static byte[] Wav(float seconds)
    {
        // 8-bit mono at 8000 Hz takes one byte per sample, so 0.5 s gives n = 4000 data bytes.
        int n = (int)(seconds * 8000);
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // The RIFF size 36 + n counts everything after the first 8 bytes of the 44-byte header; a
        // 16-byte fmt chunk follows, with format 1 (PCM) and 1 channel.
        w.Write("RIFF"u8); w.Write(36 + n); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
        w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8); w.Write("data"u8); w.Write(n); w.Write(new byte[n]);
        return ms.ToArray();
    }

    /// <summary>Serves /a.wav (30 s, so it cannot end while the test waits) and /d.wav (0.5 s) on 127.0.0.1, 404 for anything else.</summary>
    static (HttpListener, string) Serve()
    {
        // Binding port 0 lets the OS pick a free port; it is released so HttpListener, which needs
        // an explicit port in its prefix, can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var http = new HttpListener();
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        byte[] wav = Wav(30f), shortWav = Wav(0.5f);
        Task.Run(async () =>
        {
            while (http.IsListening)
            {
                var ctx = await http.GetContextAsync();
                if (ctx.Request.Url.AbsolutePath == "/a.wav") ctx.Response.OutputStream.Write(wav);
                else if (ctx.Request.Url.AbsolutePath == "/d.wav") ctx.Response.OutputStream.Write(shortWav);
                else ctx.Response.StatusCode = 404;
                ctx.Response.Close();
            }
        });
        return (http, $"http://127.0.0.1:{port}/");
    }

    [Fact]
    public void PlaysAudioFromLuaByUrlPathAndClip()
    {
        var (http, root) = Serve();
        using var app = new LuaApp();
        string path = Path.Combine(app.Root, "b.wav");
        File.WriteAllBytes(path, Wav(0.25f));
        // cb keeps each player's states without consecutive repeats. Traced: a and b go 1,2,3,2,5
        // through pause, resume and stop; the bad url goes 1,5; a loaded clip skips downloading,
        // 2,5. The volume check reads the object's first AudioSource, which ends at 0.5, the value
        // last set, for a; waiting for the current time of b to drop proves it looped.
        app.Script("main.lua", $@"
local HTTP, PATH, BAD = '{root}a.wav', '{path}', '{root}none.wav'
local go = CS.UnityEngine.GameObject('speaker')
local seen = {{}}
local function cb(p, s)
  local g = p:get_guid()
  local t = seen[g] or {{}}; seen[g] = t
  if t[#t] ~= s then t[#t + 1] = s end
end
local function wait(f) while not f() do coroutine.yield() end end
local function frames(n) for i = 1, n do coroutine.yield() end end
local function show(g) return table.concat(seen[g] or {{}}, ',') end
local co = coroutine.create(function()
  local a = go:play_audio_with_url(HTTP, cb)
  local b = go:play_audio_at_path(PATH, cb); go:loop_audio(b)
  local c = go:play_audio_with_url(BAD, cb)
  wait(function() return seen[a][2] and seen[b][2] and seen[c][2] end)
  print('length', go:get_audio_length(a), go:get_audio_length(b), show(c))
  print('reused', go:play_audio_with_url(HTTP, cb) == a)
  go:pause_audio(a); local t = go:get_current_time(a); frames(3)
  print('paused', go:is_audio_paused(a), go:is_audio_playing(a), go:get_current_time(a) == t)
  go:resume_audio(a); frames(3)
  print('resumed', go:is_audio_playing(a), go:get_current_time(a) > t)
  go:set_all_volume(0.25); local src = go:GetComponent(typeof(CS.UnityEngine.AudioSource)); local v = src.volume
  go:set_volume(b, 0.75); go:set_volume(a, 0.5)
  print('volume', v, src.volume)
  local last = 0
  wait(function() local now = go:get_current_time(b); local wrapped = now < last; last = now; return wrapped end)
  go:unloop_audio(b); frames(6)
  go:replay_audio(b); frames(1)
  print('replayed', go:is_audio_playing(b), go:get_current_time(b) < 0.05)
  frames(6); go:pause_audio(b); frames(1); go:replay_audio(b); frames(12)
  print('replayed after pause', go:is_audio_playing(b), go:get_audio_length(b))
  wait(function() return go:get_audio_length(b) == 0 end)
  go:stop_all_audio(); frames(1)
  print('states', show(a), show(b), show(c), go:get_audio_length(a))
  CS.WebResourceManager.sharedInstance:LoadWav('{root}d.wav', function(ok, clip) d = go:play_audio(clip, cb) end)
  wait(function() return d and go:get_audio_length(d) == 0 end)
  print('clip', show(d))
end)
time_manager = {{ update = function()
  if coroutine.status(co) == 'suspended' then local ok, e = coroutine.resume(co); if not ok then print('error', e) end end
end }}
");
        // The server is stopped even when the wait or an assertion fails.
        try
        {
            app.Start();
            Assert.True(app.StepUntil(() => app.Log.Exists(l => l.StartsWith("clip")), 30), string.Join("\n", app.Log));
        }
        finally { http.Stop(); }
        string[] expected = { "length\t30.0\t0.25\t1,5", "reused\ttrue", "paused\ttrue\tfalse\ttrue", "resumed\ttrue\ttrue",
            "volume\t0.25\t0.5", "replayed\ttrue\ttrue", "replayed after pause\ttrue\t0.25", "states\t1,2,3,2,5\t1,2,3,2,5\t1,5\t0.0", "clip\t2,5" };
        // Checked one line at a time so a failure names the missing line and shows the whole log.
        foreach (string line in expected) Assert.True(app.Log.Contains(line), line + "\n" + string.Join("\n", app.Log));
    }

    /// <summary>
    /// Exposes change_state_to so a raw state number can be forced.
    /// </summary>
    class Probe : GameObjectAudioPlayer
    {
        public void To(int s) => change_state_to((PlayerState)s);
    }

    [Fact]
    public void StateMachineDropsRepeatsResumesToPlayingAndCompletes()
    {
        using var app = new LuaApp();
        var seen = new List<int>();
        var p = new GameObject("p").AddComponent<Probe>();
        p.SetDelegate((pl, s) => seen.Add(s));
        p.To(1); // Downloading without a url falls back to Pause, unreported
        Assert.Equal(3, p.get_state());
        Assert.Empty(seen);
        p.play_audio(AudioClip.FromBytes("c", Wav(1f), AudioType.WAV));
        p.pause(); p.pause();
        p.resume();
        Assert.Equal(2, p.get_state());
        // With auto_destroy off, a completed stop leaves the object alive after a frame; turned
        // back on, the next stop destroys it, and Unity's == then reports null.
        p.auto_destroy(false);
        p.stop(); p.stop();
        app.Step();
        Assert.True(p != null);
        p.auto_destroy(true);
        p.play();
        Assert.True(p.is_playing());
        p.stop();
        app.Step();
        Assert.True(p == null);
        // Only reported changes are kept: pause's 3, resume's 2 and a 5 from each completing stop;
        // the repeated pause and stop add nothing, and neither play call is recorded.
        Assert.Equal(new[] { 3, 2, 5, 5 }, seen);
    }
}
