// Stand-in for the Intel Unite SDK: the messages that a module exchanges with the Unite clients.
using System;

namespace Intel.Unite.Common.Command
{
    public enum MessagePriority
    {
        Normal
    }

    public static class MessageConstants
    {
        /// <summary>
        /// The target id that sends a message to every connected client.
        /// </summary>
        public static readonly Guid TargetBroadcastId = new Guid("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF");
    }

    public class Message
    {
        public MessagePriority Priority { get; set; }
        public Guid SourceId { get; set; }
        public byte[] Data { get; set; }
        public int DataType { get; set; }
        public Guid SourceModuleId { get; set; }
        public Guid TargetId { get; set; }
        public Guid TargetModuleId { get; set; }
    }

    public abstract class CommandBase
    {
        protected CommandBase(Serialize.ICommandSerializer commandSerializer)
        {
            CommandSerializer = commandSerializer;
        }

        protected Serialize.ICommandSerializer CommandSerializer { get; }

        public abstract Message ToMessage();

        public abstract string PrintObject();
    }
}
