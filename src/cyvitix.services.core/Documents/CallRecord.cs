/*
 * A call as stored, with its progress and conference events, bookmarks, action items and
 * sentiment. ToActivity flattens one record into a Call activity, and ToConferenceActivity
 * combines several records into one ConferenceCall activity per user.
 */
using cyvitix.documents.Enums;
using cyvitix.documents.Models.Actions;
using cyvitix.documents.Models.Call;

namespace cyvitix.services.core.Documents;

public class CallRecord
{
    public string? Id { get; set; }
    public string? UserId { get; set; }
    public string? TeamId { get; set; }
    public string? CustomerPhone { get; set; }
    public string? CallOutcome { get; set; }
    public string? Status { get; set; }
    public string? CallDirection { get; set; }
    public string? CallMedium { get; set; }
    public string? CampaignId { get; set; }
    public string? CampaignName { get; set; }
    public string? CampaignColor { get; set; }
    public string? CallForwardChainReference { get; set; }
    public Contact? ContactDetails { get; set; }
    /// <summary>
    /// The completed event's CallDuration becomes the activity's duration.
    /// </summary>
    public List<CallProgressEvent>? CallEvents { get; set; }
    public List<ConferenceCallEvent>? ConferenceCallEvents { get; set; }
    public List<Bookmark>? Bookmarks { get; set; }
    public List<ActionItem>? ActionItems { get; set; }
    public SentimentAnalysis? SentimentAnalysis { get; set; }
    /// <summary>
    /// Kept in the activity as its name, e.g. Completed.
    /// </summary>
    public CallRecordWrapUpStatus CallRecordWrapUpStatus { get; set; }
    public bool CallWasForwarded { get; set; }
    public bool CallWasDiverted { get; set; }
    public DateTime CreatedDate { get; set; }
}
