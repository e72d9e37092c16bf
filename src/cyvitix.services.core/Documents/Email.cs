/*
 * An email as stored; ToActivity lists the keys of ToAddress, ToCc and ToBcc as recipients, and a
 * null ToBcc becomes an empty list.
 */
namespace cyvitix.services.core.Documents;

public class Email
{
    public string? Id { get; set; }
    public string? UserId { get; set; }
    public string? TeamId { get; set; }
    public string? Subject { get; set; }
    public DateTime CreatedDate { get; set; }
    public Dictionary<string, string>? ToAddress { get; set; }
    public Dictionary<string, string>? ToBcc { get; set; }
    public Dictionary<string, string>? ToCc { get; set; }
}
