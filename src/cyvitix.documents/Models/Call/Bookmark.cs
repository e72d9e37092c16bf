/*
 * A call bookmark; ToActivity lower-cases its template name and drops bookmarks without one.
 */
namespace cyvitix.documents.Models.Call;

public class Bookmark
{
    public BookmarkTemplate? BookmarkTemplate { get; set; }
}
