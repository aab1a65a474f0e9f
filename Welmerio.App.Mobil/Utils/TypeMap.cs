/*
 * Integer codes that select a map style for ExtendedMethod.GetMap; viewPharmacy passes Uber.
 */
namespace Welmerio.App.Mobil.Utils;

public static class TypeMap
{
    public const int Light = 1;
    public const int Gold = 2;
    public const int Uber = 3;
}
