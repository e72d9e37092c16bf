/*
 * An SMS as stored; ToActivity copies Message into the content of an SMS activity.
 */
namespace cyvitix.services.core.Documents;

public class SmsRecord
{
    public string? Id { get; set; }
    public string? UserId { get; set; }
    public string? TeamId { get; set; }
    public string? Message { get; set; }
    public DateTime CreatedDate { get; set; }
}
