/*
 * Holds three GDPR consent statuses for a contact: one each for calls, SMS and email.
 */
using CYVITIX.Documents.Models;
using CYVITIX.Services.Search.Enums;

namespace CYVITIX.Services.Search.Models
{
    public class GdprSettings
    {
        public GdprStatus CallConsent { get; set; }
        public GdprStatus SMSConsent { get; set; }
        public GdprStatus EmailConsent { get; set; }
    }
}
