// Stands in for Unity's built-in components the scripts use: AudioSource, SpriteRenderer, Canvas (plain state, no output).
namespace UnityEngine
{
	/// <summary>Plain state: mute is kept; nothing is heard.</summary>
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] bool m_Mute;

		public bool mute { get { return m_Mute; } set { m_Mute = value; } }

		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class SpriteRenderer : Component
	{
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	/// <summary>Shows its UI while enabled (Behaviour.enabled); nothing is drawn here.</summary>
	public sealed class Canvas : Behaviour
	{
	}
}
