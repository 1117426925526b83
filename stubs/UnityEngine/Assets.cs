// Engine stand-in (UnityEngine): Resources, AssetBundle, TextAsset and WWW; missing assets become blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; this.name = name; }
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public byte[] bytes => m_bytes;
		public override string ToString() => text;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	internal static class Assets
	{
		static readonly string[] s_textExt = { ".bytes", ".txt", ".json", ".xml", ".csv", ".prefab", ".asset" };

		// the file for an asset path, with or without its extension; names match regardless of case, as on the device
		internal static string FindFile(string folder, string path)
		{
			string dir = folder;
			string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(dir)) return null;
				string next = Path.Combine(dir, parts[i]);
				if (!Directory.Exists(next)) next = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
				if (next == null) return null;
				dir = next;
			}
			if (!Directory.Exists(dir)) return null;
			string last = parts[parts.Length - 1];
			string[] files = Directory.GetFiles(dir);
			string hit = files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), last, StringComparison.OrdinalIgnoreCase) && Path.HasExtension(f));
			foreach (var e in s_textExt)
				hit = hit ?? files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), last + e, StringComparison.OrdinalIgnoreCase));
			return hit;
		}

		internal static Object FromFile(string file, string path, Type type)
		{
			if (file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
				return type == typeof(TextAsset) ? null : Prefabs.Load(file, path, type);
			if (file.EndsWith(".asset", StringComparison.OrdinalIgnoreCase))
				return typeof(ScriptableObject).IsAssignableFrom(type) ? Prefabs.LoadAsset(file, type) : null;
			if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file), LastSegment(path));
			return null;
		}

		internal static string LastSegment(string path)
		{
			path = path.Replace('\\', '/').TrimEnd('/');
			string s = path.Substring(path.LastIndexOf('/') + 1);
			int dot = s.LastIndexOf('.');
			return dot > 0 ? s.Substring(0, dot) : s;
		}

		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		internal static Type TypeNamed(string name)
		{
			if (s_types.TryGetValue(name, out var t)) return t;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
				t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
				if (t != null) break;
			}
			return s_types[name] = t;
		}

		// The blank placeholder for an asset that doesn't exist.
		internal static Object Placeholder(string path, Type type)
		{
			string name = LastSegment(path);
			if (type == typeof(TextAsset)) return null;
			if (type == typeof(Object))
			{
				// an untyped load takes the kind of asset from the path's extension
				string ext = Path.GetExtension(path).ToLowerInvariant();
				if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") type = typeof(AudioClip);
				else if (ext == ".mat") type = typeof(Material);
				else if (ext == ".png" || ext == ".jpg" || ext == ".tga" || ext == ".psd") type = typeof(Texture2D);
				else if (ext == ".anim") type = typeof(AnimationClip);
				else if (ext != "" && ext != ".prefab") return null;
			}
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Object))
			{
				var go = new GameObject(name, true) { m_blank = true };
				Type comp = TypeNamed(name);
				if (comp != null && comp != typeof(Transform)) go.AddComponent(comp);
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && go.GetComponent(type) == null && !type.IsAbstract) go.AddComponent(type);
				foreach (var c in go.m_components.ToArray()) Fill(c, go, 0);
				if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				return go;
			}
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				var o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				Fill(o, null, 0);
				return o;
			}
			return null;
		}

		// a manager-like singleton is never made as a blank part: it would take over the live one
		internal static bool IsSingleton(Type t)
		{
			for (; t != null; t = t.BaseType) if (t.IsGenericType && t.Name.Contains("Singleton")) return true;
			return false;
		}

		// serialized fields get what Unity's deserializer gives: blank objects, empty strings and collections
		internal static void Fill(object target, GameObject owner, int depth)
		{
			if (target is Transform) return;
			foreach (var f in Cloner.Fields(target.GetType(), false, true))
			{
				if (f.GetValue(target) != null) continue;
				Type ft = f.FieldType;
				object v = null;
				if (ft == typeof(string)) v = "";
				else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					if (depth > 2 || ft.IsAbstract && !typeof(Component).IsAssignableFrom(ft)) continue;
					if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
					{
								if (owner == null || IsSingleton(ft)) continue;
						// each part sits under a blank holder of its own, so a screen that hides "its parent"
						// (a label's frame, a button's group) hides only that and not the whole screen
						var holder = new GameObject("(" + f.Name + ")", owner.m_asset) { m_blank = true };
						holder.transform.SetParent(owner.transform, false);
						var child = new GameObject(f.Name, owner.m_asset) { m_blank = true };
						child.transform.SetParent(holder.transform, false);
						Component c = null;
						if (ft != typeof(GameObject) && ft != typeof(Transform))
						{
							Type ct = ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) ? null : ft;
							if (ct != null) c = child.AddComponent(ct);
						}
						if (c != null) Fill(c, child, depth + 1);
						v = ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.transform : (object)c;
					}
					else
					{
						try { var o = (Object)Activator.CreateInstance(ft, true); o.name = f.Name; v = o; } catch { }
					}
				}
				else if (!ft.IsValueType && ft.IsSerializable && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && depth < 3 && !typeof(Delegate).IsAssignableFrom(ft))
				{
					v = Activator.CreateInstance(ft);
					Fill(v, null, depth + 1);
				}
				if (v != null) f.SetValue(target, v);
			}
		}
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();
		internal static void Forget() { s_cache.Clear(); Prefabs.Forget(); }
		public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			var key = (path, systemTypeInstance);
			if (s_cache.TryGetValue(key, out var hit) && hit != null) return hit;
			Object r = null;
			string file = Assets.FindFile(Folder, path);
			if (file != null) r = Assets.FromFile(file, path, systemTypeInstance);
			// A missing asset gives a blank placeholder here (null for a TextAsset); Unity's
			// Resources.Load returns null.
			if (r == null) r = Assets.Placeholder(path, systemTypeInstance);
			return s_cache[key] = r;
		}
		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		/// <summary>
		/// Loads at once and is already done; Unity's LoadAsync loads in the background.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type), m_isDone = true, m_progress = 1 };
		/// <summary>
		/// Frees nothing and is done at once, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_isDone = true, m_progress = 1 };
		/// <summary>
		/// Empty here; Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// A bundle is a folder of asset files, a zip whose entries are the asset paths, or a single asset file.
	public class AssetBundle : Object
	{
		string m_path;
		Dictionary<string, byte[]> m_zip;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path) && !Directory.Exists(path)) { Debug.LogWarning("[Engine] no asset bundle at " + path); return null; }
			var ab = new AssetBundle { m_path = path, name = Path.GetFileName(path) };
			if (File.Exists(path))
			{
				try
				{
					using (var zip = System.IO.Compression.ZipFile.OpenRead(path))
					{
						ab.m_zip = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
						foreach (var e in zip.Entries)
						{
							if (e.FullName.EndsWith("/")) continue;
							using (var st = e.Open()) using (var ms = new MemoryStream()) { st.CopyTo(ms); ab.m_zip[e.FullName.Replace('\\', '/')] = ms.ToArray(); }
						}
					}
				}
				catch (InvalidDataException) { ab.m_zip = null; }
			}
			return ab;
		}

		(byte[] bytes, string name) Find(string name)
		{
			name = name.Replace('\\', '/');
			if (m_zip != null)
			{
				if (m_zip.TryGetValue(name, out var b)) return (b, name);
				foreach (var kv in m_zip)
				{
					string f = kv.Key.Substring(kv.Key.LastIndexOf('/') + 1);
					if (string.Equals(f, Path.GetFileName(name), StringComparison.OrdinalIgnoreCase)
						|| string.Equals(Assets.LastSegment(f), Assets.LastSegment(name), StringComparison.OrdinalIgnoreCase) && !Path.HasExtension(name))
						return (kv.Value, kv.Key);
				}
				return (null, null);
			}
			string file = null;
			if (Directory.Exists(m_path)) file = Assets.FindFile(m_path, name) ?? Assets.FindFile(m_path, Path.GetFileName(name));
			else if (string.Equals(Assets.LastSegment(m_path), Assets.LastSegment(name), StringComparison.OrdinalIgnoreCase)) file = m_path;
			return file != null ? (File.ReadAllBytes(file), file) : (null, null);
		}

		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public Object LoadAsset(string name, Type type)
		{
			var (bytes, _) = Find(name);
			string ext = Path.GetExtension(name).ToLowerInvariant();
			bool text = type.IsAssignableFrom(typeof(TextAsset)) && (type == typeof(TextAsset) || ext == "" || ext == ".bytes" || ext == ".txt" || ext == ".json" || ext == ".xml" || ext == ".csv");
			if (bytes != null && text) return new TextAsset(bytes, Assets.LastSegment(name));
			// A name not in the bundle gives a placeholder here; Unity's LoadAsset returns null.
			return Assets.Placeholder(name, type);
		}
		public Object[] LoadAllAssets()
		{
			// Every entry comes back as a TextAsset, whatever its kind; Unity loads each asset as
			// its own type.
			if (m_zip != null) return m_zip.Select(kv => (Object)new TextAsset(kv.Value, Assets.LastSegment(kv.Key))).ToArray();
			if (!Directory.Exists(m_path)) return new Object[] { new TextAsset(File.ReadAllBytes(m_path), Assets.LastSegment(m_path)) };
			return Directory.GetFiles(m_path, "*", SearchOption.AllDirectories)
				.Select(f => (Object)new TextAsset(File.ReadAllBytes(f), Assets.LastSegment(f))).ToArray();
		}
		public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets().OfType<T>().ToArray();
		public string[] GetAllAssetNames()
			=> m_zip != null ? m_zip.Keys.ToArray() : Directory.Exists(m_path) ? Directory.GetFiles(m_path, "*", SearchOption.AllDirectories) : new[] { m_path };
		public bool Contains(string name) => Find(name).bytes != null;
		/// <summary>
		/// Empty here; Unity unloads the bundle, and with true its loaded objects too.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? ""))));
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			// A file path is read at once in the constructor, so isDone is already true; Unity's
			// WWW always works asynchronously.
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !url.Contains("://")) Fetch(url, postData, headers);
			else
			{
				var task = Task.Run(() => Fetch(url, postData, headers));
				lock (s_inFlight) s_inFlight.Add(task);
			}
		}

		// requests run in the background; a frame waits for them a little (up to one step of real time), like a device would
		static readonly List<Task> s_inFlight = new List<Task>();
		internal static void WaitInFlight(int milliseconds)
		{
			Task[] tasks;
			lock (s_inFlight) { s_inFlight.RemoveAll(t => t.IsCompleted); tasks = s_inFlight.ToArray(); }
			if (tasks.Length > 0) Task.WaitAll(tasks, milliseconds);
		}

		void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !url.Contains("://"))
				{
					string path = url.Contains("://") ? new Uri(url).LocalPath : url;
					if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
					else m_error = "Couldn't open file " + path;
					return;
				}
				using (var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
				{
					string contentType = null;
					if (headers != null)
						foreach (var kv in headers)
						{
							if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = kv.Value;
							else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
						}
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}
					using (var res = s_http.SendAsync(req).GetAwaiter().GetResult())
					{
						m_bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						responseHeaders = res.Headers.ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
						if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception ex) { m_error = ex.InnerException?.Message ?? ex.Message; }
			finally { m_done = true; }
		}

		public string url { get; }
		public bool isDone => m_done;
		/// <summary>
		/// Only 0 or 1 here; Unity reports progress as bytes arrive.
		/// </summary>
		public float progress => m_done ? 1f : 0f;
		public float uploadProgress => m_done ? 1f : 0f;
		public int bytesDownloaded => m_done ? m_bytes.Length : 0;
		public string error => m_done ? m_error : null;
		public byte[] bytes => m_done ? m_bytes : new byte[0];
		public string text
		{
			get
			{
				var b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public Texture2D texture { get { if (m_texture == null) { m_texture = new Texture2D(2, 2); m_texture.LoadImage(bytes); } return m_texture; } }
		/// <summary>
		/// Opens the URL as a local path, where Unity's assetBundle uses the downloaded bytes.
		/// </summary>
		public AssetBundle assetBundle => AssetBundle.LoadFromFile(url.Replace("file://", ""));
		public override bool keepWaiting => !m_done;
		/// <summary>
		/// Empty here; Unity's Dispose aborts the request and frees it.
		/// </summary>
		public void Dispose() { }
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
	}
}
