// Stand-in of the Unity engine: the built-in components. Nothing is rendered, played or simulated;
// each component keeps the values the game sets so that the game's own logic runs on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_cameras = new List<Camera>();

		public Camera() { s_cameras.Add(this); }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				s_cameras.RemoveAll(c => c == null);
				return s_cameras.Find(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
			}
		}

		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { s_cameras.RemoveAll(c => c == null); return s_cameras.FindAll(c => c.isActiveAndEnabled).ToArray(); } }

		public RenderTexture targetTexture { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		/// <summary>
		/// The setter is ignored, unlike Unity, where setting aspect overrides the ratio. The value
		/// is always width over height, or 1 when the height is 0.
		/// </summary>
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } set { } }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = Color.black;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		/// <summary>
		/// The camera rect is ignored, unlike Unity. A camera covering half the viewport still
		/// reports the full texture or screen size.
		/// </summary>
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public bool allowHDR { get; set; }
		public bool allowMSAA { get; set; }
		public bool useOcclusionCulling { get; set; }

		public void Render() { }
		public void AddCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }
		public void RemoveCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }
		public void RemoveCommandBuffers(Rendering.CameraEvent evt) { }

		/// <summary>A plain perspective-free mapping: world x/y to the screen, centred on the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// There is no projection, unlike Unity: field of view, orthographicSize and the clip
			// planes play no part. One local unit is 100 pixels from the centre, so on a 1920x1080
			// screen a point at local (1, 2, 5) maps to (1060, 740, 5).
			Vector3 local = transform.InverseTransformPoint(position);
			return new Vector3(local.x * 100f + pixelWidth / 2f, local.y * 100f + pixelHeight / 2f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.TransformPoint(new Vector3((position.x - pixelWidth / 2f) / 100f, (position.y - pixelHeight / 2f) / 100f, position.z));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
		/// <summary>
		/// The ray always runs along the camera's forward axis from the mapped point, as with an
		/// orthographic camera, whatever the projection settings.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), transform.forward); }
	}

	public sealed class FlareLayer : Behaviour
	{
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>No physics: rays hit nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
		/// <summary>
		/// Only Default (0) and UI (5) are known. Unity's other built-in and project layers give -1
		/// here, so GetMask leaves them out.
		/// </summary>
		public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1; }
		public static string LayerToName(int layer) { return layer == 0 ? "Default" : layer == 5 ? "UI" : ""; }
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		/// <summary>
		/// This is a zero-size box at the object's position, unlike Unity's world bounds of what is
		/// drawn. Collider.bounds below does the same.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Material material
		{
			get { if (m_materials.Length == 0) m_materials = new[] { new Material((Shader)null) }; return m_materials[0]; }
			set { if (m_materials.Length == 0) m_materials = new[] { value }; else m_materials[0] = value; }
		}

		/// <summary>
		/// In Unity, material and materials hand out a per-renderer copy. Here both give the stored
		/// object and array, so a change through either reaches everyone holding them.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
		public void SetPropertyBlock(MaterialPropertyBlock properties) { }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { }
	}

	public sealed class MaterialPropertyBlock
	{
		public void SetFloat(string name, float value) { }
		public void SetColor(string name, Color value) { }
		public void SetTexture(string name, Texture value) { }
		public void Clear() { }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];

		public int positionCount { get { return m_positions.Length; } set { Array.Resize(ref m_positions, value); } }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_positions[index]; }
		public void SetPositions(Vector3[] positions) { m_positions = (Vector3[])positions.Clone(); }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public void Clear() { }
	}

	/// <summary>A particle system that plays for its duration, then stops; no particles are simulated.</summary>
	public sealed class ParticleSystem : Component
	{
		float m_startedAt = -1f;
		bool m_paused;

		public struct MainModule
		{
			internal ParticleSystem m_ps;
			public float duration { get { return m_ps.m_duration; } set { m_ps.m_duration = value; } }
			public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
			public MinMaxCurve startLifetime { get { return m_ps.m_startLifetime; } set { m_ps.m_startLifetime = value; } }
			public MinMaxGradient startColor { get { return m_ps.m_startColor; } set { m_ps.m_startColor = value; } }
			/// <summary>
			/// main returns a fresh struct each time, so the auto-properties here are lost with the
			/// copy, unlike those that forward to m_ps. In Unity every module property writes
			/// through to the system, and rateOverTime in EmissionModule is lost the same way.
			/// </summary>
			public MinMaxCurve startSize { get; set; }
			public MinMaxCurve startSpeed { get; set; }
			public MinMaxCurve startDelay { get; set; }
			public float simulationSpeed { get { return m_ps.m_simulationSpeed; } set { m_ps.m_simulationSpeed = value; } }
			public bool playOnAwake { get { return m_ps.m_playOnAwake; } set { m_ps.m_playOnAwake = value; } }
			public ParticleSystemScalingMode scalingMode { get; set; }
			public int maxParticles { get; set; }
		}

		public struct EmissionModule
		{
			internal ParticleSystem m_ps;
			public bool enabled { get { return m_ps.m_emissionEnabled; } set { m_ps.m_emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get; set; }
		}

		public struct MinMaxCurve
		{
			public float constant;
			public float constantMin;
			public float constantMax;
			public MinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }
			public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		internal float m_duration = 5f;
		internal bool m_loop = true;
		internal bool m_playOnAwake = true;
		internal bool m_emissionEnabled = true;
		internal float m_simulationSpeed = 1f;
		internal MinMaxCurve m_startLifetime = new MinMaxCurve(5f);
		internal MinMaxGradient m_startColor = new MinMaxGradient(Color.white);

		public MainModule main { get { return new MainModule { m_ps = this }; } }
		public EmissionModule emission { get { return new EmissionModule { m_ps = this }; } }
		public float duration { get { return m_duration; } }
		public bool loop { get { return m_loop; } set { m_loop = value; } }
		public float time { get { return m_startedAt < 0f ? 0f : Time.time - m_startedAt; } set { } }
		/// <summary>
		/// This is 1 while playing and 0 otherwise, not a count of live particles as in Unity.
		/// </summary>
		public int particleCount { get { return isPlaying ? 1 : 0; } }
		public bool isPaused { get { return m_paused; } }

		public bool isPlaying
		{
			get
			{
				if (m_startedAt < 0f || m_paused) return false;
				return m_loop || Time.time - m_startedAt < m_duration;
			}
		}

		public bool isStopped { get { return !isPlaying && !m_paused; } }
		public bool isEmitting { get { return isPlaying; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			// Play always restarts the clock, so after Pause the system starts over, where Unity
			// resumes.
			m_startedAt = Time.time;
			m_paused = false;
			if (withChildren) foreach (ParticleSystem c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Play(false);
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			m_startedAt = -1f;
			m_paused = false;
			if (withChildren) foreach (ParticleSystem c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Stop(false, stopBehavior);
		}

		public void Pause() { Pause(true); }
		/// <summary>
		/// Children are never paused, whatever withChildren says, unlike Unity.
		/// </summary>
		public void Pause(bool withChildren) { m_paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
		public void Emit(int count) { if (m_startedAt < 0f) m_startedAt = Time.time; }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}

	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear,
		StopEmitting
	}

	public enum ParticleSystemScalingMode
	{
		Hierarchy,
		Local,
		Shape
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}

	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public struct AnimatorStateInfo
	{
		internal int m_hash;
		internal float m_normalizedTime;
		public float normalizedTime { get { return m_normalizedTime; } }
		public float length { get { return 0f; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
		public int shortNameHash { get { return m_hash; } }
		public int fullPathHash { get { return m_hash; } }
	}

	/// <summary>Keeps its parameters and the state last played; a state ends at once, as no clip is played.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
		int m_state;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public bool isInitialized { get { return true; } }

		/// <summary>
		/// This uses string.GetHashCode, not Unity's hash, so hash numbers taken from Unity will
		/// not match. Only values made by this method agree with each other.
		/// </summary>
		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

		/// <summary>
		/// A trigger stays set until ResetTrigger or Rebind, whereas Unity clears it when a
		/// transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_params[id] = true; }
		public void ResetTrigger(string name) { m_params.Remove(StringToHash(name)); }
		public void ResetTrigger(int id) { m_params.Remove(id); }
		public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_params[id] = value; }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(StringToHash(name), out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_params[id] = value; }
		public float GetFloat(string name) { object v; return m_params.TryGetValue(StringToHash(name), out v) && v is float ? (float)v : 0f; }
		public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_params[id] = value; }
		public int GetInteger(string name) { object v; return m_params.TryGetValue(StringToHash(name), out v) && v is int ? (int)v : 0; }
		public void Play(string stateName) { m_state = StringToHash(stateName); }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
		public void Play(int stateNameHash) { m_state = stateNameHash; }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
		public void Rebind() { m_params.Clear(); }
		public void Update(float deltaTime) { }
		public bool HasState(int layerIndex, int stateID) { return true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_hash = m_state, m_normalizedTime = 1f };
		}
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullUpdateTransforms,
		CullCompletely
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return false; } }
		public bool playAutomatically { get; set; } = true;
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }
		public void Stop(string name) { }
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public float range { get; set; } = 10f;
		public LightType type { get; set; } = LightType.Point;
	}

	/// <summary>Plays nothing: a clip "plays" for its length.</summary>
	public sealed class AudioSource : Behaviour
	{
		float m_startedAt = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public float spatialBlend { get; set; }
		/// <summary>
		/// Without a clip, a played source counts as playing until Stop, unlike Unity. Pitch does
		/// not stretch the length, and time never advances.
		/// </summary>
		public bool isPlaying { get { return m_startedAt >= 0f && (loop || clip == null || Time.time - m_startedAt < clip.length); } }

		public void Play() { m_startedAt = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { m_startedAt = -1f; }
		/// <summary>
		/// Pause forgets the position, so UnPause starts the clip over, unlike Unity, which
		/// resumes.
		/// </summary>
		public void Pause() { m_startedAt = -1f; }
		public void UnPause() { Play(); }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 offset { get; set; }
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
	}
}

namespace UnityEngine.Rendering
{
	public enum CameraEvent
	{
		BeforeDepthTexture,
		AfterDepthTexture,
		BeforeDepthNormalsTexture,
		AfterDepthNormalsTexture,
		BeforeGBuffer,
		AfterGBuffer,
		BeforeLighting,
		AfterLighting,
		BeforeFinalPass,
		AfterFinalPass,
		BeforeForwardOpaque,
		AfterForwardOpaque,
		BeforeImageEffectsOpaque,
		AfterImageEffectsOpaque,
		BeforeSkybox,
		AfterSkybox,
		BeforeForwardAlpha,
		AfterForwardAlpha,
		BeforeImageEffects,
		AfterImageEffects,
		AfterEverything
	}

	/// <summary>Records nothing: there is no renderer.</summary>
	public class CommandBuffer : IDisposable
	{
		public string name { get; set; }
		public void Clear() { }
		public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter) { }
		public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest) { }
		public void SetGlobalTexture(string name, RenderTargetIdentifier value) { }
		public void DrawRenderer(Renderer renderer, Material material) { }
		public void DrawRenderer(Renderer renderer, Material material, int submeshIndex) { }
		public void DrawRenderer(Renderer renderer, Material material, int submeshIndex, int shaderPass) { }
		public void SetRenderTarget(RenderTargetIdentifier rt) { }
		public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) { }
		public void Release() { }
		public void Dispose() { }
	}

	public struct RenderTargetIdentifier
	{
		public RenderTargetIdentifier(BuiltinRenderTextureType type) { }
		public RenderTargetIdentifier(Texture tex) { }
		public RenderTargetIdentifier(int nameID) { }
		public static implicit operator RenderTargetIdentifier(int nameID) { return new RenderTargetIdentifier(nameID); }
		public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) { return new RenderTargetIdentifier(type); }
		public static implicit operator RenderTargetIdentifier(Texture tex) { return new RenderTargetIdentifier(tex); }
	}

	public enum BuiltinRenderTextureType
	{
		CameraTarget = 2,
		CurrentActive = 1
	}
}
