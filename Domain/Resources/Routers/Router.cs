/*
 * Router hardware, kind Router, carrying the network device fields: model, managed, PoE and ports.
 */
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.Routers;

public class Router : NetworkDevice
{
}
