/*
 * Firewall hardware, kind Firewall, carrying the network device fields: model, managed, PoE and
 * ports.
 */
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.Firewalls;

public class Firewall : NetworkDevice
{
}
