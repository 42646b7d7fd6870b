/*
 * Code-behind for a quick-access icon whose button raises ShowQuickAccessArea, passing this
 * control's ControlIdentifier in UniteEventArgs so handlers can tell which icon was clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UniteAudioCameraHubModule.UI
{
    /// <summary>
    /// Interaction logic for UniteCameraQuickAccessIcon.xaml
    /// </summary>
    public partial class UniteCameraQuickAccessIcon : UserControl, IParametersUserControl
    {
        public EventHandler ShowQuickAccessArea;

        public UniteCameraQuickAccessIcon()
        {
            InitializeComponent();
        }

        public Guid ControlIdentifier { get; set; }
        
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // ShowQuickAccessArea must be set before any click, because it is invoked without a
            // null check.
            ShowQuickAccessArea.Invoke(this, new UniteEventArgs { ControlIdentifier = ControlIdentifier });
        }
    }
}
