/*
 * Holds the base index names and builds a per-tenant index name by joining the tenant code in
 * front and lowercasing it, so "AB" with "contactindex" gives "abcontactindex".
 */
namespace CYVITIX.Services.Search.Constants;

public static class SearchIndexNames
{
    public static readonly string ContactIndex = "contactindex";
    public static readonly string ActivityIndex = "activityindex";

    public static string GenerateIndexName(string tenantCode, string indexName)
    {
        return (tenantCode + indexName).ToLowerInvariant();
    }
}
