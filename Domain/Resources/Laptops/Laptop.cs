/*
 * Laptop hardware, stored under kind Laptop with only the fields every resource shares.
 */
using RackPeek.Domain.Resources.Hardware;

namespace RackPeek.Domain.Resources.Laptops;

public class Laptop : HardwareResource
{
}
