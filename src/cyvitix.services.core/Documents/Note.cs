/*
 * A note as stored; ToActivity keeps its ContactId on the activity.
 */
namespace cyvitix.services.core.Documents;

public class Note
{
    public string? Id { get; set; }
    public string? AuthorUserId { get; set; }
    public string? ContactId { get; set; }
    public DateTime CreatedDate { get; set; }
}
