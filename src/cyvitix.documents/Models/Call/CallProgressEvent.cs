/*
 * A status step of a call; ToActivity takes the CallDuration of the completed event.
 */
namespace cyvitix.documents.Models.Call;

public class CallProgressEvent
{
    public string? CallStatus { get; set; }
    public int CallDuration { get; set; }
    public string? From { get; set; }
    public string? To { get; set; }
}
