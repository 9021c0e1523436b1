/*
 * The shared network device update with T set to Router; as a concrete class it is registered as
 * itself.
 */
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.Routers;

public class UpdateRouterUseCase(IResourceCollection resources) : UpdateNetworkDeviceUseCase<Router>(resources);
