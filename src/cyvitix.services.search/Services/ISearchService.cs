/*
 * Search and document calls on a named index; the tests show that a missing index gives false
 * instead of an exception.
 */
namespace CYVITIX.Services.Search.Services;

using Azure.Search.Documents;
using CYVITIX.Services.Search.Models;

public interface ISearchService
{
    /// <summary>
    /// Backslash-escapes query characters and doubles single quotes, e.g. o'neil* gives o''neil\*.
    /// </summary>
    string SanitizeQueryParameters(string query);
    Task<SearchResult<T>> SearchAsync<T>(string indexName, string searchKeyword, SearchOptions searchOptions, CancellationToken cancellationToken = default);
    Task<bool> IndexDocumentAsync<T>(string indexName, T document, CancellationToken cancellationToken = default);
    Task<bool> IndexDocumentsAsync<T>(string indexName, IEnumerable<T> documentBatch, CancellationToken cancellationToken = default);
    Task<bool> DeleteDocumentAsync(string indexName, string id, CancellationToken cancellationToken = default);
    Task<bool> DeleteDocumentsAsync(string indexName, IEnumerable<string> ids, CancellationToken cancellationToken = default);
}
