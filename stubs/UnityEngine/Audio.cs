// Stand-in for the Unity engine's audio (AudioClip, AudioSource) and WWW. There is no sound
// device: a playing AudioSource's time advances with each frame's unscaled step. WWW reads
// file:// WAV files and decodes them with NAudio.
using System;
using System.Collections.Generic;
using NAudio.Wave;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float[] _data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency == 0 ? 0 : (float)samples / frequency; }
        }

        public bool isReadyToPlay
        {
            get { return true; }
        }

        /// <summary>A silent clip of lengthSamples samples per channel.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                _data = new float[lengthSamples * channels]
            };
        }

        /// <summary>Copies the interleaved samples from offsetSamples on into data.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            // Reading past the clip's end copies only what remains and leaves the rest of data as
            // it was, unlike Unity, which wraps around and goes on reading from the clip's start.
            var start = offsetSamples * channels;
            Array.Copy(_data, start, data, 0, Math.Min(data.Length, _data.Length - start));
            return true;
        }

        internal static AudioClip Decode(string name, string path)
        {
            using (var reader = new WaveFileReader(path))
            {
                var provider = reader.ToSampleProvider();
                var data = new List<float>();
                var buffer = new float[provider.WaveFormat.SampleRate * provider.WaveFormat.Channels];
                int read;
                while ((read = provider.Read(buffer)) > 0)
                {
                    data.AddRange(new ArraySegment<float>(buffer, 0, read));
                }
                var clip = Create(name, data.Count / provider.WaveFormat.Channels, provider.WaveFormat.Channels,
                    provider.WaveFormat.SampleRate, false);
                data.CopyTo(0, clip._data, 0, clip._data.Length);
                return clip;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        private bool _paused;

        public AudioClip clip;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            _paused = false;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            time = 0;
            _paused = false;
            isPlaying = false;
        }

        public void Pause()
        {
            _paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPlaying || _paused;
            _paused = false;
        }

        internal void Advance(float seconds)
        {
            if (isPlaying)
            {
                time += seconds;
                if (time >= clip.length)
                {
                    Stop();
                }
            }
        }
    }

    /// <summary>
    /// Loads and decodes a file:// address at once; error tells why it could not be read, and
    /// then there is no clip.
    /// </summary>
    public class WWW
    {
        private readonly AudioClip _clip;

        public string error { get; private set; }

        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try
            {
                // Only WAV files decode here, through NAudio's WaveFileReader, so any other file
                // leaves an error and no clip, where Unity's WWW also gives clips from formats
                // such as Ogg Vorbis.
                _clip = AudioClip.Decode(System.IO.Path.GetFileNameWithoutExtension(path), path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>
        /// Both arguments are ignored here, while in Unity they choose a 3D clip and streaming.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD = true, bool stream = false)
        {
            return _clip;
        }
    }
}
