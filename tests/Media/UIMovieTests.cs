/*
 * Checks UIMovie, which plays a VideoClip through a VideoPlayer into a RenderTexture that a
 * RawImage shows, and fires play, stop, pause and finish events. Movie builds it inactive, sets
 * the auto-play, loop and hold flags, records each fired event type in mFired, and then activates
 * it and runs a frame. The tests cover the target size, auto-play, bound handlers, clip end,
 * disabling, destruction, time scale, image visibility and fading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using EventType = Carbon.UI.Unity.UIEvent.EventType;

namespace Carbon.UI.Unity.Tests
{
	public class UIMovieTests : UITestHost
	{
		private readonly List<EventType> mFired = new List<EventType>();

		private UIMovie Movie(bool active = true, bool autoPlay = false, bool loop = false, bool hold = false)
		{
			UIMovie movie = Create<UIMovie>("Movie", null, false);
			Host.SetField(movie, "m_AutoPlay", autoPlay);
			Host.SetField(movie, "m_Loop", loop);
			Host.SetField(movie, "m_WrapModeHold", hold);
			foreach (EventType type in new[] { EventType.PlayMovie, EventType.StopMovie, EventType.PauseMovie, EventType.MovieFinish })
			{
				movie.RegisterEvent(type, e => mFired.Add(e.Type));
			}
			movie.gameObject.SetActive(active);
			Host.RunFrame();
			return movie;
		}

		[Fact]
		public void MovieGivesPlayerClipAndTargetOfItsSize()
		{
			UIMovie movie = Movie();
			VideoClip clip = new VideoClip(320, 180, 1.0);
			movie.Movie = clip;

			Assert.Same(clip, movie.VideoPlayer.clip);
			Assert.Equal(VideoRenderMode.RenderTexture, movie.VideoPlayer.renderMode);
			RenderTexture target = movie.VideoPlayer.targetTexture;
			// The target texture takes the clip's 320 by 180 size.
			Assert.Equal((320, 180), (target.width, target.height));
			Assert.Same(target, movie.GetComponent<RawImage>().texture);
			Assert.False(movie.IsPlaying);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AutoPlayPlaysOnlyOnActiveObject(bool active)
		{
			UIMovie movie = Movie(active, autoPlay: true);
			movie.Movie = new VideoClip();

			Assert.Equal(active, movie.IsPlaying);
			// On an inactive object, auto-play starts neither playback nor an event.
			Assert.Equal(active ? new[] { EventType.PlayMovie } : new EventType[0], mFired);
		}

		[Theory]
		[InlineData("Play", EventType.PlayMovie)]
		[InlineData("Stop", EventType.StopMovie)]
		[InlineData("Pause", EventType.PauseMovie)]
		public void DataEventsFireOnlyWithClip(string handler, EventType expected)
		{
			UIMovie movie = Create<UIMovie>("Movie", null, false);
			// Binds UserEvent to the handler named "UIMovie/" plus the method, so triggering
			// UserEvent calls Play, Stop or Pause.
			Host.SetField(movie, "m_EventBindings", new List<UIEventBinding> { new UIEventBinding(EventType.UserEvent, UIEventBinding.HandlerType.Strict, movie.gameObject, "UIMovie/" + handler) });
			movie.RegisterEvent(expected, e => mFired.Add(e.Type));
			movie.gameObject.SetActive(true);
			Host.RunFrame();

			movie.TriggerEvent(EventType.UserEvent);
			// Without a clip, the handler fires nothing.
			Assert.Empty(mFired);
			movie.Movie = new VideoClip();
			movie.TriggerEvent(EventType.UserEvent);
			Assert.Equal(new[] { expected }, mFired);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AtClipEndOnlyNonLoopingMovieFinishes(bool loop)
		{
			UIMovie movie = Movie(loop: loop);
			// This 0.05 second clip ends within the next five frames.
			movie.Movie = new VideoClip(4, 4, 0.05);
			movie.Play();
			Host.RunFrames(5);

			Assert.Equal(loop, movie.IsPlaying);
			// A non-looping movie fires MovieFinish and then StopMovie, and stops; a looping one
			// keeps playing with no further event.
			Assert.Equal(loop ? new[] { EventType.PlayMovie } : new[] { EventType.PlayMovie, EventType.MovieFinish, EventType.StopMovie }, mFired);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void DisabledWhilePlayingResumesWhenEnabled(bool playing)
		{
			UIMovie movie = Movie();
			movie.Movie = new VideoClip();
			if (playing)
			{
				movie.Play();
			}
			movie.gameObject.SetActive(false);
			movie.gameObject.SetActive(true);

			// Re-enabling resumes only a movie that was playing when it was disabled; after Stop,
			// it stays stopped.
			Assert.Equal(playing, movie.IsPlaying);
			movie.Stop();
			movie.gameObject.SetActive(false);
			movie.gameObject.SetActive(true);
			Assert.False(movie.IsPlaying);
		}

		[Fact]
		public void DestroyingMovieDestroysItsTarget()
		{
			UIMovie movie = Movie();
			movie.Movie = new VideoClip();
			RenderTexture target = movie.VideoPlayer.targetTexture;
			Object.Destroy(movie.gameObject);
			Host.RunFrame();

			// Destroying the movie also destroys its RenderTexture.
			Assert.True(target == null);
		}

		[Fact]
		public void PlaybackSpeedFollowsTimeScale()
		{
			UIMovie movie = Movie();
			// The host resets the time scale to 1 for each test, so this change does not carry
			// over.
			Time.timeScale = 0.5f;
			Host.RunFrame();

			Assert.Equal(0.5f, movie.VideoPlayer.playbackSpeed);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ImageShownWhilePlayingUnlessHeld(bool hold)
		{
			UIMovie movie = Movie(hold: hold);
			RawImage image = movie.GetComponent<RawImage>();
			movie.Movie = new VideoClip();
			Host.RunFrame();
			// Before playing, the image shows only with the hold flag set; once playing, it shows
			// either way.
			Assert.Equal(hold, image.enabled);

			movie.Play();
			Host.RunFrame();
			Assert.True(image.enabled);
		}

		[Fact]
		public void FadeInRaisesAlphaToOneAndResetClearsIt()
		{
			UIMovie movie = Movie();
			RawImage image = movie.GetComponent<RawImage>();
			movie.ResetAplha(null);
			movie.FadeIn(null);
			Host.RunFrame();
			// One frame of fade-in raises alpha from 0 to 0.02, compared to four decimal places.
			Assert.Equal(0.02f, image.color.a, 4);

			Host.RunFrames(60);
			float alpha = image.color.a;
			Host.RunFrame();
			// At that rate 50 frames reach 1; after 61 in all, alpha sits within one step above 1
			// and no longer changes.
			Assert.InRange(alpha, 1f, 1.02f);
			Assert.Equal(alpha, image.color.a);

			movie.ResetAplha(null);
			// Resetting gives white at alpha 0 at once, without a frame.
			Assert.Equal(new Color(1f, 1f, 1f, 0f), image.color);
		}
	}
}
