/*
 * A user's photo link, reached through User.PhotoDetails.
 */
namespace cyvitix.services.core.Documents;

public class PhotoDetails
{
    public string? PhotoUrl { get; set; }
}
