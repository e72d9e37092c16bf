/*
 * Account whose Id, Name and Phone ToSearchModel puts in place of a contact's own account fields.
 */
namespace cyvitix.services.core.Documents;

public class Account
{
    public string? Id { get; set; }
    public string? Name { get; set; }
    public string? Phone { get; set; }
}
