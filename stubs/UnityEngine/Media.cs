// Engine stand-in (not Unity): no renderer and no sound. Materials, meshes, texts and textures only hold their state;
// audio, animation and the store page print what they are asked to do; WWW makes a real HTTP GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] materials = new Material[0];
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public Material material
        {
            // Gives back the first material itself, creating one named after the object when there
            // is none, unlike Unity, whose material property hands each renderer its own copy; a
            // colour change here reaches every renderer that shares that material.
            get { if (materials.Length == 0) materials = new[] { new Material(name) }; return materials[0]; }
            set { materials = materials.Length == 0 ? new Material[1] : (Material[])materials.Clone(); materials[0] = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };
        public int subMeshCount { get { return subMeshes.Count; } }
        public int[] GetTriangles(int submesh) { return subMeshes[submesh]; }
        public int[] triangles { get { return subMeshes.SelectMany(t => t).ToArray(); } set { subMeshes = new List<int[]> { value }; } }
    }
    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class TextMesh : Component { public string text = ""; public Color color = Color.white; }
    public class GUIText : Behaviour { public string text = ""; public Color color = Color.white; }
    public class GUITexture : Behaviour { public Texture texture; }
    public class Texture : Object { public Texture(string name) { this.name = name; } }

    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] public bool isPlaying;
        static string Name(AudioClip c) { return c ? c.name : "no clip"; }
        public void Play() { isPlaying = true; Host.Print("Sound play " + Name(clip) + " (" + name + ")"); }
        public void Stop() { if (isPlaying) Host.Print("Sound stop " + Name(clip) + " (" + name + ")"); isPlaying = false; }
        public void PlayOneShot(AudioClip c) { Host.Print("Sound once " + Name(c) + " (" + name + ")"); }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void SetInteger(string name, int value)
        {
            if (ints.ContainsKey(name) && ints[name] == value) return;
            ints[name] = value;
            Host.Print("Animator " + this.name + " " + name + "=" + value);
        }
    }
    public class Animation : Behaviour
    {
        public bool Play(string animation) { Host.Print("Animation " + name + " plays " + animation); return true; }
    }

    public static class GUI
    {
        public static int depth;
        public static Color color = Color.white;
    }
    public static class GUILayout
    {
        /// <summary>
        /// Only records the text among the shown labels and always returns false, unlike Unity,
        /// which returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(string text) { Host.GuiLabels.Add(text); return false; }
    }

    public static class Resources
    {
        /// <summary>A file under the output's Resources folder, by path without extension, as a named blank clip.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            bool found = Directory.Exists(dir) && Directory.GetFiles(dir).Any(f => Path.GetFileNameWithoutExtension(f) == name);
            // A found file of any kind comes back as a blank AudioClip, unlike Unity, which loads
            // the asset as its own type.
            return found ? new AudioClip(name) : null;
        }
    }

    public class WWW
    {
        Task task;
        public string text = "", error;
        // Simulated time stands still while the request runs, so the answer is there on the next frame.
        public bool isDone { get { task.Wait(TimeSpan.FromSeconds(30)); return task.IsCompleted; } }

        public WWW(string url) { task = Fetch(url); }

        async Task Fetch(string url)
        {
            try
            {
                string proxy = Environment.GetEnvironmentVariable("http_proxy");
                HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy != null ? new WebProxy(proxy) : null };
                using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) })
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
