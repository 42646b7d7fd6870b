// A plain stand-in for the Intel Unite hub, which can't be had. It loads the plug-in with a runtime context,
// writes the log to its console, places the plug-in's controls in its window (its one display), and plays the
// Unite client of one user: a WebBrowser showing the plug-in's page. It is WPF, so it runs on Windows only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Context;
using Intel.Unite.Common.Context.Hub;
using Intel.Unite.Common.Core;
using Intel.Unite.Common.Display;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Logging;
using Intel.Unite.Common.Manifest;
using UniteAudioCameraHubModule;

namespace UniteHub
{
    [ComVisible(true)]
    public class Hub : IHubModuleRuntimeContext, ILogManager, IConfigurationManager, IMessageSender, IHubDisplayManager
    {
        private readonly PhysicalDisplay _display = new PhysicalDisplay { Id = Guid.NewGuid() };
        private readonly Dictionary<DisplayView, FrameworkElement> _placements = new Dictionary<DisplayView, FrameworkElement>();
        private readonly StackPanel _displayPanel = new StackPanel { Width = 400 };
        private readonly WebBrowser _client = new WebBrowser();
        private Collection<ConfigurationSetting> _settings;
        private UniteAudioCameraHandlerModule _module;
        private volatile bool _pageLoaded;

        [STAThread]
        public static void Main()
        {
            var application = new Application();
            var hub = new Hub();
            var layout = new DockPanel();
            DockPanel.SetDock(hub._displayPanel, Dock.Left);
            layout.Children.Add(hub._displayPanel);
            layout.Children.Add(hub._client);
            var window = new Window { Title = "Unite hub (stand-in)", Width = 1000, Height = 600, Content = layout };
            Trace.Listeners.Add(new ConsoleTraceListener());

            // The hub reads the manifest through the constructor that takes no runtime context, then loads the module.
            hub._settings = new UniteAudioCameraHandlerModule().ModuleManifest.Settings;
            hub._module = Task.Run(() => new UniteAudioCameraHandlerModule(hub)).Result;
            hub._module.CurrentUiDispatcher = window.Dispatcher;
            hub._client.ObjectForScripting = hub;
            hub._client.LoadCompleted += (sender, e) =>
            {
                hub._pageLoaded = true;
                hub._module.UserConnected(new UserInfo { Name = "Unite client" });
            };
            window.Loaded += (sender, e) =>
            {
                hub._module.Load();
                hub._client.NavigateToString(hub._module.HtmlUrlOrContent);
            };
            application.Run(window);
        }

        public ILogManager LogManager => this;
        public IConfigurationManager ConfigurationManager => this;
        public IMessageSender MessageSender => this;
        public IHubDisplayManager DisplayManager => this;
        public IEnumerable<PhysicalDisplay> AvailableDisplays => new[] { _display };

        public void LogMessage(Guid moduleId, LogLevel level, string moduleName, string message)
        {
            Console.WriteLine($"{level} {moduleName}: {message}");
        }

        public void LogException(Guid moduleId, string moduleName, string message, Exception exception)
        {
            Console.WriteLine($"Error {moduleName}: {message}: {exception}");
        }

        public ModulePropertyResult GetModuleProperty(Guid moduleId, string keyName)
        {
            var setting = _settings.First(s => s.KeyName == keyName);
            return new ModulePropertyResult { Property = new ModuleProperty { Value = setting.DefaultValue } };
        }

        /// <summary>
        /// Hands a message from the module to the client page, once the page is loaded.
        /// </summary>
        public bool TrySendMessage(Message message)
        {
            if (!_pageLoaded)
            {
                return false;
            }
            var json = Encoding.UTF8.GetString(message.Data);
            _client.Dispatcher.BeginInvoke(new Action(() => _client.InvokeScript("onMessage", json)));
            return true;
        }

        /// <summary>
        /// Called by the client page as window.external.sendMessage(json).
        /// </summary>
        public void sendMessage(string json)
        {
            _module.IncomingMessage(new Message { Data = Encoding.UTF8.GetBytes(json) });
        }

        public void AllocateUiInHubDisplayAsync(object contract, HubAllocationInfo allocationInfo, Action<HubAllocationResult> callback)
        {
            var view = new DisplayView { Id = Guid.NewGuid(), HubAllocationInfo = allocationInfo };
            var element = (FrameworkElement)contract;
            // A menu's content stays hidden until it is shown.
            if (allocationInfo.ViewType == HubDisplayViewType.ModeratorQuickAccessMenuContent)
            {
                element.Visibility = Visibility.Collapsed;
            }
            _placements.Add(view, element);
            _displayPanel.Children.Add(element);
            callback(new HubAllocationResult { Success = true, AllocatedView = view });
        }

        public void ShowAllocatedUi(DisplayView view, DisplayView ribbonView)
        {
            foreach (var shown in new[] { view, ribbonView })
            {
                if (shown != null && _placements.TryGetValue(shown, out var element))
                {
                    element.Visibility = Visibility.Visible;
                }
            }
        }

        private IEnumerable<DisplayView> GetAllDisplayViews(HubDisplayViewType viewType)
        {
            return _placements.Keys.Where(view => view.HubAllocationInfo.ViewType == viewType).ToList();
        }

        public void DeallocateUiFromHubDisplayAsync(DisplayView view, Action<HubAllocationResult> callback)
        {
            var placed = _placements.TryGetValue(view, out var element);
            if (placed)
            {
                _placements.Remove(view);
                _displayPanel.Children.Remove(element);
            }
            callback(new HubAllocationResult { Success = placed, AllocatedView = view });
        }

        public void CloseMenu(Guid physicalDisplayId)
        {
            foreach (var view in GetAllDisplayViews(HubDisplayViewType.ModeratorQuickAccessMenuContent))
            {
                if (view.HubAllocationInfo.PhysicalDisplay.Id == physicalDisplayId)
                {
                    _placements[view].Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
