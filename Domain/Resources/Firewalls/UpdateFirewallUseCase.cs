/*
 * The shared network device update with T set to Firewall; as a concrete class it is registered as
 * itself.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.Firewalls;

public class UpdateFirewallUseCase(IResourceCollection resources) : UpdateNetworkDeviceUseCase<Firewall>(resources);
