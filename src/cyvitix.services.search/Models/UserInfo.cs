namespace CYVITIX.Services.Search.Models;

/// <summary>
/// A user's id, display name and photo link, listed in ActivityDetails.UserDetails.
/// </summary>
public class UserInfo
{
    public string? UserId { get; set; }
    public string? DisplayName { get; set; }
    public string? PhotoUrl { get; set; }
}
