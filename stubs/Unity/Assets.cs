// Stand-in for Unity's assets (UnityEngine): not Unity itself. Resources reads the Resources folder
// beside the game assembly: text files as TextAsset, a ScriptableObject as a JSON file of its
// serialized fields. Textures are blank images that read and write real PNG files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;

		/// <summary>
		/// In this stub, this and the three setters below ignore their arguments, while in Unity
		/// each sets the named shader property on the material.
		/// </summary>
		public void SetColor(string propertyName, Color value)
		{
		}

		public void SetFloat(string propertyName, float value)
		{
		}

		public void SetTexture(string propertyName, Texture value)
		{
		}

		public void SetTextureOffset(string propertyName, Vector2 value)
		{
		}
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }

		public virtual int height { get; protected set; }

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public TextureWrapMode wrapMode { get; set; }
	}

	public class RenderTexture : Texture
	{
	}

	/// <summary>A blank image of a size; PNG in and out keep the size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Reads the size from a PNG header; false if the bytes are no PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only a PNG's size is read here, and the pixels stay blank; Unity also decodes JPG
			// data and loads the image's pixels.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		public byte[] EncodeToPNG()
		{
			// This always gives a fully transparent image of the texture's size, while Unity
			// encodes the texture's actual pixels.
			return Png.Blank(width, height);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public void Apply()
		{
		}

		/// <summary>Resizes the blank image, as a rescale would.</summary>
		internal void Resize(int w, int h)
		{
			width = w;
			height = h;
		}
	}

	static class Png
	{
		static uint[] table;

		/// <summary>A transparent RGBA PNG of the given size.</summary>
		internal static byte[] Blank(int width, int height)
		{
			var raw = new byte[(width * 4 + 1) * height];
			byte[] zdata;
			using (var ms = new MemoryStream())
			{
				using (var z = new ZLibStream(ms, CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
				zdata = ms.ToArray();
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Put(ihdr, 0, (uint)width);
			Put(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", zdata);
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Put(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			var crc = new byte[4];
			Put(crc, 0, Crc(head.Skip(4).Concat(data)));
			s.Write(crc, 0, 4);
		}

		static uint Crc(IEnumerable<byte> bytes)
		{
			if (table == null)
			{
				table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in bytes) crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string Find(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string file = Path.GetFileName(path);
			return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) : null;
		}

		public static Object Load(string path) { return Load<Object>(path); }

		/// <summary>A ScriptableObject gets its serialized fields from the JSON file and is enabled
		/// once it is known under its path, as a loading asset is.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string key = typeof(T).Name + ":" + path;
			if (cache.TryGetValue(key, out var hit)) return hit as T;
			string file = Find(path);
			if (file == null) return null;
			// Anything but a ScriptableObject is read as a TextAsset here, so asking for a
			// Texture2D or a Sprite gives null, where Unity returns the image.
			if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return (cache[key] = LoadText(file)) as T;
			var so = (Object)Activator.CreateInstance(typeof(T), true);
			so.name = Path.GetFileNameWithoutExtension(file);
			using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
				Fill(so, typeof(T), doc.RootElement);
			cache[key] = so;
			Engine.Send(so, "OnEnable", null);
			return so as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(LoadText).OfType<T>().ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is freed in this stub, and the operation it returns is already done.
			return new AsyncOperation { done = true };
		}

		static TextAsset LoadText(string file)
		{
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}

		static void Fill(object target, Type type, JsonElement json)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Engine.Serialized(f)) continue;
					if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out var v))
						f.SetValue(target, Read(v, f.FieldType));
					else if (f.GetValue(target) == null)
						f.SetValue(target, Read(default, f.FieldType));
				}
		}

		/// <summary>A JSON value as a field's type; a missing serializable class or list is made empty,
		/// as Unity never leaves one null.</summary>
		static object Read(JsonElement v, Type type)
		{
			bool none = v.ValueKind == JsonValueKind.Undefined || v.ValueKind == JsonValueKind.Null;
			// References to Unity objects always come back null in this stub, whereas Unity keeps
			// the references the asset was saved with.
			if (typeof(Object).IsAssignableFrom(type)) return null;
			if (type == typeof(string)) return none ? "" : v.GetString();
			if (type.IsEnum) return none ? Activator.CreateInstance(type) : v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
			if (type == typeof(bool)) return !none && v.GetBoolean();
			if (type.IsPrimitive) return none ? Activator.CreateInstance(type) : Convert.ChangeType(v.GetDouble(), type);
			if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = none ? new List<object>() : v.EnumerateArray().Select(e => Read(e, et)).ToList();
				if (type.IsArray)
				{
					var a = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (var i in items) list.Add(i);
				return list;
			}
			object obj = Engine.New(type);
			Fill(obj, type, none ? default : v);
			return obj;
		}
	}
}
