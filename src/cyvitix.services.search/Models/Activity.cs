/*
 * Flat search document for a call, conference call, email, note or SMS. Contact, consent and user
 * fields sit at the top level, and each kind's own data sits in Content.
 */
namespace CYVITIX.Services.Search.Models;

public class Activity
{
    /// <summary>
    /// For conference calls this is a record Id joined to a user Id, e.g. earlyu1.
    /// </summary>
    public string? Id { get; set; }
    public string? UserId { get; set; }
    public string? TeamId { get; set; }
    public string? Type { get; set; }
    public string? ContactId { get; set; }
    public string? ContactFirstName { get; set; }
    public string? ContactLastName { get; set; }
    public string? ContactAccountName { get; set; }
    public string? ContactAccountId { get; set; }
    public string? ContactType { get; set; }
    public string? ContactEmail { get; set; }
    public string? ContactMobilePhone { get; set; }
    public string? ContactPhone { get; set; }
    public string? ContactTitle { get; set; }
    /// <summary>
    /// NotRequested when the source has no contact details.
    /// </summary>
    public string? CallConsent { get; set; }
    public string? EmailConsent { get; set; }
    public string? SMSConsent { get; set; }
    /// <summary>
    /// Holds the team name when a call has a team but no user.
    /// </summary>
    public string? UserFirstName { get; set; }
    public string? UserLastName { get; set; }
    public string? UserPhotoUrl { get; set; }
    public string? CustomerPhone { get; set; }
    public string? CallOutcome { get; set; }
    public DateTime CreatedDate { get; set; }
    public ActivityDetails? Content { get; set; }
}
