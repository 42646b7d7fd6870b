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
        public int vol => Endpoint(volume => (int)Math.Round(volume.MasterVolumeLevelScalar * 100));

        /// <summary>
        /// Gets the volume off the calling thread, so that a UI thread may wait for it.
        /// </summary>
        public Task<int> volAsync => Task.Run(() => vol);

        /// <summary>
        /// Each get or set opens the default device afresh, so a change of default playback device
        /// between calls takes effect at once.
        /// </summary>
        public bool mute
        {
            get => Endpoint(volume => volume.Mute);
            // The assignment's value is the lambda's result, so the setter can go through
            // Endpoint<bool> like the getter.
            set => Endpoint(volume => volume.Mute = value);
        }

        /// <summary>
        /// The volume is read and written through two separate openings of the device, and the read
        /// is rounded to whole percent first.
        /// </summary>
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
            // Clamps to 0..100 before scaling to Core Audio's 0.0–1.0 scalar: vol_up(10) at 95
            // sets 1.0, not 1.05.
            Endpoint(endpoint => endpoint.MasterVolumeLevelScalar = Math.Max(0, Math.Min(100, volume)) / 100f);
        }

        /// <summary>
        /// Uses the default playback device's volume, and then frees the device and its volume notification.
        /// </summary>
        private static T Endpoint<T>(Func<AudioEndpointVolume, T> use)
        {
            using (var enumerator = new MMDeviceEnumerator())
            using (var device = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia))
            {
                // Disposing the device disposes its AudioEndpointVolume too.
                return use(device.AudioEndpointVolume);
            }
        }
    }
}
