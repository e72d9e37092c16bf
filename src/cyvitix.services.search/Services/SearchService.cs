/*
 * Wraps the Azure Search SDK for index management, keyword queries, and uploading or deleting
 * documents. The constructor builds one index client from the configured endpoint and admin key.
 * Per-index search clients are created lazily by GetSearchClient and cached, so search, index and
 * delete calls on the same index reuse one client. Single-document methods wrap their argument in
 * a one-item list and delegate to the batch methods. Index creation and the write methods log
 * exceptions and return false instead of throwing, while SearchAsync lets exceptions reach the
 * caller.
 */
using System.Diagnostics;
using Azure;
using Azure.Search.Documents;
using Azure.Search.Documents.Indexes;
using Azure.Search.Documents.Indexes.Models;
using Azure.Search.Documents.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ServiceRegister;
using CYVITIX.Services.Search.Models;

namespace CYVITIX.Services.Search.Services
{
    [SingletonService]
    public class SearchService : ISearchService, ISearchManagementService
    {
        /// <summary>
        /// Static, so every instance shares this lock; it guards the per-instance client
        /// dictionary, because Dictionary does not synchronise concurrent access itself.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Tokens that SanitizeQueryParameters prefixes with a backslash; the backslash is listed
        /// first so the escapes added for later entries are not escaped a second time.
        /// </summary>
        private static readonly string[] _specialCharacters = new[] { @"\", "+", "=", "&&", "||", "!", "{", "}", "[", "]", "^", "~", "*", "?", ":", "\"", "`", ";", "@" };

        private readonly IOptions<AzureSearchConfiguration> _configuration;
        private readonly IDictionary<string, SearchClient> _searchClients;
        private readonly SearchIndexClient _searchIndexClient;
        private readonly ILogger<SearchService> _logger;

        public SearchService
        (
            IOptions<AzureSearchConfiguration> configuration,
            ILogger<SearchService> logger
        )
        {
            _searchClients = new Dictionary<string, SearchClient>();
            _configuration = configuration;
            _logger = logger;
            _searchIndexClient = new SearchIndexClient(new Uri(_configuration.Value.Endpoint), new AzureKeyCredential(_configuration.Value.AdminApiKey));
        }

        /// <summary>
        /// Applies each replacement in array order to the running string, then doubles single
        /// quotes for OData string literals; for example a+b's becomes a\+b''s, and x&amp;&amp;y
        /// becomes x\&amp;&amp;y.
        /// </summary>
        public string SanitizeQueryParameters(string query)
        {
            const string ESCAPE = @"\";

            // Escaping special chars with "\"
            return _specialCharacters
                .Aggregate(
                    // Target query
                    query,
                    (current, str) =>
                        current.Replace(str, $@"{ESCAPE}{str}"))
                 // escape single quote for OData
                 .Replace("'", "''");
        }

        /// <summary>
        /// Returns true on success and false after logging any exception, so callers must check the
        /// result rather than catch errors.
        /// </summary>
        public async Task<bool> CreateOrUpdateIndexAsync(SearchIndex definition, CancellationToken cancellationToken = default)
        {
            _logger.LogInformation("Preparing to create Azure Search Index: " + definition.Name);

            try
            {
                await _searchIndexClient.CreateOrUpdateIndexAsync(definition, cancellationToken: cancellationToken).ConfigureAwait(false);

                _logger.LogInformation("Created Azure Search Index: " + definition.Name);
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Demystify(), "Failed to create index " + definition.Name);
                return false;
            }
        }

        /// <summary>
        /// The keyword is trimmed before sending; TotalCount stays null unless the options ask for
        /// a total count, and Results keeps only each hit's document, dropping scores and
        /// highlights.
        /// </summary>
        public async Task<Models.SearchResult<T>> SearchAsync<T>(string indexName, string searchKeyword, SearchOptions searchOptions, CancellationToken cancellationToken = default)
        {
            var response = await
                GetSearchClient(indexName).SearchAsync<T>(
                    searchKeyword.Trim(),
                    searchOptions,
                    cancellationToken)
                .ConfigureAwait(false);

            var results = response.Value.GetResults().Select(r => r.Document).ToArray();
            var count = response.Value.TotalCount;
            return new Models.SearchResult<T>(results, count);
        }

        /// <summary>
        /// Wraps the document in a one-item batch so it takes the same merge-or-upload path and
        /// error handling as a batch.
        /// </summary>
        public Task<bool> IndexDocumentAsync<T>(string indexName, T document, CancellationToken cancellationToken = default)
        {
            var docs = new List<T> { document };
            return IndexDocumentsAsync(indexName, docs, cancellationToken);
        }

        public async Task<bool> IndexDocumentsAsync<T>(string indexName, IEnumerable<T> documentBatch, CancellationToken cancellationToken = default)
        {
            var currentSearchClient = GetSearchClient(indexName);
            // With ThrowOnAnyError set, any failed document raises an exception that the catch
            // turns into false; the All check covers the success path.
            IndexDocumentsOptions indexingOptions = new()
            {
                ThrowOnAnyError = true
            };

            try
            {

                // Merge-or-upload updates documents whose key already exists and inserts new ones,
                // so indexing the same document again does not fail.
                Response<IndexDocumentsResult> result = await currentSearchClient.MergeOrUploadDocumentsAsync(
                    documentBatch,
                    indexingOptions,
                    cancellationToken)
                    .ConfigureAwait(false);

                return result.Value.Results.All(r => r.Succeeded);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Demystify(), "Failed to index document.");
                return false;
            }
        }

        public Task<bool> DeleteDocumentAsync(string indexName, string id, CancellationToken cancellationToken = default)
        {
            return DeleteDocumentsAsync(indexName, new List<string> { id }, cancellationToken);
        }

        public async Task<bool> DeleteDocumentsAsync(string indexName, IEnumerable<string> ids, CancellationToken cancellationToken = default)
        {
            var currentSearchClient = GetSearchClient(indexName);
            IndexDocumentsOptions indexingOptions = new()
            {
                ThrowOnAnyError = true
            };

            try
            {
                // Documents are matched on the key field named Id, so the target index must use
                // that field name as its key.
                Response<IndexDocumentsResult> result = await currentSearchClient.DeleteDocumentsAsync(
                    "Id",
                    ids,
                    indexingOptions,
                    cancellationToken)
                    .ConfigureAwait(false);

                return result.Value.Results.All(r => r.Succeeded);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Demystify(), "Failed to delete document.");
                return false;
            }
        }

        /// <summary>
        /// Controlled single point of creation for Search clients, guarantees
        /// a single instance per search client to support internal caching
        /// and throttling.
        /// </summary>
        /// <param name="indexName"></param>
        /// <returns></returns>
        private SearchClient GetSearchClient(string indexName)
        {
            lock (_lock)
            {
                // Lookup uses the default case-sensitive string comparer, so index names differing
                // only in case get separate clients.
                if (_searchClients.TryGetValue(indexName, out var client))
                {
                    _logger.LogInformation("Using cached search client for " + indexName);
                    return client;
                }

                _logger.LogInformation("Creating new search client for " + indexName);
                // Built with the admin key, so the same cached client serves both queries and
                // writes.
                client = new SearchClient(new Uri(_configuration.Value.Endpoint), indexName, new AzureKeyCredential(_configuration.Value.AdminApiKey));

                _searchClients[indexName] = client;
                return client;
            }
        }
    }
}
