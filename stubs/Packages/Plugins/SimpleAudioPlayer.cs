// Stand-in for the Xam.Plugin.SimpleAudioPlayer package, which the registry does not serve: one sound player; with no sound device here it keeps what it was told.
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        double Volume { get; set; }
        bool IsPlaying { get; }
        bool Load(Stream audioStream);
        bool Load(string fileName);
        void Play();
        void Stop();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new SilentPlayer();

        class SilentPlayer : ISimpleAudioPlayer
        {
            byte[] sound;

            public double Volume { get; set; } = 0.5;
            public bool IsPlaying { get; private set; }

            public bool Load(Stream audioStream)
            {
                Stop();
                if (audioStream == null)
                    return false;
                using (var copy = new MemoryStream())
                {
                    audioStream.CopyTo(copy);
                    sound = copy.ToArray();
                }
                return true;
            }

            public bool Load(string fileName)
            {
                if (!File.Exists(fileName))
                    return false;
                using (var file = File.OpenRead(fileName))
                    return Load(file);
            }

            /// <summary>
            /// No sound plays in this stub, and IsPlaying stays true until Stop or Load, whereas
            /// the plugin's playback ends with the audio.
            /// </summary>
            public void Play() => IsPlaying = sound != null;

            public void Stop() => IsPlaying = false;
        }
    }
}
