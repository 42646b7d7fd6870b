using System;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Command.Serialize;
using UniteAudioCameraHubModule.Constants;

namespace UniteAudioCameraHubModule.Models
{
    /// <summary>
    /// The client settings message sent to hub.
    /// </summary>
    internal class ClientToHubMessage : CommandBase
    {
        /// <summary>
        /// Gets or sets the client volume.
        /// </summary>
        /// <value>
        /// The client volume.
        /// </value>
        public int ClientVolume { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this camera volume is muted .
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is muted; otherwise, <c>false</c>.
        /// </value>
        public bool IsMuted { get; set; }
        /// <summary>
        /// Gets or sets the command contained in this message.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public string Command { get; set; }
        /// <summary>
        /// Gets or sets the selected camera.
        /// </summary>
        /// <value>
        /// The selected camera.
        /// </value>
        public string SelectedCamera { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientToHubMessage"/> class.
        /// </summary>
        /// <param name="commandSerializer">The command serializer.</param>
        public ClientToHubMessage(ICommandSerializer commandSerializer) : base(commandSerializer)
        {
        }
        /// <summary>
        /// Converts an object to Unite message so that it can be sent through communication channel.
        /// </summary>
        /// <returns>
        /// A Message with this object serialized.
        /// </returns>
        public override Message ToMessage()
        {
            // SourceId, SourceModuleId and TargetModuleId all parse ModuleConstants.ModuleId, so
            // new Guid throws FormatException here if that constant is not a valid GUID string.
            // DataType is the Video member cast to int, and TargetId is the broadcast id.
            return new Message()
            {
                Priority = MessagePriority.Normal,
                SourceId = new Guid(ModuleConstants.ModuleId),
                Data = CommandSerializer.Serialize<ClientToHubMessage>(this),
                DataType = (int)ModuleConstants.MessageType.Video,
                SourceModuleId = new Guid(ModuleConstants.ModuleId),
                TargetId = MessageConstants.TargetBroadcastId,
                TargetModuleId = new Guid(ModuleConstants.ModuleId)
            };
        }

        /// <summary>
        /// Only the type name is returned, so log output shows none of the volume, mute, command or
        /// camera values.
        /// </summary>
        public override string PrintObject()
        {
            return GetType().Name;
        }
    }
}
