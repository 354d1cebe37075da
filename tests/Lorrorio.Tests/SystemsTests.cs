/*
 * Drives the game through GameTest's LaunchPlayed and Do commands, lets time pass with "wait",
 * then checks the AudioSource components and Time values the singletons leave behind. Music is
 * checked for fade, stop and mute; pooled sound effects for playing, muting and stopping; time
 * scale across a pause; and queued scene loads for their order.
 */
using System.Collections.Generic;
using System.Reflection;
using Lorrorio.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AudioTests : GameTest
	{
		private static AudioSource Music => MusicPlayer.Instance.GetComponent<AudioSource>();

		[Fact]
		public void MusicFadesInStopsAndStaysMutedWhenTurnedOff()
		{
			LaunchPlayed();
			Do("wait 1");
			Assert.True(Music.isPlaying);
			Assert.Equal("Music", Music.clip.name);
			Assert.Equal(1f, Music.volume);

			MusicPlayer.Instance.Stop(0.5f);
			Do("wait 0.2");
			// Two tenths into a half-second fade, the volume must sit partway, neither full nor
			// silent.
			Assert.InRange(Music.volume, 0.01f, 0.99f);
			Do("wait 1");
			Assert.False(Music.isPlaying);

			// With UseMusic off, SetMute(false) still mutes, so the setting outweighs the
			// argument.
			LocalSettings.UseMusic = false;
			MusicPlayer.Instance.SetMute(false);
			Assert.True(Music.mute);
		}

		[Fact]
		public void SoundEffectsPlayFromThePoolStopAndMute()
		{
			LaunchPlayed();
			AudioClip clip = new AudioClip { name = "Hit" };
			SFXData loop = new SFXData();
			// The clip list and loop flag are private, so reflection builds a looping effect with
			// one clip.
			typeof(SFXData).GetField("_clips", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loop, new[] { clip });
			typeof(SFXData).GetField("_loop", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loop, true);

			loop.Play(0.5f);
			// The pooled source in use is found by matching its clip.
			AudioSource source = System.Array.Find(SFXPlayer.Instance.GetComponents<AudioSource>(), s => s.clip == clip);
			Assert.True(source.isPlaying && source.loop);
			Assert.Equal(0.5f, source.volume);

			SFXPlayer.Instance.SetMute(true);
			Assert.True(source.mute);
			loop.Stop();
			Assert.False(source.isPlaying);
			// Stopping puts the source's volume back to 1 after it played at 0.5.
			Assert.Equal(1f, source.volume);
		}
	}

	public class TimeAndScenesTests : GameTest
	{
		[Fact]
		public void TimeScaleSurvivesAPause()
		{
			LaunchPlayed();
			float fixedStep = Time.fixedDeltaTime;
			TimeManager.Instance.SetTimeScale(0.5f);
			// The fixed step scales with time scale, so a 0.02 step becomes 0.01 at 0.5.
			Assert.Equal(fixedStep * 0.5f, Time.fixedDeltaTime, 5);
			TimeManager.Instance.Pause();
			Assert.True(TimeManager.Instance.IsPaused);
			TimeManager.Instance.UnPause();
			// Unpausing restores 0.5, not 1.
			Assert.Equal(0.5f, Time.timeScale);
		}

		[Fact]
		public void SceneLoadsRunOneAtATime()
		{
			LaunchPlayed();
			global::Profile profile = global::Profile.Instance;
			FlowManager flow = FlowManager.Instance;
			List<string> done = new List<string>();
			// The three requests queue, so callbacks fire in order: reload makes a new
			// FlowManager, unload removes it, load brings it back.
			SceneLoader.Instance.Reload(() => done.Add("reload " + (FlowManager.Instance != flow)));
			SceneLoader.Instance.Unload(Example.SceneBuilder.SceneName, () => done.Add("unload " + FlowManager.Exists));
			SceneLoader.Instance.Load(Example.SceneBuilder.SceneName, true, () => done.Add("load " + FlowManager.Exists));
			Do("wait 1");

			Assert.Equal(new[] { "reload True", "unload False", "load True" }, done);
			// Indestructible singletons outlast every load; their new copies remove themselves.
			Assert.Same(profile, global::Profile.Instance);
			Assert.Single(Object.FindObjectsOfType<global::Profile>());
		}
	}
}
