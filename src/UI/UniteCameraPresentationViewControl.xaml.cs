/*
 * Code-behind for a view whose deallocate button raises DeallocateView with this control's
 * ControlIdentifier, so handlers can tell which view raised it.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace UniteAudioCameraHubModule.UI
{
    /// <summary>
    /// Interaction logic for UniteCameraPresentationViewControl.xaml
    /// </summary>
    public partial class UniteCameraPresentationViewControl : UserControl, IParametersUserControl
    {
        public Guid ControlIdentifier { get; set; }
        public EventHandler DeallocateView;
        public EventHandler ToastMessageView;

        public UniteCameraPresentationViewControl()
        {
            InitializeComponent();
        }

        private void DeallocateButton_OnClick(object sender, RoutedEventArgs e)
        {
            // DeallocateView must be assigned before the button is clicked, because Invoke is
            // called without a null check.
            DeallocateView.Invoke(this, new UniteEventArgs {ControlIdentifier = ControlIdentifier});
        }
    }
}
