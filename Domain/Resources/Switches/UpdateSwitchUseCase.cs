/*
 * The shared network device update with T set to Switch; as a concrete class it is registered as
 * itself.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.Switches;

public class UpdateSwitchUseCase(IResourceCollection resources) : UpdateNetworkDeviceUseCase<Switch>(resources);
