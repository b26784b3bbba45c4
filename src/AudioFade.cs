/*
 * Moves one pooled source's volume linearly from the volume it had when the fade was made to a
 * target. The manager steps it each frame and drops it once UpdateParam returns false.
 */
using UnityEngine;

class AudioFade
{
    AudioSourceObject sourceObj;
    float startValue;
    float endValue;

    float transitionTime;

    float timer = 0;

    public AudioFade(AudioSourceObject source, float end, float time)
    {
        sourceObj = source;

        if(sourceObj != null)
        {
            startValue = sourceObj.GetVolume();
            endValue = end;
            transitionTime = time;
        }
    }

    public bool UpdateParam(float deltaTime)
    {
        if (sourceObj == null || !sourceObj.IsActive())
            return false;

        // timer is the fraction done: with time 2 and deltaTime 0.5 it rises by 0.25 each step.
        timer += deltaTime / transitionTime;

        if(timer > 1)
        {
            timer = 1;

            sourceObj.SetVolume(endValue);

          
            return false;
        }
        sourceObj.SetVolume(Mathf.Lerp(startValue, endValue, timer));

      

        return true;
    }
}
