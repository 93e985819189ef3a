/*
 * Exposes a package name string through a single read-only property.
 */
namespace FuriousTruckPro.Droid
{
    public interface IPackageName
    {
        string PackageName { get; }
    }
}
