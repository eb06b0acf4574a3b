// Stand-in for Unity's audio (clips that play for their length, nothing heard), the Animator
// (triggers recorded, nothing animates) and WWW (a real HTTP GET through HttpClient).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Only the length is kept. The channels and stream arguments are ignored and no sample
        /// data is held. As in Unity, the length is lengthSamples / frequency, so 88200 samples at
        /// 44100 Hz give 2 seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        void Awake()
        {
            if (playOnAwake) Play();
        }

        public void Play()
        {
            if (clip == null) return;
            time = 0;
            isPlaying = true;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime * pitch;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else
            {
                isPlaying = false;
                time = 0;
            }
        }
    }

    public struct AnimatorStateInfo { }

    public sealed class Animator : Behaviour
    {
        internal readonly HashSet<int> triggers = new HashSet<int>();

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return (int)hash;
        }

        public void SetTrigger(int id) => triggers.Add(id);
    }

    public sealed class WWW : IDisposable
    {
        volatile bool done;
        string failure;
        readonly HttpClient client;

        public WWW(string url)
        {
            client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            client.GetAsync(url).ContinueWith(task =>
            {
                if (task.IsCompletedSuccessfully)
                {
                    using HttpResponseMessage response = task.Result;
                    failure = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else failure = task.Exception?.GetBaseException().Message ?? "The request was cancelled.";
                client.Dispose();
                done = true;
            });
        }

        public bool isDone => done;

        public string error => failure;

        /// <summary>Releases the request's connection, cancelling it if it still runs.</summary>
        public void Dispose() => client.Dispose();
    }
}
