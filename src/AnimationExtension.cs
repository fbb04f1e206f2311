/*
 * Lua-callable extensions on Animation that freeze every state by setting its speed to 0 while
 * playing, and resume by setting every speed to 1.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
static public class AnimationExtension
{
	static public void pause_animation(this Animation anim)
	{
		if (null == anim)
		{
			return;
		}
		if (anim.isPlaying)
		{
			foreach (AnimationState state in anim)
			{
                state.speed = 0;
			}
		}
	}

	static public void resume_animation(this Animation anim)
	{
		if (null == anim)
		{
			return;
		}
        foreach (AnimationState state in anim)
        {
            state.speed = 1;
        }
	}

}
