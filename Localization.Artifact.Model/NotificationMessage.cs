/*
 * Notification payload whose Title and Description are computed Spanish text built from Patent,
 * WhereAboust and Distance. Each value is inserted as-is inside brackets, and a null one yields
 * empty brackets.
 */
namespace Localization.Artifact.Model
{
    public class NotificationMessage
    {
        public int Id { get; set; }
        public string? Patent { get; set; }
        public string? Time { get; set; }
        public string? Distance { get; set; }
        public string? WhereAboust { get; set; }
        public string? Title => $"Móvil con Patente [{Patent}]";
        public string? Description => $"El Bus transito por el punto Frecuente llamado [{WhereAboust}] a una Distancia aproximada de [{Distance}]";
    }
}
