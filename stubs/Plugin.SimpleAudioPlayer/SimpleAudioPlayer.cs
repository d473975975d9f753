// Stand-in for the sound plugin Xam.Plugin.SimpleAudioPlayer, which NuGet does not serve: the
// phone's speaker. Only the members the game calls; Play writes the loaded file's name to
// standard error instead of sounding it.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(string fileName);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer()
        {
            return new SimpleAudioPlayer();
        }

        class SimpleAudioPlayer : ISimpleAudioPlayer
        {
            string archivo;

            public bool Load(string fileName)
            {
                archivo = fileName;
                return true;
            }

            public void Play()
            {
                Console.Error.WriteLine("♪ " + archivo);
            }
        }
    }
}
