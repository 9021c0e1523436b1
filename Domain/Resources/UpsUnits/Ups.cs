/*
 * UPS hardware, stored under kind Ups with only the fields every resource shares.
 */
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.UpsUnits;

public class Ups : HardwareResource
{
}
