/*
 * Gives a control a Guid that its raised events pass to handlers.
 */
using System;

namespace UniteAudioCameraHubModule
{
    interface IParametersUserControl
    {
        Guid ControlIdentifier { get; set; }
    }
}
