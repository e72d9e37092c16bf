/*
 * Consent states whose three names also appear as consent texts in GdprSettings.
 */
namespace cyvitix.documents.Enums;

public enum GDPRStatus
{
    NotRequested, OptedIn, OptedOut
}
