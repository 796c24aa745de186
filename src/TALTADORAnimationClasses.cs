using System;
using System.Collections.Generic;
using UnityEngine;

public enum Ferr2D_LoopMode
{
	Loop,
	Once
}

[Serializable]
public class Ferr2D_Frame
{
	public int index = 0;
	public float duration = 0;
	
}

//Holder class for the different frames of animation
[Serializable]
public class Ferr2D_Animation
{
	public string name;
	public string next;
	public float maxTime;
	public List<Ferr2D_Frame> frames;
	
	public Ferr2D_LoopMode loop;
	
	public Ferr2D_Animation(string aName)
	{
		this.name = aName;
		next = string.Empty;
		frames = new List<Ferr2D_Frame>();
	}
	
	//aTime MUST be within 0 - maxTime
	public int GetFrame(float aTime)
	{
		if(this.loop == Ferr2D_LoopMode.Loop)
		{
			// Loop mode wraps time into range. If maxTime is 0, the result is NaN and no frame
			// matches.
			aTime %= this.maxTime;
		}
		
		float time = 0;
		for(int i = 0; i < frames.Count; i++)
		{
			time += frames[i].duration;
			// The comparison is strict. With durations 0.1 and 0.2, a time of 0.1 returns the
			// second frame.
			if(aTime < time)
			{
				return frames[i].index;
			}
		}
		
		// Past the end, the last frame is held. An empty frame list throws here.
		return frames[frames.Count-1].index;
	}
	
	//If it returns true, the animation is complete
	//ref aTime is the time relative to the animation
	public bool UpdateTime(ref float aTime)
	{
		// A time equal to maxTime is not complete. Looping subtracts only one maxTime per call.
		if(aTime > maxTime)
		{
			if(this.loop == Ferr2D_LoopMode.Loop)
			{
				aTime -= this.maxTime;
			}
			
			if(this.loop == Ferr2D_LoopMode.Once)
			{
				aTime = this.maxTime;
			}
			
			return true;
		}
		return false;
	}
	
	//Calculate maxTime
	public void CalcMax()
	{
		// Call after editing frames, since GetFrame and UpdateTime both rely on maxTime.
		maxTime = 0;
		for(int i = 0; i < frames.Count; i++)
		{
			maxTime += frames[i].duration;
		}
	}
}
