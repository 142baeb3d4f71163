/*
 * Pools Unity AudioSource components on one persistent GameObject, wraps each in a BlAudioSource,
 * and plays named clips through them. Clips are loaded on demand through BlAssetsLoader, renamed
 * to their file name and cached in m_audioClips, so name-based lookups compare clip names against
 * the same strings callers pass in. The play methods take the first idle source, growing the pool
 * one at a time up to MaxAudioSourcesCount, and return its list index, which the index-based
 * overloads then address directly. Master volume and the BGM/effect enable flags are broadcast
 * through one multicast delegate that every pooled source subscribes to. Looping BGM names are
 * remembered so that re-enabling BGM can restart them.
 */
using System.Collections.Generic;

public class BlSoundManager  : UnityEngine.MonoBehaviour
{
				/// <summary>
				/// Events sent through m_eventReceiver; only MasterVolumeChangedWithVolume carries
				/// data (the clamped volume as a boxed float), the others pass null.
				/// </summary>
				public enum ManagerEvent
				{
								MasterVolumeChangedWithVolume = 0,
								
								EnableBGMPlay,
								DisableBGMPlay,
								
								EnableEffectSoundPlay,
								DisableEffectSoundPlay,
				}
				
				public delegate void ManagerEventHandler(BlSoundManager sender, ManagerEvent managerEvent, object data);
				
				/// <summary>
				/// Per-source action that FindAudioSourceArrayWithProcessRoutine applies to every
				/// source holding a given clip.
				/// </summary>
				private delegate void FindAudioSource(BlAudioSource audioSource);
				
				/// <summary>
				/// Host object for the singleton; AddAudioSource adds new AudioSource components
				/// here, so it must be set before the component's Awake runs.
				/// </summary>
				private static UnityEngine.GameObject instanceObject;
				private static BlSoundManager instance;

				/// <summary>
				/// Multicast delegate: every BlAudioSource made by CreateBIAudioSource adds its
				/// handler, and outside listeners join through AddManagerCallback.
				/// </summary>
				private ManagerEventHandler m_eventReceiver;

				/// <summary>
				/// Names of looping BGM clips started through a play method; IsEnableBGMPlay
				/// replays them when BGM is turned back on, and the Stop overloads remove names
				/// from it.
				/// </summary>
				private List<string> m_reserveSoundList = new List<string>();

				/// <summary>
				/// Pool of wrapped sources; the int indexes returned by the play methods and taken
				/// by the index overloads are positions in this list.
				/// </summary>
				private List<BlAudioSource> m_audioSources = new List<BlAudioSource>();
				private Dictionary<string, UnityEngine.AudioClip> m_audioClips = new Dictionary<string, UnityEngine.AudioClip>();
				
				/// <summary>
				/// Number of sources created in Awake; after that the pool grows one at a time on
				/// demand, and AddAudioSource adds nothing once the count reaches
				/// MaxAudioSourcesCount.
				/// </summary>
				private static int m_BeginAudioSourcesCount = 20;
				public static int MaxAudioSourcesCount = 32;

				private float m_MasterVolume = 1.0f;
				private bool m_bBGMPlay = true;
				private bool m_bEffectPlay = true;
				
				public static BlSoundManager Instance
				{
								get
								{
												// Created lazily. instanceObject is assigned before
												// AddComponent because Unity runs Awake inside
												// AddComponent, and Awake's AddAudioSource adds
												// components to instanceObject. DontDestroyOnLoad
												// keeps the pool alive across scene loads.
												if(instance == null)
												{
																instanceObject = new UnityEngine.GameObject();
																instanceObject.name = "SoundManager";
																instance = instanceObject.AddComponent<BlSoundManager>();
																UnityEngine.Object.DontDestroyOnLoad(instanceObject);
												}
												
												return instance;
								}
				}
				
				/// <summary>
				/// Returns the live pool list itself, so callers see later growth and any change
				/// they make to it affects the manager.
				/// </summary>
				public List<BlAudioSource> AudioSources
				{
								get 
								{
												return m_audioSources;
								}
				}
				
				public float MasterVolume
				{
								get
								{
												return m_MasterVolume;
								}
								
								set
								{
												// Clamps to 0..1, e.g. 1.5 becomes 1.0 and -0.2
												// becomes 0.0; listeners receive the clamped value.
												if(value > 1.0f)
																value = 1.0f;
												else if(value < 0.0f)
																value = 0.0f;

												m_MasterVolume = value;
												m_eventReceiver(this, ManagerEvent.MasterVolumeChangedWithVolume, m_MasterVolume);
								}
				}
				
				public bool IsEnableBGMPlay
				{
								set
								{
												// The old value is kept so events fire only on an
												// actual change; the field is written first so the
												// Play calls below pass CheckPlayableSoundType.
												bool isIdentical = m_bBGMPlay;
												m_bBGMPlay = value;
												
												if(isIdentical != value)
												{
																if(value == true)
																{
																				m_eventReceiver(this, ManagerEvent.EnableBGMPlay, null);
																				
																				// Count is taken once; each reserved name is played
																				// as looping BGM on an idle source, growing the pool
																				// if none is free.
																				int reserveSoundListCount = m_reserveSoundList.Count;
																				
																				for(int i = 0; i < reserveSoundListCount; ++i)
																				{
																								Play(BlAudioSource.Type.BGM, m_reserveSoundList[i], true);
																				}

																				// Called only after the reserved tracks have been
																				// restarted.
																				BlSingleton<TZSoundManager>.Instance.BattleSound_CurrentVolumeApply();
																}
																else if(value == false)
																{
																				// Only BGM-typed sources stop; m_reserveSoundList is
																				// left intact so the same tracks restart when BGM is
																				// enabled again.
																				StopByType(BlAudioSource.Type.BGM);
																				m_eventReceiver(this, ManagerEvent.DisableBGMPlay, null);
																}
												}												
								}
								
								get
								{
												return m_bBGMPlay;
								}
				}

				public bool IsEnableEffectPlay
				{
								set
								{
												// Unlike IsEnableBGMPlay, the field is written after
												// the events, so a handler reading
												// IsEnableEffectPlay during the event still gets the
												// previous value.
												if(m_bEffectPlay != value)
												{
																if(value == true)
																{
																				m_eventReceiver(this, ManagerEvent.EnableEffectSoundPlay, null);
																}
																else if(value == false)
																{
																				// Effects are not reserved, so enabling effects
																				// again restarts nothing.
																				StopByType(BlAudioSource.Type.Effect);
																				m_eventReceiver(this, ManagerEvent.DisableEffectSoundPlay, null);
																}
												}
												
												m_bEffectPlay = value;
								}
								
								get
								{
												return m_bEffectPlay;
								}
				}

				/// <summary>
				/// Wraps any AudioSource components already on this object, then adds
				/// m_BeginAudioSourcesCount more.
				/// </summary>
				private void Awake()
				{
								GetAudioSourceComponent();
								AddAudioSource(m_BeginAudioSourcesCount);
				}				
				
				public void EmptyFucntion()
				{
				}
							
				// AudioSource 컴포넌트를 가져와서 BI에 등록
				private void GetAudioSourceComponent()
				{
								UnityEngine.AudioSource[] audioSources = GetComponents<UnityEngine.AudioSource>();

								for(int i = audioSources.Length, j = 0; j < i; j++)
								{
												CreateBIAudioSource(audioSources[j]);
								}
				}
				
				// internal
				private void AddAudioSource(int count)
				{
								// The limit is checked before adding; with count 1, as
								// SettingPlayAudioSource passes, a pool of 31 grows to 32 and a
								// pool of 32 is left unchanged.
								if(m_audioSources.Count >= MaxAudioSourcesCount)
								{
												return;
								}
								
								for(int i = 0; i < count; i++)
								{
												UnityEngine.AudioSource audioSource = instanceObject.AddComponent<UnityEngine.AudioSource>();
												// Cleared so the new source stays silent until a
												// play method assigns a clip.
												audioSource.playOnAwake = false;
												
												CreateBIAudioSource(audioSource);
								}
				}
				
				// internal
				private void CreateBIAudioSource(UnityEngine.AudioSource audiSource)
				{
								BlAudioSource biAudioSource = new BlAudioSource();
								
								biAudioSource.audioSource = audiSource;
								// Subscribing here is what lets master volume and enable events
								// reach each pooled source.
								m_eventReceiver += biAudioSource.ManagerEventHandler;

								m_audioSources.Add(biAudioSource);
				}
				
				// internal
				private void RemoveAudioSource(int count)
				{
								for(int i = 0; i < count; i++)
								{
												BlAudioSource biAudioSource = m_audioSources[i];
												// Each source is unsubscribed before it is
												// destroyed, so later broadcasts do not reach it.
												m_eventReceiver -= biAudioSource.ManagerEventHandler;
												
												m_audioSources.RemoveAt(i);
												
												biAudioSource.DestroyAudioSource();												
								}
				}
				
				public int GetAudioSourceCount()
				{
								return m_audioSources.Count;
				}
				
				// internal
				private BlAudioSource GetNotPlayingAudioSource()
				{
								// Discards the index for callers that only need the source.
								int tempIndex = 0;
								return GetNotPlayingAudioSource(out tempIndex);
				}
				
				// internal
				private BlAudioSource GetNotPlayingAudioSource(out int index)
				{
								// Linear scan; the first idle source wins, so lower indexes are
								// reused first. Index is -1 and the result null when every source
								// is playing.
								int audioSourceCount = m_audioSources.Count;
								for(int i = 0; i < audioSourceCount; i++)
								{
												if(m_audioSources[i].isPlaying == false)
												{
																index = i;
																return m_audioSources[i];
												}
								}
								
								index = -1;

								return null;
				}
				
				/// <summary>
				/// Returns the first source whose clip name equals clipFileName; the names match
				/// file names because LoadAudioClip renames each clip. Sources with no clip are
				/// skipped.
				/// </summary>
				private BlAudioSource GetAudioSourceByClipName(string clipFileName)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; ++j)
								{
												if(m_audioSources[j].clip == null)
												{
																continue;
												}

												if(m_audioSources[j].clip.name == clipFileName)
												{
																return m_audioSources[j];
												}
								}
								
								return null;
				}

				/// <summary>
				/// Applies callback to every source holding the clip, not just the first; this
				/// backs the name-based setters, Pause and UnPause.
				/// </summary>
				private void FindAudioSourceArrayWithProcessRoutine(string clipFileName, FindAudioSource callback)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; ++j)
								{
												if(m_audioSources[j].clip == null)
												{
																continue;
												}
								
												if(m_audioSources[j].clip.name == clipFileName)
												{
																callback(m_audioSources[j]);
												}
								}
				}

				/// <summary>
				/// Collects every source whose clip name matches into a new array.
				/// </summary>
				private BlAudioSource[] GetAudioSourceArrayByClipName(string clipFileName, FindAudioSource callback)
				{
								List<BlAudioSource> elements = new List<BlAudioSource>();
								
								for(int i = m_audioSources.Count, j = 0; j < i; ++j)
								{
												if(m_audioSources[j].clip.name == clipFileName)
												{
																elements.Add(m_audioSources[j]);
												}
								}
								
								return elements.ToArray();
				}
				
				public void LoadAudioClip(string clipFileName)
				{
								// The as cast yields null when the asset is missing or is not an
								// AudioClip, and then nothing is cached.
								UnityEngine.AudioClip loadAudioClip = BlAssetsLoader.Instance.Load(clipFileName) as UnityEngine.AudioClip;
								
								if(loadAudioClip != null)
								{
												// Renaming makes clip.name equal the cache key,
												// which the name-based lookups and UnloadAudioClip
												// rely on.
												loadAudioClip.name = clipFileName;

												// Clips not set to preload have their data loaded
												// explicitly here; UnloadAudioClip undoes this only
												// for such clips.
												if(loadAudioClip.preloadAudioData == false)
												{
																loadAudioClip.LoadAudioData();
												}
												
												// Indexer assignment replaces an earlier entry with
												// the same name instead of throwing.
												m_audioClips[clipFileName] = loadAudioClip;
								}
				}
			
				/// <summary>
				/// Same as the overload above, but loads from the given location.
				/// </summary>
				public void LoadAudioClip(string clipFileName, BlAssetsLocation loadLocation)
				{
								UnityEngine.AudioClip loadAudioClip = BlAssetsLoader.Instance.Load(clipFileName, loadLocation) as UnityEngine.AudioClip;
								
								if(loadAudioClip != null)
								{
												loadAudioClip.name = clipFileName;

												if(loadAudioClip.preloadAudioData == false)
												{
																loadAudioClip.LoadAudioData();
												}
												
												m_audioClips[clipFileName] = loadAudioClip;
								}
				}
				
				public void UnloadAudioClip(string clipFileName)
				{
								// Names that were never cached are ignored.
								if(m_audioClips.ContainsKey(clipFileName) == false)
								{
												return;
								}
								
								UnityEngine.AudioClip unloadAudioClip = m_audioClips[clipFileName];
								
								// Only data that LoadAudioClip loaded explicitly is unloaded;
								// preloaded clips are just dropped from the cache. Sources still
								// holding the clip are not touched.
								if(unloadAudioClip.preloadAudioData == false)
								{
												m_audioClips.Remove(clipFileName);
											
												unloadAudioClip.UnloadAudioData();
								}
								else
								{
												m_audioClips.Remove(clipFileName);
								}
				}
				
				/// <summary>
				/// Shared setup for the index-returning play methods: find an idle source, grow the
				/// pool by one if none is free, make sure the clip is cached, then assign clip and
				/// loop. Example: with 20 sources all playing, AddAudioSource(1) makes a 21st and
				/// index comes back as 20.
				/// </summary>
				private BlAudioSource SettingPlayAudioSource(string clipFileName, bool bLoop, out int index)
				{
								BlAudioSource result = GetNotPlayingAudioSource(out index);
								
								if(result == null)
								{
												AddAudioSource(1);
												
												// Finds the new source when one was added; stays
												// null when the pool was already at
												// MaxAudioSourcesCount.
												result = GetNotPlayingAudioSource(out index);
												
												if(result == null)
												{
																return null;
												}
								}
								
								if(m_audioClips.ContainsKey(clipFileName) == false)
								{
												// Clips load on first use; if loading fails nothing
												// is cached and the method returns null.
												LoadAudioClip(clipFileName);
												
												if(m_audioClips.ContainsKey(clipFileName) == false)
												{
																return null;
												}
								}
								
								result.loop = bLoop;
								result.clip = m_audioClips[clipFileName];
								
								return result;
				}
				
				/// <summary>
				/// BGM and Effect are gated by their enable flags; any other type is always
				/// playable.
				/// </summary>
				private bool CheckPlayableSoundType(BlAudioSource.Type soundType)
				{
								bool playState = true;
								
								if(soundType == BlAudioSource.Type.BGM)
								{
												if(IsEnableBGMPlay == false)
																playState = false;
								}
								else if(soundType == BlAudioSource.Type.Effect)
								{
												if(IsEnableEffectPlay == false)
																playState = false;
								}

								return playState;
				}

				/// <summary>
				/// Returns the pool index of the source used, or -1 when setup failed. When the
				/// type is disabled, the source still gets the clip and SoundType but is not
				/// started.
				/// </summary>
				public int Play(BlAudioSource.Type soundType, string clipFileName, bool bLoop = false)
				{
								int index = -1;
								
								BlAudioSource result = SettingPlayAudioSource(clipFileName, bLoop, out index);
								
								if(result == null)
								{
												return -1;
								}
								
								result.SoundType = soundType;
								
								if(CheckPlayableSoundType(soundType))
								{
												result.Play();
								}
								
								// Looping BGM is recorded even while BGM is disabled, so enabling
								// BGM later starts it.
								if(soundType == BlAudioSource.Type.BGM)
								{
												if(bLoop == true)
												{
																m_reserveSoundList.AddIfDoesNotContain(clipFileName);
												}
								}
								
								return index;
				}
				
				/// <summary>
				/// Volume is set on the chosen source after it starts; nothing is set when the
				/// index is -1.
				/// </summary>
				public int Play(BlAudioSource.Type soundType, string clipFileName, float volume, bool bLoop)
				{
								int index = Play(soundType, clipFileName, bLoop);
								
								if(index >= 0)
								{
												SetVolume(index, volume);
								}
								
								return index;
				}

				/// <summary>
				/// Uses a caller-chosen index with no bounds check. If the clip cannot be loaded,
				/// the dictionary indexer below throws KeyNotFoundException. loop is set after
				/// playback is started.
				/// </summary>
				public void Play(int audioSourceIndex, BlAudioSource.Type soundType, string clipFileName, bool bLoop)
				{
								if(m_audioClips.ContainsKey(clipFileName) == false)
								{
												LoadAudioClip(clipFileName);
								}
								
								m_audioSources[audioSourceIndex].clip = m_audioClips[clipFileName];
								m_audioSources[audioSourceIndex].SoundType = soundType;
								
								if(CheckPlayableSoundType(soundType))
								{
												m_audioSources[audioSourceIndex].Play();
								}

								if(soundType == BlAudioSource.Type.BGM)
								{
												if(bLoop == true)
												{
																m_reserveSoundList.AddIfDoesNotContain(clipFileName);
												}
								}
								
								m_audioSources[audioSourceIndex].loop = bLoop;
				}
				
				/// <summary>
				/// Same flow as the index-returning Play, but starts through the wrapper's
				/// PlayAtTime with timePoint.
				/// </summary>
				public int PlayAtTime(BlAudioSource.Type soundType, string clipFileName, float timePoint, bool bLoop)
				{
								int index = -1;

								BlAudioSource result = SettingPlayAudioSource(clipFileName, bLoop, out index);
								
								if(result == null)
								{
												return -1;
								}
								
								result.SoundType = soundType;
								
								if(CheckPlayableSoundType(soundType))
								{
												result.PlayAtTime(timePoint);
								}
								
								if(soundType == BlAudioSource.Type.BGM)
								{
												if(bLoop == true)
												{
																m_reserveSoundList.AddIfDoesNotContain(clipFileName);
												}
								}
								
								return index;
				}
				
				/// <summary>
				/// Index-based counterpart of PlayAtTime, with the same loading, gating and reserve
				/// rules as the index-based Play.
				/// </summary>
				public void PlayAtTime(int audioSourceIndex, BlAudioSource.Type soundType, string clipFileName, float timePoint, bool bLoop)
				{
								if(m_audioClips.ContainsKey(clipFileName) == false)
								{
												LoadAudioClip(clipFileName);
								}
								
								m_audioSources[audioSourceIndex].clip = m_audioClips[clipFileName];
								m_audioSources[audioSourceIndex].SoundType = soundType;
								
								if(CheckPlayableSoundType(soundType))
								{
												m_audioSources[audioSourceIndex].PlayAtTime(timePoint);
								}
								
								if(soundType == BlAudioSource.Type.BGM)
								{
												if(bLoop == true)
												{
																m_reserveSoundList.AddIfDoesNotContain(clipFileName);
												}
								}
								
								m_audioSources[audioSourceIndex].loop = bLoop;
				}
				
				/// <summary>
				/// One-shot playback leaves the source's clip, SoundType and loop and the reserve
				/// list untouched, and is not gated by the enable flags.
				/// </summary>
				public void PlayOneShot(int audioSourceIndex, string clipFileName, float volumScale)
				{
								if(m_audioClips.ContainsKey(clipFileName) == false)
								{
												LoadAudioClip(clipFileName);
								}
								
								m_audioSources[audioSourceIndex].PlayOneShot(m_audioClips[clipFileName], volumScale);
				}
				
				public void PlayOneShot(int audioSourceIndex, string clipFileName)
				{
								if(m_audioClips.ContainsKey(clipFileName) == false)
								{
												LoadAudioClip(clipFileName);
								}
							
								m_audioSources[audioSourceIndex].PlayOneShot(m_audioClips[clipFileName]);				
				}

				/// <summary>
				/// Same flow as the index-returning Play, but starts through PlayDelayed with
				/// delay.
				/// </summary>
				public int PlayDelay(BlAudioSource.Type soundType, string clipFileName, float delay, bool bLoop)
				{
								int index = -1;

								BlAudioSource result = SettingPlayAudioSource(clipFileName, bLoop, out index);
								
								if(result == null)
								{
												return -1;
								}
								
								result.SoundType = soundType;
								
								if(CheckPlayableSoundType(soundType))
								{
												result.PlayDelayed(delay);
								}
								
								if(soundType == BlAudioSource.Type.BGM)
								{
												if(bLoop == true)
												{
																m_reserveSoundList.AddIfDoesNotContain(clipFileName);
												}
								}
								
								return index;
				}

				/// <summary>
				/// Index-based counterpart of PlayDelay, following the index-based Play.
				/// </summary>
				public void PlayDelay(int audioSourceIndex, BlAudioSource.Type soundType, string clipFileName, float delay, bool bLoop)
				{
								if(m_audioClips.ContainsKey(clipFileName) == false)
								{
												LoadAudioClip(clipFileName);
								}
								
								m_audioSources[audioSourceIndex].clip = m_audioClips[clipFileName];
								m_audioSources[audioSourceIndex].SoundType = soundType;
								
								if(CheckPlayableSoundType(soundType))
								{
												m_audioSources[audioSourceIndex].PlayDelayed(delay);
								}
								
								if(soundType == BlAudioSource.Type.BGM)
								{
												if(bLoop == true)
												{
																m_reserveSoundList.AddIfDoesNotContain(clipFileName);
												}
								}
								
								m_audioSources[audioSourceIndex].loop = bLoop;
				}

				public bool IsPlaying(int audioSourceIndex)
				{
								return m_audioSources[audioSourceIndex].isPlaying;
				}
				
				/// <summary>
				/// Checks only the first source holding the clip; false when none does.
				/// </summary>
				public bool IsPlaying(string clipFileName)
				{
								BlAudioSource audioSource = GetAudioSourceByClipName(clipFileName);
								
								if(audioSource != null)
								{
												return audioSource.isPlaying;
								}

								return false;
				}
				
				public float GetAudioTime(int audioSourceIndex)
				{
								return m_audioSources[audioSourceIndex].time;
				}
				
				/// <summary>
				/// -1 signals that no source holds the clip.
				/// </summary>
				public float GetAudioTime(string clipFileName)
				{
								BlAudioSource audioSource = GetAudioSourceByClipName(clipFileName);
								
								if(audioSource != null)
								{
												return audioSource.time;
								}
								
								return -1.0f;
				}
				
				public void SetAudioTime(int audioSourceIndex, int time)
				{
								m_audioSources[audioSourceIndex].time = time;
				}
				
				/// <summary>
				/// Sets the time on every source holding the clip.
				/// </summary>
				public void SetAudioTime(string clipFileName, int time)
				{
								FindAudioSourceArrayWithProcessRoutine(clipFileName, delegate(BlAudioSource audioSource) {
									audioSource.time = time;
								});
				}

				public float GetVolume(int audioSourceIndex)
				{
								return m_audioSources[audioSourceIndex].volume;
				}
				
				/// <summary>
				/// -1 signals that no source holds the clip.
				/// </summary>
				public float GetVolume(string clipFileName)
				{
								BlAudioSource audioSource = GetAudioSourceByClipName(clipFileName);
								
								if(audioSource != null)
								{
												return audioSource.volume;
								}
								
								return -1.0f;
				}

				public void SetVolume(int audioSourceIndex, float volume)
				{
								m_audioSources[audioSourceIndex].volume = volume;
				}

				/// <summary>
				/// Changes every source currently holding the clip.
				/// </summary>
				public void SetVolume(string clipFileName, float volume)
				{
								FindAudioSourceArrayWithProcessRoutine(clipFileName, delegate(BlAudioSource audioSource) {
									audioSource.volume = volume;
								});
				}

				public void Pause(int audioSourceIndex)
				{
								m_audioSources[audioSourceIndex].Pause();
				}
				
				public void Pause(string clipFileName)
				{
								FindAudioSourceArrayWithProcessRoutine(clipFileName, delegate(BlAudioSource audioSource) {
									audioSource.Pause();
								});
				}

				/// <summary>
				/// The All variants act on every pooled source, idle ones included.
				/// </summary>
				public void PauseAll()
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												m_audioSources[j].Pause();
								}
				}

				/// <summary>
				/// Matches on the SoundType last assigned by a play method.
				/// </summary>
				public void PauseByType(BlAudioSource.Type soundType)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												if(m_audioSources[j].SoundType == soundType)
												{
																m_audioSources[j].Pause();
												}
								}
				}

				public void UnPause(int audioSourceIndex)
				{
								m_audioSources[audioSourceIndex].UnPause();
				}
				
				public void UnPause(string clipFileName)
				{
								FindAudioSourceArrayWithProcessRoutine(clipFileName, delegate(BlAudioSource audioSource) {
									audioSource.UnPause();
								});
				}				

				public void UnPauseAll()
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												m_audioSources[j].UnPause();								
								}
				}
				
				public void UnPauseByType(BlAudioSource.Type soundType)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												if(m_audioSources[j].SoundType == soundType)
												{
																m_audioSources[j].UnPause();
												}
								}
				}
				
				/// <summary>
				/// Removing the name keeps a stopped looping BGM from restarting when BGM is
				/// enabled again.
				/// </summary>
				public void Stop(int audioSourceIndex)
				{
								m_audioSources[audioSourceIndex].Stop();
								
								if(m_audioSources[audioSourceIndex].clip != null)
								{
												m_reserveSoundList.Remove(m_audioSources[audioSourceIndex].clip.name);
								}
				}
				
				/// <summary>
				/// Stops every source holding the clip and drops the name from the reserved BGM.
				/// </summary>
				public void Stop(string clipFileName)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												if(m_audioSources[j].clip != null)
												{
																if(m_audioSources[j].clip.name == clipFileName)
																{
																				m_audioSources[j].Stop();																
																				m_reserveSoundList.Remove(m_audioSources[j].clip.name);
																}
												}
								}
				}

				/// <summary>
				/// Leaves m_reserveSoundList untouched, so reserved BGM still restarts on the next
				/// enable.
				/// </summary>
				public void StopAll()
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												m_audioSources[j].Stop();
								}
				}
				
				/// <summary>
				/// Each clip is unloaded by name and the source's clip cleared; a later play of the
				/// same name reloads it through LoadAudioClip.
				/// </summary>
				public void StopAllAndUnloadData()
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												m_audioSources[j].Stop();
												
												if(m_audioSources[j].clip != null)
												{
																UnloadAudioClip(m_audioSources[j].clip.name);
																m_audioSources[j].clip = null;
												}
								}
				}
				
				/// <summary>
				/// Used by the enable-flag setters; unlike Stop it keeps the reserved names.
				/// </summary>
				private void StopByType(BlAudioSource.Type soundType)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												if(m_audioSources[j].SoundType == soundType)
												{
																m_audioSources[j].Stop();
												}
								}
				}

				public void Mute(int audioSourceIndex, bool value)
				{
								m_audioSources[audioSourceIndex].mute = value;
				}
				
				public void Mute(string clipFileName, bool value)
				{
								FindAudioSourceArrayWithProcessRoutine(clipFileName, delegate(BlAudioSource audioSource) {
									audioSource.mute = value;
								});
				}
				
				public void MuteAll(bool value)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												m_audioSources[j].mute = value;
								}
				}
				
				public void MuteByType(BlAudioSource.Type soundType, bool value)
				{
								for(int i = m_audioSources.Count, j = 0; j < i; j++)
								{
												if(m_audioSources[j].SoundType == soundType)
												{
																m_audioSources[j].mute = value;
												}
								}
				}
				
				public void Loop(int audioSourceIndex, bool value)
				{
								m_audioSources[audioSourceIndex].loop = value;
				}
				
				public void Loop(string clipFileName, bool value)
				{
								FindAudioSourceArrayWithProcessRoutine(clipFileName, delegate(BlAudioSource audioSource) {
									audioSource.loop = value;
								});
				}

				/// <summary>
				/// Throws KeyNotFoundException if the clip has not been loaded.
				/// </summary>
				public float GetAudioClipLength(string clipFileName)
				{
								return m_audioClips[clipFileName].length;
				}

				/// <summary>
				/// Adds to the source's callback chain.
				/// </summary>
				public void SetAudioSourceCallBack(int audioSourceIndex, BlAudioSource.Callback callback)
				{
								m_audioSources[audioSourceIndex].callBack += callback;
				}
				
				/// <summary>
				/// This overload assigns rather than adds, replacing any callback already set on
				/// the matching sources.
				/// </summary>
				public void SetAudioSourceCallBack(string clipFileName, BlAudioSource.Callback callback)
				{
								FindAudioSourceArrayWithProcessRoutine(clipFileName, delegate(BlAudioSource audioSource) {
									audioSource.callBack = callback;
								});
				}

				/// <summary>
				/// Handlers added here receive the same events as the pooled sources.
				/// </summary>
				public void AddManagerCallback(ManagerEventHandler callback)
				{
								m_eventReceiver += callback;
				}

				public void RemoveManagerCallback(ManagerEventHandler callback)
				{
								m_eventReceiver -= callback;
				}

				/// <summary>
				/// Drives every pooled wrapper once per frame through OnUpdate.
				/// </summary>
				private void Update()
				{
								for(int i = m_audioSources.Count, j = 0;
								    j < i; j++)
								{
												m_audioSources[j].OnUpdate();
								}
				}
}
