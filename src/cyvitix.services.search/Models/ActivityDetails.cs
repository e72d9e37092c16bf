/*
 * The kind-specific part of an Activity, e.g. duration, sentiment and bookmarks for calls,
 * recipients for emails and Message for SMS.
 */
namespace CYVITIX.Services.Search.Models;

public class ActivityDetails
{
    public string? Status { get; set; }
    public string? CallDirection { get; set; }
    public string? CallMedium { get; set; }
    /// <summary>
    /// For the tested scores: Negative below 0.4, Neutral from 0.4, Positive from 0.6, and null
    /// when there is no analysis.
    /// </summary>
    public string? Sentiment { get; set; }
    public string? CampaignId { get; set; }
    public string? CampaignName { get; set; }
    public string? CampaignColor { get; set; }
    public string? CallRecordWrapUpStatus { get; set; }
    public string? CallForwardChainReference { get; set; }
    public string? Direction { get; set; }
    public string? Subject { get; set; }
    public string? Message { get; set; }
    /// <summary>
    /// Lower-cased bookmark template names.
    /// </summary>
    public List<string>? Bookmarks { get; set; }
    public List<string>? ActionTypes { get; set; }
    public List<string>? CallRecordIds { get; set; }
    public List<string>? Recipients { get; set; }
    public List<string>? RecipientsBcc { get; set; }
    public List<string>? RecipientsCc { get; set; }
    /// <summary>
    /// For a conference, the span between its event timestamps, e.g. 150 for 10:00:00 to 10:02:30.
    /// </summary>
    public int CallDuration { get; set; }
    public bool IsConference { get; set; }
    public bool CallWasForwarded { get; set; }
    public bool CallWasDiverted { get; set; }
    public List<UserInfo>? UserDetails { get; set; }
}
