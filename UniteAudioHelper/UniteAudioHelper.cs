using System;
using System.Threading.Tasks;
using NAudio.CoreAudioApi;

namespace UniteAudioHelper
{
    /// <summary>
    /// The volume and mute of the hub PC's default playback device, through Core Audio.
    /// </summary>
    public class UniteAudioHelper
    {
        /// <summary>
        /// Gets the volume, from 0 to 100.
        /// </summary>
        public int vol => (int)Math.Round(Endpoint().MasterVolumeLevelScalar * 100);

        /// <summary>
        /// Gets the volume off the calling thread, so that a UI thread may wait for it.
        /// </summary>
        public Task<int> volAsync => Task.Run(() => vol);

        public bool mute
        {
            get => Endpoint().Mute;
            set => Endpoint().Mute = value;
        }

        public void vol_up(int step)
        {
            SetVolume(vol + step);
        }

        public void vol_down(int step)
        {
            SetVolume(vol - step);
        }

        private static void SetVolume(int volume)
        {
            Endpoint().MasterVolumeLevelScalar = Math.Max(0, Math.Min(100, volume)) / 100f;
        }

        private static AudioEndpointVolume Endpoint()
        {
            using (var enumerator = new MMDeviceEnumerator())
            {
                return enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia).AudioEndpointVolume;
            }
        }
    }
}
