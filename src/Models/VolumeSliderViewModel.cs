/*
 * Holds the volume, system volume and mute state behind a slider, and raises PropertyChanged when
 * any of them changes so bound views refresh. Each setter returns early when given the value it
 * already holds, so assigning the same value again raises no event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UniteAudioCameraHubModule.Annotations;

namespace UniteAudioCameraHubModule.Models
{
    public class VolumeSliderViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int _volume;
        private int _systemvolume;
        private bool _isMuted;

        public int Volume
        {
            get => _volume;
            set
            {
                if (value == _volume) return;
                _volume = value;
                OnPropertyChanged();
            }
        }

        public int Systemvolume
        {
            get => _systemvolume;
            set
            {
                if (value == _systemvolume) return;
                _systemvolume = value;
                OnPropertyChanged();
            }
        }

        public bool IsMuted
        {
            get => _isMuted;
            set
            {
                if (value == _isMuted) return;
                _isMuted = value;
                OnPropertyChanged();
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills propertyName with the calling setter's name, such as
            // "Volume", and the ?. call skips raising when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
