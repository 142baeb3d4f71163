/*
 * Wraps one pooled dust object and plays its particles after a delay. Initialize stops the
 * particle system and arms the countdown. The owner must call OnUpdate every frame to count the
 * delay down and start playback once. Finished turns true once playback has begun and the system
 * time reaches its duration. Pause and resume skip finished dust, and ReturnMemory hands the
 * object back to the pool.
 */
using UnityEngine;


public class BackgroundDustController
{
    public float delayTime;

    private GameObject dustGameObject;
    private ParticleSystem particleSystem;
    private bool began;


    public void Initialize(GameObject dustGameObject, float delayTime)
    {
        this.dustGameObject = dustGameObject;
        this.delayTime = delayTime;
        particleSystem = this.dustGameObject.GetComponentInChildren<ParticleSystem>();
        // Stopped so nothing emits before the delay runs out.
        particleSystem.Stop();
        began = false;
    }


    public void ReturnMemory()
    {
        BlSingleton<BackgroundMemoryPoolManager>.Instance.DustReturn(dustGameObject);
    }


    public void OnUpdate()
    {
        if (began == false)
        {
            // The countdown uses frame time, so a 0.3 s delay at 60 fps starts after about 18
            // frames.
            delayTime -= Time.deltaTime;

            if (delayTime <= 0.0f)
            {
                began = true;
                particleSystem.Play();
            }
        }
    }


    public void OnUpdateStop()
    {
        if (particleSystem != null && !Finished())
        {
            particleSystem.Pause();
        }
    }


    public void OnUpdateResume()
    {
        if (particleSystem != null && !Finished())
        {
            particleSystem.Play();
        }
    }


    public bool Finished()
    {
        if (began == true)
        {
            // Before the countdown ends this is always false, even though the system time is zero.
            if (particleSystem.time >= particleSystem.duration)
            {
                return true;
            }
        }

        return false;
    }
}
