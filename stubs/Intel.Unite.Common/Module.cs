// Stand-in for the Intel Unite SDK: the base of a hub feature module, which the hub creates and calls.
using System;
using System.Windows.Threading;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Context;
using Intel.Unite.Common.Context.Hub;
using Intel.Unite.Common.Core;
using Intel.Unite.Common.Manifest;
using Intel.Unite.Common.Module.Common;

namespace Intel.Unite.Common.Module.Common
{
    public enum FeatureModuleType
    {
        Headless
    }

    [Flags]
    public enum ModuleSupportedPlatform
    {
        Windows = 1,
        OsX = 2,
        Linux = 4,
        Android = 8,
        IOs = 16,
        WebMeeting = 32
    }

    public class ModuleInfo
    {
        public string Description { get; set; }
        public string Copyright { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Version Version { get; set; }
        public ModuleSupportedPlatform SupportedPlatforms { get; set; }
    }
}

namespace Intel.Unite.Common.Module.Feature.Hub
{
    public abstract class HubFeatureModuleBase
    {
        /// <summary>
        /// Used by the hub to read the manifest and the module info.
        /// </summary>
        protected HubFeatureModuleBase()
        {
        }

        protected HubFeatureModuleBase(IModuleRuntimeContext runtimeContext)
        {
            RuntimeContext = (IHubModuleRuntimeContext)runtimeContext;
        }

        public IHubModuleRuntimeContext RuntimeContext { get; }
        public FeatureModuleType FeatureModuleType { get; protected set; }
        public UniteImage ModuleImage { get; protected set; }

        public abstract string HtmlUrlOrContent { get; }
        public abstract ModuleManifest ModuleManifest { get; }
        public abstract ModuleInfo ModuleInfo { get; }
        public abstract Dispatcher CurrentUiDispatcher { get; set; }

        /// <summary>
        /// Hands a control to the hub's display manager; the hub shows it in its own process.
        /// </summary>
        protected object CreateContract(object userControl) => userControl;

        public abstract bool OkToSleepDisplay();
        public abstract void Load();
        public abstract void Unload();
        public abstract void SessionKeyChanged(KeyValuePair sessionKey);
        public abstract void UserConnected(UserInfo userInfo);
        public abstract void UserInfoChanged(UserInfo userInfo);
        public abstract void UserDisconnected(UserInfo userInfo);
        public abstract void HubConnected(HubInfo hubInfo);
        public abstract void HubInfoChanged(HubInfo hubInfo);
        public abstract void HubDisconnected(HubInfo hubInfo);
        public abstract void IncomingMessage(Message message);
    }
}
