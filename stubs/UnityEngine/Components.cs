// Engine stand-in (UnityEngine): rendering, camera, audio, animation, particles and physics that hold values and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// ---- rendering
	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) => name.GetHashCode();
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; renderQueue = source.renderQueue; mainTexture = source.mainTexture; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; }
		internal Material() { }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get; set; }
		public bool HasProperty(string name) => m_props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
		public void SetColor(string name, Color c) => m_props[name] = c;
		public Color GetColor(string name) => m_props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
		public void SetFloat(string name, float f) => m_props[name] = f;
		public float GetFloat(string name) => m_props.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void SetInt(string name, int i) => m_props[name] = (float)i;
		public void SetTexture(string name, Texture t) => m_props[name] = t;
		public Texture GetTexture(string name) => m_props.TryGetValue(name, out var v) ? v as Texture : null;
		public void SetVector(string name, Vector4 v) => m_props[name] = v;
	}
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public class Texture2D : Texture
	{
		byte[] m_data = new byte[0];
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; }
		public bool LoadImage(byte[] data) { m_data = data ?? new byte[0]; return m_data.Length > 0; }
		public byte[] EncodeToPNG() => m_data;
		public byte[] EncodeToJPG() => m_data;
		public void SetPixel(int x, int y, Color c) { }
		public Color GetPixel(int x, int y) => Color.clear;
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public static Texture2D whiteTexture => new Texture2D(4, 4);
		public static Texture2D blackTexture => new Texture2D(4, 4);
	}
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }
	public class RenderTexture : Texture
	{
		internal RenderTexture() : this(256, 256, 0) { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public RenderTextureFormat format { get; set; }
		public int depth { get; set; }
		public static RenderTexture active { get; set; }
		public bool Create() => true;
		public void Release() { }
		public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
	public class Font : Object { }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public class Mesh : Object { public Bounds bounds { get; set; } }
	public class Sprite : Object { }

	public class Renderer : Component
	{
		Material m_material;
		Material[] m_materials;
		public bool enabled { get; set; } = true;
		public Material material { get => m_material ?? (m_material = new Material { name = gameObject?.name }); set => m_material = value; }
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => m_materials ?? (m_materials = new[] { material }); set => m_materials = value; }
		public Material[] sharedMaterials { get => materials; set => materials = value; }
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public bool isVisible => false;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public class ParticleRenderer : Renderer { }
	public class LineRenderer : Renderer { public void SetPosition(int index, Vector3 position) { } public void SetVertexCount(int count) { } }
	public class TrailRenderer : Renderer { public float time { get; set; } }
	public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get; set; } }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_all = new List<Camera>();
		public Camera() { s_all.Add(this); }
		public static Camera main => s_all.FirstOrDefault(c => c != null && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera"));
		public static Camera current => main;
		public static Camera[] allCameras => s_all.Where(c => c != null && c.isActiveAndEnabled).ToArray();
		public static int allCamerasCount => allCameras.Length;
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public float aspect { get => (float)Screen.width / Screen.height; set { } }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public float pixelWidth => Screen.width;
		public float pixelHeight => Screen.height;
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; }
		public Matrix4x4 worldToCameraMatrix => transform.worldToLocalMatrix;
		public Matrix4x4 cameraToWorldMatrix => transform.localToWorldMatrix;
		public void Render() { }

		// a plain projection: perspective or orthographic through the camera's transform
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			if (orthographic)
				return new Vector3(0.5f + l.x / (2 * orthographicSize * aspect), 0.5f + l.y / (2 * orthographicSize), l.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * (Math.Abs(l.z) < 1e-5f ? 1e-5f : l.z);
			return new Vector3(0.5f + l.x / (2 * h * aspect), 0.5f + l.y / (2 * h), l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * hh * aspect, (v.y - 0.5f) * 2 * hh, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), b = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1));
			return new Ray(a, b - a);
		}
	}
	public class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; public float range { get; set; } = 10f; }

	// ---- audio
	public class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int frequency { get; set; } = 44100;
		public int channels { get; set; } = 2;
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
	public class AudioSource : Behaviour
	{
		bool m_playing, m_paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool isPlaying => m_playing && !m_paused && (loop || clip == null || clip.length <= 0 || time < clip.length);
		public void Play() { m_playing = true; m_paused = false; time = 0; }
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) => Play();
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { m_playing = false; m_paused = false; time = 0; }
		public void Pause() { m_paused = true; }
		public void UnPause() { m_paused = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	// ---- animation
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public AnimationState animationState { get; set; }
	}
	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
		public AnimationEvent[] events { get => m_events.ToArray(); set { m_events.Clear(); if (value != null) m_events.AddRange(value); } }
		public void AddEvent(AnimationEvent evt) => m_events.Add(evt);
		public void SampleAnimation(GameObject go, float time) { }
	}
	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length => clip != null ? clip.length : 0f;
		public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
	}
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public AnimationState this[string name] => State(name);
		AnimationState State(string name)
		{
			var s = m_states.FirstOrDefault(x => x.name == name);
			if (s == null && clip != null && clip.name == name) { s = new AnimationState { name = name, clip = clip, wrapMode = clip.wrapMode }; m_states.Add(s); }
			return s;
		}
		public IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();
		public int GetClipCount() => m_states.Count;
		public AnimationClip GetClip(string name) => State(name)?.clip;
		public void AddClip(AnimationClip c, string newName)
		{
			m_states.RemoveAll(x => x.name == newName);
			m_states.Add(new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode });
		}
		public void RemoveClip(string name) => m_states.RemoveAll(x => x.name == name);
		public void RemoveClip(AnimationClip c) => m_states.RemoveAll(x => x.clip == c);

		// playing is held as state: a state plays from Play until its clip length has passed (on the virtual clock)
		float m_startedAt;
		AnimationState m_current;
		void Advance()
		{
			if (m_current == null || !m_current.enabled) return;
			float t = (Time.time - m_startedAt) * m_current.speed;
			if (m_current.wrapMode == WrapMode.Loop || m_current.wrapMode == WrapMode.PingPong || m_current.wrapMode == WrapMode.ClampForever) m_current.time = t;
			else if (t >= m_current.length) { m_current.time = m_current.length; m_current.enabled = false; }
			else m_current.time = t;
		}
		public bool isPlaying { get { Advance(); return m_current != null && m_current.enabled; } }
		public bool IsPlaying(string name) { Advance(); return m_current != null && m_current.enabled && m_current.name == name; }
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(PlayMode mode) => Play();
		public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
		public bool Play(string name, PlayMode mode)
		{
			var s = State(name);
			if (s == null) return false;
			foreach (var x in m_states) x.enabled = false;
			s.enabled = true; s.time = 0;
			m_current = s; m_startedAt = Time.time;
			return true;
		}
		public void CrossFade(string name) => Play(name);
		public void CrossFade(string name, float fadeLength) => Play(name);
		public void CrossFade(string name, float fadeLength, PlayMode mode) => Play(name);
		public AnimationState PlayQueued(string name) => PlayQueued(name, QueueMode.CompleteOthers);
		public AnimationState PlayQueued(string name, QueueMode queue) { if (!isPlaying || queue == QueueMode.PlayNow) Play(name); return State(name); }
		public AnimationState PlayQueued(string name, QueueMode queue, PlayMode mode) => PlayQueued(name, queue);
		public AnimationState CrossFadeQueued(string name) => PlayQueued(name);
		public AnimationState CrossFadeQueued(string name, float fadeLength) => PlayQueued(name);
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) => PlayQueued(name, queue);
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue, PlayMode mode) => PlayQueued(name, queue);
		public void Blend(string name) { }
		public void Blend(string name, float targetWeight) { }
		public void Blend(string name, float targetWeight, float fadeLength) { }
		public void Stop() { foreach (var x in m_states) x.enabled = false; m_current = null; }
		public void Stop(string name) { var s = State(name); if (s != null) s.enabled = false; if (m_current == s) m_current = null; }
		public void Rewind() { foreach (var x in m_states) x.time = 0; m_startedAt = Time.time; }
		public void Rewind(string name) { var s = State(name); if (s != null) s.time = 0; if (m_current == s) m_startedAt = Time.time; }
		public void Sample() { }
	}
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool v) => m_params[name] = v;
		public bool GetBool(string name) => m_params.TryGetValue(name, out var v) && v is bool b && b;
		public void SetFloat(string name, float v) => m_params[name] = v;
		public void SetInteger(string name, int v) => m_params[name] = v;
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length => keys.Length;
		public Keyframe this[int index] => keys[index];
		public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
		public int AddKey(Keyframe key)
		{
			var l = keys.ToList(); l.Add(key); keys = l.OrderBy(k => k.time).ToArray();
			return Array.IndexOf(keys, key);
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float s = (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
		}
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
		// Hermite interpolation between the keys, clamped outside them
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (i < keys.Length - 2 && time > keys[i + 1].time) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0) return b.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}

	// ---- particles
	public class ParticleSystem : Component
	{
		bool m_playing;
		public bool enableEmission { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float duration { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public float time { get; set; }
		public int particleCount => 0;
		public bool isPlaying => m_playing;
		public bool isStopped => !m_playing;
		public bool isPaused => false;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; }
		public void Pause() { }
		public void Pause(bool withChildren) { }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
		public void Emit(int count) { }
		public bool IsAlive() => m_playing;
		public bool IsAlive(bool withChildren) => m_playing;
	}
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public int particleCount => 0;
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
		public void Simulate(float deltaTime) { }
	}
	public class ParticleAnimator : Component { public bool autodestruct { get; set; } }

	// ---- physics
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Physics.RaycastOne(this, ray, out hitInfo, maxDistance);
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 c = t.TransformPoint(center), s = Vector3.Scale(t.lossyScale, size);
				return new Bounds(c, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2);
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}
	public class MeshCollider : Collider { }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public bool isGrounded => true;
		public Vector3 velocity { get; private set; }
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero; return CollisionFlags.None; }
		public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
	}
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public void AddForce(Vector3 force) { }
		public void MovePosition(Vector3 position) => transform.position = position;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	public struct LayerMask
	{
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value { get; set; }
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string name)
		{
			int i = Array.IndexOf(s_names, name);
			if (i >= 0) return i;
			return string.IsNullOrEmpty(name) ? -1 : 8 + (Math.Abs(name.GetHashCode()) % 24);
		}
		public static string LayerToName(int layer) => layer >= 0 && layer < s_names.Length ? s_names[layer] : "";
		public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	// Raycasts test the rays against the colliders' bounds of active objects.
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		internal static bool RaycastOne(Collider c, Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) return false;
			if (!c.bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
			hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c, normal = -ray.direction };
			return true;
		}
		public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity, AllLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, AllLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && RaycastOne(c, ray, out var h, maxDistance)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
			=> RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		public static bool Raycast(Ray ray) => Raycast(ray, out _, float.PositiveInfinity, AllLayers);
		public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance, AllLayers);
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, AllLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, AllLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default;
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction));
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), maxDistance);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
	}
}
