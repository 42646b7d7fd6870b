using System;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Command.Serialize;
using UniteAudioCameraHubModule.Constants;

namespace UniteAudioCameraHubModule.Models
{
    /// <summary>
    /// The Unite camera direction response sent to hub.
    /// </summary>
    public class UniteCameraResponse : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniteCameraResponse"/> class.
        /// </summary>
        /// <param name="commandSerializer">The command serializer.</param>
        public UniteCameraResponse(ICommandSerializer commandSerializer) : base(commandSerializer)
        {
        }
        /// <summary>
        /// Gets or sets a value indicating whether we have a camera connected .
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is camera connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsCameraConnected { get; set; }
        /// <summary>
        /// Gets or sets the Unite message type.
        /// </summary>
        /// <value>
        /// The type of the Unite message.
        /// </value>
        public ModuleConstants.MessageType MessageType{ get; set; }
        /// <summary>
        /// Converts an object to Unite message so that it can be sent through communication channel.
        /// </summary>
        /// <returns>
        /// A Message with this object serialized.
        /// </returns>
        public override Message ToMessage()
        {
            // DataType is always the Video value, whatever the MessageType property holds; that
            // property travels only inside Data. All three Guids parse ModuleConstants.ModuleId,
            // which must be a valid GUID string or this throws.
            return new Message()
            {
                Priority = MessagePriority.Normal,
                SourceId = new Guid(ModuleConstants.ModuleId),
                Data = CommandSerializer.Serialize<UniteCameraResponse>(this),
                DataType = (int)ModuleConstants.MessageType.Video,
                SourceModuleId = new Guid(ModuleConstants.ModuleId),
                TargetId = MessageConstants.TargetBroadcastId,
                TargetModuleId = new Guid(ModuleConstants.ModuleId)
            };
        }

        /// <summary>
        /// Returns just the type name, so IsCameraConnected does not appear in log output.
        /// </summary>
        public override string PrintObject()
        {
            return GetType().Name;
        }
    }
}
