using Carbon.Attributes;
using Carbon.Core.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// GUI Movie that can be data bound from the layout
    /// </summary>
    [RequireComponent(typeof(RawImage))]
    [RequireComponent(typeof(VideoPlayer))] // Required for drawing a video texture on the canvas
    public class UIMovie : UIWidgetComponent
    {
        [SerializeField][LinkedProperty("Movie")]           protected VideoClip m_Movie;
        [SerializeField]                                    protected bool      m_Loop;
        [SerializeField]                                    protected bool      m_AutoPlay;

        [CarbonUnityEditorInfo("Allow the panel to stay even when a movie finishes playing.")]
        [SerializeField]                                    protected bool      m_WrapModeHold;

        /// <summary>
        /// Set when the component is disabled during playback, so the next OnEnable plays the movie
        /// again.
        /// </summary>
        private bool            mResumeOnEnable     = false;
        private RawImage        mRawImage;
        private VideoPlayer     mVideoPlayer;
        private RenderTexture   mVideoRT;

        //-------------------------------------------------------------------------- PROPS
        private readonly Color  mDefaultColor       = new Color(1f, 1f, 1f, 0f);        // Default color to reset to after fade

        /// <summary>
        /// Get the video player
        /// </summary>
        public VideoPlayer VideoPlayer
        {
            get { return mVideoPlayer ?? (mVideoPlayer = GetComponent<VideoPlayer>()); }
        }
        /// <summary>
        /// Get the raw image
        /// </summary>
        private RawImage RawImage
        {
            get { return mRawImage ?? (mRawImage = GetComponent<RawImage>()); }
        }

        /// <summary>
        /// True if the movie is playing
        /// </summary>
        public bool IsPlaying
        {
            get { return VideoPlayer.isPlaying; }
        }
        
        /// <summary>
        /// Data bindable version of the movie field
        /// </summary>
        [DataBindable]
        public VideoClip Movie
        {
            get { return m_Movie; }
            set
            {
                if (m_Movie != value)
                {
                    m_Movie = value;

                    // The old texture is detached from the player before it is destroyed, so the
                    // player never targets a destroyed texture.
                    if (mVideoRT != null)
                    {
                        VideoPlayer.targetTexture = null;
                        Destroy(mVideoRT);
                        mVideoRT = null;
                    }

                    if (m_Movie != null)
                    {
                        // Sized to the clip, with no depth buffer: a 1920x1080 clip gets a
                        // 1920x1080 texture.
                        mVideoRT = new RenderTexture((int)m_Movie.width, (int)m_Movie.height, 0);
                        VideoPlayer.renderMode = UnityEngine.Video.VideoRenderMode.RenderTexture;
                        VideoPlayer.targetTexture = mVideoRT;
                    }
                    
                    VideoPlayer.clip = m_Movie;
                    // With no movie, the image texture becomes null.
                    RawImage.texture = mVideoRT;
                    // Autoplay only plays when m_AutoPlay is set and the object is active.
                    Autoplay();
                }
            }
        }

        //-------------------------------------------------------------------------- MONO
        protected override void OnEnable()
        {
            base.OnEnable();

            // We make this play if we resume due to actually preloading when layout was inactive
            VideoPlayer.isLooping = m_Loop;
            // Following the time scale means a time scale of 0 freezes the video along with the
            // game; Update keeps this in step.
            VideoPlayer.playbackSpeed = Time.timeScale;
            // Subscribed here and removed in OnDisable, so each enable adds exactly one handler.
            VideoPlayer.loopPointReached += VideoIsFinished;

            // Plays when the movie was interrupted by the last disable or when autoplay is set.
            // The flag is then cleared either way.
            if (mResumeOnEnable || m_AutoPlay)
                Play();
            mResumeOnEnable = false;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            // Stop rather than Pause, so a movie resumed on enable restarts from its first frame.
            if (m_Movie != null && VideoPlayer.isPlaying)
            {
                mResumeOnEnable = true;
                Stop();
            }

            VideoPlayer.loopPointReached -= VideoIsFinished;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // A RenderTexture created in code is not freed with this component, so it is destroyed
            // here.
            if (mVideoRT != null)
                Destroy(mVideoRT);
        }

        protected override void Initialize()
        {
            base.Initialize();
            Autoplay();
        }

        /// <summary>
        /// Update the movie timescale to match time.timescale
        /// </summary>
        protected virtual void Update()
        {
            // Without hold, the image is shown only while the video plays. With hold, it stays
            // visible after the video ends.
            if (m_WrapModeHold == false)
                RawImage.enabled = IsPlaying;

            VideoPlayer.playbackSpeed = Time.timeScale;

            if (GetComponent<RawImage>() != null)
            {
                // The fade adds kFadeinRate each frame, so it is tied to frame rate: from 0 it
                // reaches full alpha in 50 frames, about 0.83 s at 60 fps.
                if(mFadeIn && GetComponent<RawImage>().color.a < kMaxAlpha)
                {
                    AddAlpha();
                }

                // The fade flag clears once the image is opaque, including when it was already
                // opaque.
                if (GetComponent<RawImage>().color.a >= kMaxAlpha)
                {
                    mFadeIn = false;
                }
            }
        }
        
        /// <summary>
        /// Autoplay the movie
        /// </summary>
        private void Autoplay()
        {
            if (m_Movie != null)
            {
                VideoPlayer.isLooping = m_Loop;

                if (m_AutoPlay == true && gameObject.activeInHierarchy == true)
                    Play();
            }
        }

        /// <summary>
        /// When the video is finished fire off the event
        /// </summary>
        /// <param name="player"></param>
        private void VideoIsFinished(VideoPlayer player)
        {
            // Test for loop here incase someone modified the loop value after the video has started playing
            if (m_Loop == false)
            {
                FireEvent(UIMovieFinishEvent.Get(this));
                Stop(); // Incase the player was left looping when the user set that to false
            }
        }

        //-------------------------------------------------------------------------- EXTERNAL API
        /// <summary>
        /// Play the movie
        /// </summary>
        public void Play()
        {
            if (m_Movie != null)
            {
                // The play event fires on every call, even when the movie is already playing.
                VideoPlayer.Play();
                FireEvent(UIPlayMovieEvent.Get(this));
            }
        }

        /// <summary>
        /// Data event to play a movie
        /// </summary>
        /// <param name="uiEvent"></param>
        [DataEvent]
        public void Play(UIEvent uiEvent)
        {
            Play();
        }

        /// <summary>
        /// Stop a movie
        /// </summary>
        public void Stop()
        {
            if (m_Movie != null)
            {
                VideoPlayer.Stop();
                FireEvent(UIStopMovieEvent.Get(this));
            }
        }

        /// <summary>
        /// Data event to stop a movie
        /// </summary>
        /// <param name="uiEvent"></param>
        [DataEvent]
        public void Stop(UIEvent uiEvent)
        {
            Stop();
        }

        /// <summary>
        /// Pause a movie
        /// </summary>
        public void Pause()
        {
            if (m_Movie != null)
            {
                VideoPlayer.Pause();
                FireEvent(UIPauseMovieEvent.Get(this));
            }
        }

        /// <summary>
        /// Data event to pause a movie
        /// </summary>
        /// <param name="uiEvent"></param>
        [DataEvent]
        public void Pause(UIEvent uiEvent)
        {
            Pause();
        }

        [DataEvent]
        public void ResetAplha(UIEvent uiEvent)
        {
            // Sets the image back to transparent white; a later FadeIn brings it back up.
            GetComponent<RawImage>().color = mDefaultColor;
        }

        [DataEvent]
        public void FadeIn(UIEvent uiEvent)
        {
            mFadeIn = true;
        }

        private bool mFadeIn = false;

        private const float kMaxAlpha = 1.0f;
        private const float kFadeinRate = 0.02f;

        /// <summary>
        /// Interpolate the alpha of the movie element
        /// </summary>
        private void AddAlpha()
        {
            var temp = GetComponent<RawImage>().color;
            temp.a += kFadeinRate;
            GetComponent<RawImage>().color = temp;
        }
    }
}
