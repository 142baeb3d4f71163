// Stand-in for UnityEngine's textures, sprites, materials and fonts: pixels are kept (PNG in and out), nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
		}
		public override int width { get { return base.width; } set { } }
		public override int height { get { return base.height; } set { } }
		void Resize(int w, int h)
		{
			base.width = w; base.height = h;
			m_Pixels = new Color[Math.Max(0, w) * Math.Max(0, h)];
		}
		void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		public void Apply() { }
		// Nothing is drawn, so the screen reads back as blank (opaque black) pixels over the asked rectangle.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
					SetPixel(destX + i, destY + j, Color.black);
		}

		// PNG of the pixels: 8-bit RGBA, rows top first (Unity keeps the bottom row first).
		public byte[] EncodeToPNG()
		{
			int w = width, h = height;
			byte[] raw = new byte[(w * 4 + 1) * h];
			int p = 0;
			for (int row = h - 1; row >= 0; row--)
			{
				raw[p++] = 0;
				for (int x = 0; x < w; x++)
				{
					Color32 c = m_Pixels[row * w + x];
					raw[p++] = c.r; raw[p++] = c.g; raw[p++] = c.b; raw[p++] = c.a;
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBE(ihdr, 0, (uint)w); PutBE(ihdr, 4, (uint)h);
			ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Reads an 8-bit, non-interlaced PNG (grey, grey+alpha, RGB, RGBA); anything else leaves the texture as it was.
		public bool LoadImage(byte[] data)
		{
			try
			{
				if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
				int w = 0, h = 0, depth = 0, ctype = 0, interlace = 0;
				MemoryStream idat = new MemoryStream();
				int pos = 8;
				while (pos + 8 <= data.Length)
				{
					int len = (int)GetBE(data, pos);
					string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
					if (type == "IHDR") { w = (int)GetBE(data, pos + 8); h = (int)GetBE(data, pos + 12); depth = data[pos + 16]; ctype = data[pos + 17]; interlace = data[pos + 20]; }
					else if (type == "IDAT") idat.Write(data, pos + 8, len);
					else if (type == "IEND") break;
					pos += 12 + len;
				}
				int bpp = ctype == 0 ? 1 : ctype == 4 ? 2 : ctype == 2 ? 3 : ctype == 6 ? 4 : 0;
				if (depth != 8 || bpp == 0 || interlace != 0 || w <= 0 || h <= 0) return false;
				int stride = w * bpp;
				byte[] raw = new byte[(stride + 1) * h];
				idat.Position = 0;
				using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
				{
					int read = 0, n;
					while (read < raw.Length && (n = zs.Read(raw, read, raw.Length - read)) > 0) read += n;
					if (read < raw.Length) return false;
				}
				byte[] prev = new byte[stride], cur = new byte[stride];
				Color[] pixels = new Color[w * h];
				for (int row = 0; row < h; row++)
				{
					int f = raw[row * (stride + 1)];
					for (int i = 0; i < stride; i++)
					{
						int x = raw[row * (stride + 1) + 1 + i], a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
						int pred = f == 0 ? 0 : f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : Paeth(a, b, c);
						cur[i] = (byte)(x + pred);
					}
					for (int x = 0; x < w; x++)
					{
						int o = x * bpp;
						Color32 c32 = bpp == 1 ? new Color32(cur[o], cur[o], cur[o], 255) : bpp == 2 ? new Color32(cur[o], cur[o], cur[o], cur[o + 1]) : bpp == 3 ? new Color32(cur[o], cur[o + 1], cur[o + 2], 255) : new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]);
						pixels[(h - 1 - row) * w + x] = c32;
					}
					byte[] t = prev; prev = cur; cur = t;
				}
				Resize(w, h);
				m_Pixels = pixels;
				return true;
			}
			catch (Exception) { return false; }
		}

		static int Paeth(int a, int b, int c) { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); return pa <= pb && pa <= pc ? a : pb <= pc ? b : c; }
		static void PutBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static uint GetBE(byte[] b, int o) { return (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]); }
		static void WriteChunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8];
			PutBE(head, 0, (uint)body.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			uint crc = Crc32(head, 4, 4, 0xFFFFFFFFu);
			crc = Crc32(body, 0, body.Length, crc) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			PutBE(tail, 0, crc);
			s.Write(tail, 0, 4);
		}
		static uint[] s_CrcTable;
		static uint Crc32(byte[] b, int o, int n, uint crc)
		{
			if (s_CrcTable == null)
			{
				uint[] t = new uint[256];
				for (uint i = 0; i < 256; i++) { uint c = i; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[i] = c; }
				s_CrcTable = t;
			}
			for (int i = o; i < o + n; i++) crc = s_CrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public sealed class Sprite : Object
	{
		Vector2 m_Pivot;
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		// Size in world units, centred on the pivot like Unity's.
		public Bounds bounds { get { Vector2 s = rect.size / pixelsPerUnit; Vector2 c = (rect.size * 0.5f - m_Pivot) / pixelsPerUnit; return new Bounds(c, s); } }
		// pivot is given as a fraction of the rect, as in Unity; 100 pixels per world unit.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
		}
	}

	// A material is only handed around by the scripts (their shader helpers are the game's own).
	public class Material : Object { }

	public sealed class Font : Object { }
}
