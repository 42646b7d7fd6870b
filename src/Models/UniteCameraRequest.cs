using System;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Command.Serialize;
using UniteAudioCameraHubModule.Constants;

namespace UniteAudioCameraHubModule.Models
{
    /// <summary>
    /// The Unite camera direction request sent to hub.
    /// </summary>
    public class UniteCameraRequest : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniteCameraRequest"/> class.
        /// </summary>
        /// <param name="commandSerializer">The command serializer.</param>
        public UniteCameraRequest(ICommandSerializer commandSerializer) : base(commandSerializer)
        {
        }

        /// <summary>
        /// Gets or sets the command contained in this message.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public string Command { get; set; }

        /// <summary>
        /// Carried only inside the serialized Data; ToMessage does not read it.
        /// </summary>
        public int MessageType { get; set; }

        /// <summary>
        /// Converts an object to Unite message so that it can be sent through communication channel.
        /// </summary>
        /// <returns>
        /// A Message with this object serialized.
        /// </returns>
        public override Message ToMessage()
        {
            // DataType is the literal 2 and does not come from MessageType. SourceId is left unset
            // here; only the two module ids parse ModuleConstants.ModuleId.
            return new Message()
            {
                Priority = MessagePriority.Normal,
                Data = CommandSerializer.Serialize<UniteCameraRequest>(this),
                DataType = 2,
                SourceModuleId = new Guid(ModuleConstants.ModuleId),
                TargetId = MessageConstants.TargetBroadcastId,
                TargetModuleId = new Guid(ModuleConstants.ModuleId)
            };
        }

        /// <summary>
        /// Returns just the type name, so Command does not appear in log output.
        /// </summary>
        public override string PrintObject()
        {
            return GetType().Name;
        }
    }
}
