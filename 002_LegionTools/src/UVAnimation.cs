using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Animation Pool

public class UVAnimation
{
    public string name;

    //if true, play frames backwards when reached the last frame
    public bool loopReverse;

    //3D half start at bottom left as "0" while 2D start at top left as "0"
    public bool flipAnimation;

    public bool autoPause;
    public int pauseDelay;
    public int pauseFrame;
    public int minPauseDelay;
    public int maxPauseDelay;

    public float frameDuration;
    protected IList<Spriteoid> frames;
    protected int curFrame;
    protected int stepDir = 1;
    public UVAnimation(SubSprite sprite, AnimationInfo animInfo)
    {
        name = animInfo.Name;
        frames = animInfo.Spriteoids;

        // The flip, pause, delay and frame duration settings are read only from the first frame; the
        // other frames' values are ignored. An animation with no frames throws here.
        flipAnimation = frames[0].flip;
        pauseFrame = frames[0].pause;
        minPauseDelay = frames[0].MinPauseDelay;
        maxPauseDelay = frames[0].MaxPauseDelay;
        frameDuration = frames[0].duration;
    }

    public void Reset()
    {
        curFrame = 0;
        stepDir = 1; //start forward
    }

    public void ResetRandom()
    {
        Reset();
        // The upper bound is exclusive for ints, so any frame can be the start.
        curFrame = UnityEngine.Random.Range(0, frames.Count);
    }

    public void PlayInReverse()
    {
        // Starts at the last frame and steps backward; playback ends when the next step would go
        // below index 0.
        stepDir = -1;
        curFrame = frames.Count-1;
    }

    public Spriteoid GetCurrentFrame()
    {
        if (frames != null && curFrame < frames.Count)
        {
            return frames[curFrame];
        }

        return null;
    }

    //advances the current frame. If it reaches the end, returns false.

    public  bool GetNextFrame(out Spriteoid spriteoid)
    {
        // The bound lets curFrame reach frames.Count. For example, with 3 frames, curFrame 2
        // returns frames[2] and moves to 3, and the call after that ends the run (or turns it).
        if (curFrame + stepDir > frames.Count || curFrame + stepDir < 0)
        {
            // Only a forward step with loopReverse set turns around; a backward run that reaches
            // the start ends the same way a forward run does.
            if (stepDir > 0 && loopReverse)
            {
                // The last frame was shown by the step before, so the way back starts one frame
                // below it.
                stepDir = -1;
                curFrame = Mathf.Max(curFrame + 2 * stepDir, 0);
                spriteoid = frames[curFrame];
                curFrame += stepDir;
            }
            else
            {
                // The end frame, which stays the current one: the last one going forward, frame 0
                // going backward.
                curFrame = stepDir > 0 ? frames.Count - 1 : 0;
                spriteoid = frames[curFrame];
                return false;
            }
        }
        else
        {
            spriteoid = frames[curFrame];
            curFrame += stepDir;
        }
        return true;
    }

    //returns the current frame id
    public int GetCurrentFrameID()
    {
        return curFrame;
    }

    //sets the frameID
    public void SetCurrentFrameID(int frameID)
    {
        // Only the upper bound is clamped; a negative id is stored as given, and GetCurrentFrame
        // then reads frames at that negative index.
        if (frameID >= frames.Count)
        {
            frameID = frames.Count - 1;
        }
        curFrame = frameID;
    }

    public int GetFrameCount()
    {
        if (frames != null)
        {
            return frames.Count;
        }

        return 0;
    }
}
