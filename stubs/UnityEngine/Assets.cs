// Stands in for Unity's assets (Texture2D, Sprite, AudioClip) and WWW (file:// only; no network).
using System;
using System.IO;
using System.IO.Compression;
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

		/// <summary>A valid PNG of the texture's size (blank, transparent pixels).</summary>
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, m_Width), h = Math.Max(1, m_Height);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			WriteBigEndian(ihdr, 0, w);
			WriteBigEndian(ihdr, 4, h);
			ihdr[8] = 8;  // bit depth
			ihdr[9] = 6;  // RGBA
			WriteChunk(png, "IHDR", ihdr);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + 4 * w];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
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

		static void WriteBigEndian(byte[] b, int offset, int v)
		{
			b[offset] = (byte)(v >> 24); b[offset + 1] = (byte)(v >> 16); b[offset + 2] = (byte)(v >> 8); b[offset + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4];
			WriteBigEndian(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new[] { typeBytes, data })
				foreach (byte b in part)
				{
					crc ^= b;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			var c = new byte[4];
			WriteBigEndian(c, 0, (int)~crc);
			s.Write(c, 0, 4);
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
