/*
 * Access point hardware, stored under kind AccessPoint with only the fields every resource shares.
 */
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.AccessPoints;

public class AccessPoint : HardwareResource
{
}
