/*
 * Event data carrying the Guid of the control that raised the event.
 */
using System;

namespace UniteAudioCameraHubModule
{
    public class UniteEventArgs : EventArgs
    {
        public Guid ControlIdentifier { get; set; }
    }
}
