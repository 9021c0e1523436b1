/*
 * Switch hardware, kind Switch, carrying the network device fields: model, managed, PoE and ports.
 */
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.Switches;

public class Switch : NetworkDevice
{
}
