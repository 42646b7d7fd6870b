// Stand-in for the Intel Unite SDK: the hub's displays and the views that a module places on them.
// The hub implements IHubDisplayManager.
using System;
using System.Collections.Generic;

namespace Intel.Unite.Common.Display
{
    public class PhysicalDisplay
    {
        public Guid Id { get; set; }
    }

    public class DisplayView
    {
        public Guid Id { get; set; }
        public Hub.HubAllocationInfo HubAllocationInfo { get; set; }
    }
}

namespace Intel.Unite.Common.Display.Hub
{
    public enum HubDisplayViewType
    {
        ModeratorQuickAccessMenu,
        ModeratorQuickAccessMenuContent,
        Presentation
    }

    public class HubAllocationInfo
    {
        public PhysicalDisplay PhysicalDisplay { get; set; }
        public Guid ModuleOwnerId { get; set; }
        public HubDisplayViewType ViewType { get; set; }
        public string FriendlyName { get; set; }
        public object Tag { get; set; }
    }

    public class HubAllocationResult
    {
        public bool Success { get; set; }
        public DisplayView AllocatedView { get; set; }
    }

    public interface IHubDisplayManager
    {
        IEnumerable<PhysicalDisplay> AvailableDisplays { get; }

        void AllocateUiInHubDisplayAsync(object contract, HubAllocationInfo allocationInfo, Action<HubAllocationResult> callback);

        void ShowAllocatedUi(DisplayView view, DisplayView ribbonView);

        void DeallocateUiFromHubDisplayAsync(DisplayView view, Action<HubAllocationResult> callback);

        void CloseMenu(Guid physicalDisplayId);
    }
}
