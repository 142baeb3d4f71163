/*
 * Two unit tests that build their objects directly, with no boot: the zombie-type limiter's
 * candidates for each wave, and the audio wrapper's end callback, driven by calling OnUpdate by
 * hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleRuleTests
{
	[Fact]
	public void LimiterOffersAtMostMaxTypesPerWaveAndPrefersTypesNotYetSeenInTheStage()
	{
		var normal = ZombieAttribute.ZombieType.Normal;
		var limiter = new ZombieGenerationMaxTypeLimiter(3, 2);
		limiter.AddZombieIdentifierList(normal, new List<int> { 11, 12, 13, 14 });

		limiter.UpdateCurrentWaveCandidatesList();
		var first = new List<int>(limiter.GetZombieIdentifierCandidatesList(normal));
		// Marking each first-wave candidate as used makes the next update pick the two unseen
		// identifiers, so the two waves share none and together cover all four.
		foreach (int id in first) limiter.ZombieIdentifierUsed(normal, id);
		limiter.UpdateCurrentWaveCandidatesList();
		var second = limiter.GetZombieIdentifierCandidatesList(normal);

		Assert.Equal(2, first.Distinct().Count());
		Assert.Equal(2, second.Distinct().Count());
		Assert.Empty(first.Intersect(second));
		Assert.Subset(new HashSet<int> { 11, 12, 13, 14 }, new HashSet<int>(first.Concat(second)));
	}

	[Fact]
	public void AudioSourceCallbackFiresOnceWhenTheClipEndsButNotWhenTheGameStopsIt()
	{
		var source = new GameObject("sound").AddComponent<AudioSource>();
		source.clip = new AudioClip();
		var sound = new BlAudioSource();
		sound.audioSource = source;
		int ended = 0;
		sound.callBack += s => ended++;

		sound.Play();
		sound.OnUpdate();
		Assert.Equal(0, ended);
		source.Stop(); // the engine source stops by itself at the end of its clip
		// Two updates after the stop still give one call, so the end is reported once, not on
		// every update.
		sound.OnUpdate();
		sound.OnUpdate();
		Assert.Equal(1, ended);

		sound.Play();
		// A stop made through the wrapper ends play without calling the callback.
		sound.Stop();
		sound.OnUpdate();
		Assert.Equal(1, ended);
	}
}
