/*
 * Named bookmark template; Name starts empty, never null.
 */
namespace cyvitix.documents.Models.Call;

public class BookmarkTemplate
{
    public string Name { get; set; } = string.Empty;
}
