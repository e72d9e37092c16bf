/*
 * Contract for creating a search index, or updating it in place, from an Azure.Search.Documents
 * SearchIndex definition.
 */
namespace CYVITIX.Services.Search.Services;

using Azure.Search.Documents.Indexes.Models;

public interface ISearchManagementService
{
    Task<bool> CreateOrUpdateIndexAsync(SearchIndex definition, CancellationToken cancellationToken = default);
}
