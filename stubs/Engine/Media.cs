// Stand-in for the game engine (UnityEngine): no renderer and no speaker. Animations and sounds print
// one tagged line each; art is a blank placeholder with a name; WWW does real HTTP.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AudioClip : Object { public AudioClip(string name = "clip") { this.name = name; } }
	public class Sprite : Object { public Sprite(string name = "sprite") { this.name = name; } }
	public class Material : Object { public Material(string name = "material") { this.name = name; } }
	public class Texture : Object { public Texture(string name = "texture") { this.name = name; } }
	public class Texture2D : Texture
	{
		public int size;
		public Texture2D(string name = "texture", int size = 0) : base(name) { this.size = size; }
	}

	public class Camera : Behaviour { public float fieldOfView = 60; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public float volume = 1;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; Sound(clip); }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1) { Sound(c); }
		void Sound(AudioClip c) { if (!mute) Console.WriteLine("[sound] " + (c == null ? "none" : c.name)); }
	}

	/// <summary>Plays states by name. The scene data may attach a clip event to a state, as the engine's
	/// clip assets do: the method is sent to this object when the clip ends.</summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, KeyValuePair<string, float>> events = new Dictionary<string, KeyValuePair<string, float>>();
		public void AddEvent(string state, string method, float length = 0.5f)
		{
			events[state] = new KeyValuePair<string, float>(method, length);
		}
		public void Play(string state)
		{
			Console.WriteLine("[anim] " + name + " " + state);
			if (events.TryGetValue(state, out var e))
				Engine.After(e.Value, () => { if (this != null) gameObject.SendMessage(e.Key); });
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string key, string value) { fields.Add(new KeyValuePair<string, string>(key, value)); }
		public void AddField(string key, int value) { AddField(key, value.ToString()); }
	}

	/// <summary>Real HTTP; a coroutine that yields it goes on in the next frame that finds it done (the host
	/// waits for it there, so game time does not outrun the request). No request leaves this machine: every host other than the loopback is replaced
	/// by the CM_SERVER setting (host:port, by default 127.0.0.1:9, where nothing need listen).</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		volatile bool done;
		internal Task request;
		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public string text { get; private set; }
		public byte[] bytes { get; private set; }
		public Texture2D texture { get { return new Texture2D(url, bytes == null ? 0 : bytes.Length); } }
		public string url { get; private set; }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			var uri = new UriBuilder(url);
			if (uri.Host != "127.0.0.1" && uri.Host != "localhost")
			{
				string[] server = (Environment.GetEnvironmentVariable("CM_SERVER") ?? "127.0.0.1:9").Split(':');
				uri.Host = server[0];
				uri.Port = server.Length > 1 ? int.Parse(server[1]) : 80;
			}
			this.url = uri.Uri.ToString();
			request = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await client.GetAsync(this.url)
						: await client.PostAsync(this.url, new FormUrlEncodedContent(form.fields));
					bytes = await r.Content.ReadAsByteArrayAsync();
					text = System.Text.Encoding.UTF8.GetString(bytes);
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception ex) { error = ex.Message; }
				done = true;
			});
		}
		public void Dispose() { }
	}
}
