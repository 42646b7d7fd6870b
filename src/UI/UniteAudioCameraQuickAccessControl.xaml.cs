/*
 * Lets a user pan, tilt and zoom a camera through UniteCameraHelper and set volume and mute
 * through UniteAudioHelper. The constructor enables the six move and zoom buttons and sets the
 * status label from the helper's AverCameraConnected value, then loads the current volume and mute
 * state into the slider and checkbox, logging any exception. Slider value changes, the mouse
 * leaving the slider and the VolumeChanged event all lead to SetVolumeAsync, which brings the
 * helper's volume to the slider's value. Loaded and Unloaded raise AllocateChildControls and
 * Deallocated with ControlIdentifier, so both must have handlers before the control is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Intel.Unite.Common.Context.Hub;
using UniteAudioHelper;
using UniteCameraHelper;
using Environment = System.Environment;

namespace UniteAudioCameraHubModule.UI
{
    /// <summary>
    /// Interaction logic for UniteAudioCameraQuickAccessControl.xaml
    /// </summary>
    public partial class UniteAudioCameraQuickAccessControl : UserControl

    {
        /// <summary>
        /// LogInfo and LogError write through this logger and block until each write finishes.
        /// </summary>
        public Logger Logger = new Logger(@"C:\logs\UniteAudioVolumeSlider.log");
        public Guid ControlIdentifier { get; set; }
        public EventHandler AllocateChildControls;
        public EventHandler Deallocated;
        public EventHandler HideQuickAccess;
        public event EventHandler VolumeChanged;
        public string DefaultCamera { get; set; }
        
        /// <summary>
        /// Toggled by the flip button; while true, every move button sends the opposite direction.
        /// </summary>
        private bool _controlsFlipped = false;
        readonly UniteCameraHelper.UniteCameraHelper _uniteCameraHelper;
        private UniteAudioHelper.UniteAudioHelper _uniteAudioHelper = new UniteAudioHelper.UniteAudioHelper();
        readonly int _currentVolume;
        readonly bool isMuted;

        public UniteAudioCameraQuickAccessControl(IHubModuleRuntimeContext runtimeContext)
        {
            InitializeComponent();
            _uniteCameraHelper = new UniteCameraHelper.UniteCameraHelper();
            // Camera presence is read only here, so the buttons and label keep this state for the
            // control's lifetime.
            SetButtonsEnabled(_uniteCameraHelper.AverCameraConnected);
            setConnectedMessage(_uniteCameraHelper.AverCameraConnected);

            try
            {
                // Read inside the try so that a failing audio helper leaves the control usable
                // with default slider and checkbox values.
                _currentVolume = _uniteAudioHelper.vol;
                isMuted = _uniteAudioHelper.mute;
                MainVolumeSlider.Value = _currentVolume;
                MutedCheckBox.IsChecked = isMuted;
                // Reads the volume a second time, from the helper's async value.
                UpdateVolume();
            }
            catch (Exception e)
            {
                LogError(e);
            }

            // Raising VolumeChanged pushes the slider value to the helper the same way the
            // slider's own events do.
            VolumeChanged += OnVolumeChanged;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Invoke on a delegate with no handler throws, so AllocateChildControls must be set
            // before the control loads.
            AllocateChildControls.Invoke(this, new UniteEventArgs() { ControlIdentifier = ControlIdentifier });
        }

        private void SetButtonsEnabled(bool status)
        {
            ButtonMoveUp.IsEnabled = status;
            ButtonMoveDown.IsEnabled = status;
            ButtonMoveLeft.IsEnabled = status;
            ButtonMoveRight.IsEnabled = status;
            ButtonZoomUp.IsEnabled = status;
            ButtonZoomDown.IsEnabled = status;
        }

        private void ButtonMoveUpClick(object sender, RoutedEventArgs e)
        {
            // With flipping on, pressing Up sends Direction.down; the left and right handlers swap
            // the same way.
            UniteCameraHelper.UniteCameraHelper.Direction dir = _controlsFlipped ? UniteCameraHelper.UniteCameraHelper.Direction.down : UniteCameraHelper.UniteCameraHelper.Direction.up;
            _uniteCameraHelper.move_camera(dir);
        }

        private void ButtonMoveRight_Click(object sender, RoutedEventArgs e)
        {
            UniteCameraHelper.UniteCameraHelper.Direction dir = _controlsFlipped ? UniteCameraHelper.UniteCameraHelper.Direction.left : UniteCameraHelper.UniteCameraHelper.Direction.right;
            _uniteCameraHelper.move_camera(dir);
        }

        private void ButtonMoveDown_Click(object sender, RoutedEventArgs e)
        {
            UniteCameraHelper.UniteCameraHelper.Direction dir = _controlsFlipped ? UniteCameraHelper.UniteCameraHelper.Direction.up : UniteCameraHelper.UniteCameraHelper.Direction.down;
            _uniteCameraHelper.move_camera(dir);
        }

        private void ButtonMoveLeft_Click(object sender, RoutedEventArgs e)
        {
            UniteCameraHelper.UniteCameraHelper.Direction dir = _controlsFlipped ? UniteCameraHelper.UniteCameraHelper.Direction.right : UniteCameraHelper.UniteCameraHelper.Direction.left;
            _uniteCameraHelper.move_camera(dir);
        }

        private void ButtonZoomUp_Click(object sender, RoutedEventArgs e)
        {
            // Zoom ignores _controlsFlipped; only the four move directions are mirrored.
            _uniteCameraHelper.zoom_camera(UniteCameraHelper.UniteCameraHelper.Zoom.zoomIn);
        }

        private void ButtonZoomDown_Click(object sender, RoutedEventArgs e)
        {
            _uniteCameraHelper.zoom_camera(UniteCameraHelper.UniteCameraHelper.Zoom.zoomOut);
        }

        private void ButtonFlipControls_Click(object sender, RoutedEventArgs e)
        {
            _controlsFlipped = !_controlsFlipped;
        }

        /// <summary>
        /// Green text means a camera was found, dark red means none was.
        /// </summary>
        public void setConnectedMessage(bool cameraPresent)
        {
            if (cameraPresent)
            {
                LabelCameraConnect.Content = "AVer Camera Connected";
                LabelCameraConnect.Foreground = Brushes.DarkGreen;
            }
            else
            {
                LabelCameraConnect.Content = "Looking for AVer Camera...";
                LabelCameraConnect.Foreground = Brushes.DarkRed;
            }
        }

        private void UpdateVolume()
        {
            // Result blocks the calling thread until the helper's volume read completes.
            MainVolumeSlider.Value = _uniteAudioHelper.volAsync.Result;
            MutedCheckBox.IsChecked = _uniteAudioHelper.mute;
        }

        private void OnVolumeChanged(object sender, EventArgs e)
        {
            SetVolumeAsync();
        }

        private void MainVolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            SetVolumeAsync();
        }

        private void MutedCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Mute is written straight to the helper; SetVolumeAsync does not touch it.
            _uniteAudioHelper.mute = true;
        }
        private void MutedCheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            _uniteAudioHelper.mute = false;
        }
        private void MainVolumeSlider_MouseLeave(object sender, MouseEventArgs e)
        {
            SetVolumeAsync();
        }
        /// <summary>
        /// The helper is adjusted in relative steps, not set directly. Example: helper 40, slider
        /// 55.7 truncates to 55, so vol_up(15); slider 30 gives vol_down(10); equal values change
        /// nothing.
        /// </summary>
        private async void SetVolumeAsync()
        {
            int existingVolume = await _uniteAudioHelper.volAsync;
            int sliderVolume = (int)MainVolumeSlider.Value;
            if (sliderVolume != existingVolume)
            {
                if (sliderVolume > existingVolume)
                {
                    _uniteAudioHelper.vol_up(sliderVolume - existingVolume);
                }
                else
                {
                    _uniteAudioHelper.vol_down(existingVolume - sliderVolume);
                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Like AllocateChildControls, Deallocated must have a handler, or unloading throws.
            Deallocated.Invoke(this, new UniteEventArgs() { ControlIdentifier = ControlIdentifier });
        }

        protected void LogInfo(string msg)
        {
            Logger.WriteToLogAsync(msg).Wait();
        }

        protected void LogError(Exception ex)
        {
            // Logs the message and stack trace but not inner exceptions.
            Logger.WriteToLogAsync(ex.Message + Environment.NewLine + ex.StackTrace).Wait();
        }
    }
}
