/*
 * Describes a goniometer by its current plane system and the plane systems it supports.
 */
namespace ZALDEDEX.Device
{
    public interface IGoniometer
    {
        PlaneSystemId CurrentPlaneSystem { get; }
        PlaneSystemId[] SupportedPlaneSystems { get; }
    }
}
