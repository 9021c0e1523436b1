using RackPeek.Domain.Resources.Hardware;
using RackPeek.Domain.Resources.SystemResources;

namespace Shared.Rcl.Modals;

/// <summary>
/// Picks a hardware item, for example the one a system runs on.
/// </summary>
public class HardwareSelectionModal : SelectionModal<HardwareResource>;

/// <summary>
/// Picks a system, for example the one a service runs on.
/// </summary>
public class SystemSelectionModal : SelectionModal<SystemResource>;
