// Stand-in for the Intel Unite SDK: what the hub hands a module at run time. The hub implements these.
using System;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Logging;

namespace Intel.Unite.Common.Context
{
    public interface IModuleRuntimeContext
    {
        ILogManager LogManager { get; }
        IConfigurationManager ConfigurationManager { get; }
        IMessageSender MessageSender { get; }
    }

    public interface IConfigurationManager
    {
        ModulePropertyResult GetModuleProperty(Guid moduleId, string keyName);
    }

    public class ModulePropertyResult
    {
        public ModuleProperty Property { get; set; }
    }

    public class ModuleProperty
    {
        public string Value { get; set; }
    }

    public interface IMessageSender
    {
        bool TrySendMessage(Message message);
    }
}

namespace Intel.Unite.Common.Context.Hub
{
    public interface IHubModuleRuntimeContext : IModuleRuntimeContext
    {
        IHubDisplayManager DisplayManager { get; }
    }
}
