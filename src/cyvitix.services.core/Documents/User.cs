/*
 * A user; ToConferenceActivity makes one activity per distinct Id and keeps the first entry for
 * each.
 */
namespace cyvitix.services.core.Documents;

public class User
{
    public string? Id { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? DisplayName { get; set; }
    public PhotoDetails? PhotoDetails { get; set; }
}
