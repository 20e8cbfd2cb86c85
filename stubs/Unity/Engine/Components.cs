/*
 * Stands in for AudioSource (playing until its clip's length passes), SpriteRenderer,
 * Rigidbody2D (moved by its velocity), Camera, Canvas and CanvasRenderer.
 */
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private bool playing;
        private double startedAt;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get
            {
                // No sound plays. isPlaying turns false once Time.timeD is a clip length past
                // Play, unless the source loops or is stopped or disabled. Unity tracks real
                // playback instead.
                return playing && m_Clip != null && isActiveAndEnabled &&
                       (m_Loop || Time.timeD - startedAt < m_Clip.length);
            }
        }

        public void Play()
        {
            // Unity also won't play a disabled source, but it logs a warning first. Here the call
            // returns silently.
            if (!isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            startedAt = Time.timeD;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public sealed class SpriteRenderer : Component
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private Vector2 m_Velocity;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        internal void Step(float dt)
        {
            if (destroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            // Only velocity times dt is added to the position. Unity's physics would also apply
            // gravity, drag and collisions, and none of these happen here.
            transform.position += (Vector3)(m_Velocity * dt);
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in PlayerLoop.gameObjects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled && go.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;

        public Camera worldCamera
        {
            // Write-only here; Unity's worldCamera can also be read.
            set { m_Camera = value; }
        }
    }

    public sealed class CanvasRenderer : Component
    {
        private float alpha = 1f;

        public float GetAlpha()
        {
            return alpha;
        }

        public void SetAlpha(float value)
        {
            alpha = value;
        }
    }
}
