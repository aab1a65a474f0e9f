/*
 * Immutable position record with value equality, holding latitude, longitude and bearing as
 * doubles.
 */
namespace Localization.Artifact.Model
{
    public record LocationModel(double Latitude, double Longitude, double Bearing);
}
