/*
 * A team; when ToActivity is given no user, the team's Name fills UserFirstName.
 */
namespace cyvitix.services.core.Documents;

public class Team
{
    public string? Name { get; set; }
}
