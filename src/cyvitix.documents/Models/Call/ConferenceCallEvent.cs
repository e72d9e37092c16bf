/*
 * A conference event; the conference duration is worked out from these events' Timestamp strings.
 */
namespace cyvitix.documents.Models.Call;

public class ConferenceCallEvent
{
    public string? StatusCallbackEvent { get; set; }
    public int SequenceNumber { get; set; }
    public string? Timestamp { get; set; }
}
