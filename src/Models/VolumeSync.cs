using System;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Command.Serialize;
using UniteAudioCameraHubModule.Constants;

namespace UniteAudioCameraHubModule.Models
{
    /// <summary>
    /// Volume synchronization message sent from Hub.
    /// </summary>
    internal class VolumeSync : CommandBase
    {
        /// <summary>
        /// Gets or sets the hub volume.
        /// </summary>
        /// <value>
        /// The hub volume.
        /// </value>
        public int CurrentVolume { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this camera volume is muted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the camera volume is muted; otherwise, <c>false</c>.
        /// </value>
        public bool IsMuted { get; set; }
        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>
        /// The type of the message.
        /// </value>
        public Enum MessageType { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeSync"/> class.
        /// </summary>
        /// <param name="commandSerializer">The command serializer.</param>
        public VolumeSync(ICommandSerializer commandSerializer) : base(commandSerializer)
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
            // DataType is fixed to the Video value. The MessageType property is separate and
            // reaches the receiver only inside Data, typed as System.Enum. All three Guids parse
            // ModuleConstants.ModuleId, so a malformed constant makes this throw FormatException.
            return new Message()
            {
                Priority = MessagePriority.Normal,
                SourceId = new Guid(ModuleConstants.ModuleId),
                Data = CommandSerializer.Serialize<VolumeSync>(this),
                DataType = (int) ModuleConstants.MessageType.Video,
                SourceModuleId = new Guid(ModuleConstants.ModuleId),
                TargetId = MessageConstants.TargetBroadcastId,
                TargetModuleId = new Guid(ModuleConstants.ModuleId)
            };
        }

        /// <summary>
        /// Returns just the type name; CurrentVolume and IsMuted are not printed.
        /// </summary>
        public override string PrintObject()
        {
            return GetType().Name;
        }
    }
}
