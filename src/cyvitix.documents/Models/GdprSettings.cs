/*
 * Consent texts for call, SMS and email, each empty rather than null by default.
 */
namespace CYVITIX.Documents.Models;

public class GdprSettings
{
    public string CallConsent { get; set; } = string.Empty;
    public string SMSConsent { get; set; } = string.Empty;
    public string EmailConsent { get; set; } = string.Empty;
}
