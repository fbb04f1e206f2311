/*
 * Lua-callable extension methods on PlayableDirector that find a Timeline audio track by name and
 * swap the AudioClip of one of its clips. The clip is chosen by 1-based position or by display
 * name. Both replacement methods stop the director first and return false when the track or a
 * matching audio clip is absent.
 */
using System;
using UnityEngine;
using XLua;


[LuaCallCSharp(GenFlag.No)]
public static class PlayableDirectorExtension
{
    //遍历director，获取声音轨道,通过名称
    public static UnityEngine.Timeline.AudioTrack get_audio_track_with_name(this UnityEngine.Playables.PlayableDirector director, string trackname)
    {
        // Each output binding's sourceObject is the track behind it. The first AudioTrack whose
        // name matches exactly, case-sensitively, is returned; otherwise null.
        foreach (var track in director.playableAsset.outputs)
        {
            if (track.sourceObject != null)
            {
                UnityEngine.Timeline.AudioTrack at = track.sourceObject as UnityEngine.Timeline.AudioTrack ;
                if (at != null && at.name.Equals(trackname))
                {
                    return at;
                }
            }
        }

        return null;
    }

    //替换声音轨道中的声音片段,通过index
    public static bool replace_audio_with_index(this UnityEngine.Playables.PlayableDirector director, string trackname, AudioClip  audioClip , int index = 1)
    {
        // The director is stopped before the swap and is not restarted here.
        director.Stop();
        var at = get_audio_track_with_name(director, trackname);
        if (at != null)
        {
            // The index is 1-based and counts every clip in GetClips order, so index 2 picks the
            // second clip. An index below 1, past the end, or on a non-audio clip returns false.
            var idx = 1; 
            foreach (var item in at.GetClips())
            {
                if (idx == index)
                {
                    UnityEngine.Timeline.AudioPlayableAsset  ap = item.asset as UnityEngine.Timeline.AudioPlayableAsset ;
                    if (ap != null)
                    {
                        ap.clip = audioClip;
                        director.Evaluate();
                        return true;
                    }
                }
                idx = idx + 1;
            }
        }
        return false;
    }

         //替换声音轨道中的声音片段,通过clipname
    public static bool replace_audio_with_clip_name(this UnityEngine.Playables.PlayableDirector director, string trackname, AudioClip  audioClip , string clipname )
    {
        director.Stop();
        var at = get_audio_track_with_name(director, trackname);
        if (at != null)
        {
            foreach (var item in at.GetClips())
            {
                // Only the first clip whose display name matches and whose asset is an
                // AudioPlayableAsset is changed.
                if (item.displayName.Equals( clipname))
                {
                    UnityEngine.Timeline.AudioPlayableAsset  ap = item.asset as UnityEngine.Timeline.AudioPlayableAsset ;
                    if (ap != null)
                    {
                        ap.clip = audioClip;
                        // Rebinds the graph outputs here, whereas the index variant calls
                        // Evaluate.
                        director.RebindPlayableGraphOutputs();
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
