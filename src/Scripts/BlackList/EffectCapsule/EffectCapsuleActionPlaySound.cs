/*
 * Starts a sound through TZSoundManager when the action begins, using the file name, tag, loop
 * flag and audio source type. It then sets the volume of the returned source through
 * BlSoundManager. The action does nothing on update or end, so it never stops the sound itself.
 */
using UnityEngine;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsuleActionPlaySound : EffectCapsuleAction
{
    /// <summary>
    /// Public and defaulting to 0, and only the four-argument Initialize changes it.
    /// </summary>
    public int soundTag = 0;
    public BlAudioSource.Type audioSourceType = BlAudioSource.Type.Effect;

    /// <summary>
    /// The overloads without a loop argument keep whatever value this already holds.
    /// </summary>
    private bool loop;
    public string soundFileName { get; private set; }
    public int audioSourceIndex { get; private set; }
    public float volume { get; private set; }
    
    public void Initialize(string soundFileName)
    {
        this.volume = 1;
        this.soundFileName = soundFileName;
    }

    public void Initialize(string soundFileName, float volume)
    {
        this.volume = volume;
        this.soundFileName = soundFileName;
    }

    public void Initialize(string soundFileName, bool loop)
    {
        this.volume = 1;
        this.soundFileName = soundFileName;
        this.loop = loop;
    }

    public void Initialize(string soundFileName, bool loop, float volume)
    {
        this.volume = volume;
        this.soundFileName = soundFileName;
        this.loop = loop;
    }

    public void Initialize(string soundFileName, int soundtag, bool loop, float volume)
    {
        this.soundFileName = soundFileName;
        this.soundTag = soundtag;
        this.loop = loop;
        this.volume = volume;
    }

    public override void OnBegin()
    {

        audioSourceIndex = TZSoundManager.Instance.Play(audioSourceType, soundTag, this.soundFileName, loop);

        // An index of -1 is treated as no source, so the volume call is skipped.
        if (audioSourceIndex == -1)
            return;
        BlSoundManager.Instance.SetVolume(audioSourceIndex, volume);
    }

    public override void OnEnd()
    {

    }

    public override void OnUpdate()
    {

    }
}
