// Stands in for Unity's assets (Texture2D, Sprite, AudioClip) and WWW (file:// only; no network).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	/// <summary>A texture of a size, without pixels; LoadImage reads the size of PNG data.</summary>
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

		/// <summary>Takes the width and height from PNG data; false (texture unchanged) for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			if (!ReadPngSize(data, out int w, out int h)) return false;
			m_Width = w;
			m_Height = h;
			return true;
		}

		internal static bool ReadPngSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
			if (Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public sealed class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	/// <summary>
	/// A request that completes at once: file:// addresses read the file; any other address fails
	/// (error set, no data) as there is no network. texture is null unless the data is a PNG.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		readonly byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			Uri uri;
			if (url != null && Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
			{
				string path = uri.LocalPath;
				if (File.Exists(path))
					m_Bytes = File.ReadAllBytes(path);
				else
					error = "Couldn't open file " + path;
			}
			else
			{
				error = "Cannot resolve destination host";
			}
		}

		public bool isDone { get { return true; } }
		public string error { get; private set; }

		/// <summary>A new texture of the PNG's size each time; null when the request failed or the data is no PNG.</summary>
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				return error == null && t.LoadImage(m_Bytes) ? t : null;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }
	}
}
