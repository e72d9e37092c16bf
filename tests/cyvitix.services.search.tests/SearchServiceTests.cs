/*
 * Drives the search module through a host built the way the example builds one, against the search
 * endpoint in configuration. It checks that one singleton serves both service interfaces, that
 * queries are escaped, that indexed contacts are found and deleted, and that failures come back as
 * false.
 */
using Azure.Search.Documents;
using Azure.Search.Documents.Indexes.Models;
using CYVITIX.Services.Search.Constants;
using CYVITIX.Services.Search.Enums;
using CYVITIX.Services.Search.Extensions;
using CYVITIX.Services.Search.Models;
using CYVITIX.Services.Search.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ServiceRegister;

namespace CYVITIX.Services.Search.Tests;

// Runs against the Azure AI Search stand-in that scripts/test.sh starts.
public class SearchServiceTests
{
    /// <summary>
    /// Built once on first use of the class and shared by all tests, so every test uses the same
    /// service instance; the host is never started or disposed.
    /// </summary>
    private static readonly IServiceProvider Services = BuildServices();

    private static IServiceProvider BuildServices()
    {
        var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { ContentRootPath = AppContext.BaseDirectory });
        builder.Services.Configure<AzureSearchConfiguration>(builder.Configuration.GetSection(nameof(AzureSearchConfiguration)));
        builder.Services.RegisterModule<SearchModule>();
        return builder.Build().Services;
    }

    /// <summary>
    /// Resolved on each access; with singleton registrations this gives the same object every time.
    /// </summary>
    private static ISearchService Search => Services.GetRequiredService<ISearchService>();
    private static ISearchManagementService Management => Services.GetRequiredService<ISearchManagementService>();

    [Fact]
    public void SearchServiceIsOneSingletonForBothInterfaces()
    {
        Assert.Same(Search, Management);
    }

    [Fact]
    public void SanitizeQueryParameters_EscapesSpecialCharactersAndDoublesSingleQuotes()
    {
        // +, : and * each get a backslash, && gets one backslash for the pair, the backslash is
        // doubled, the single quote is doubled and the space is kept.
        Assert.Equal(@"a\+b\&&c\:d\\e o''neil\*", Search.SanitizeQueryParameters(@"a+b&&c:d\e o'neil*"));
    }

    [Fact]
    public async Task IndexedContactsAreSearchedAndDeleted()
    {
        // Becomes roundtripcontactindex; only Id, FirstName and LastName are declared, though the
        // mapped contacts carry more fields.
        var indexName = SearchIndexNames.GenerateIndexName("RoundTrip", SearchIndexNames.ContactIndex);
        var options = new SearchOptions { IncludeTotalCount = true };
        Assert.True(await Management.CreateOrUpdateIndexAsync(new SearchIndex(indexName)
        {
            Fields = { new SimpleField("Id", SearchFieldDataType.String) { IsKey = true }, new SearchableField("FirstName"), new SearchableField("LastName") }
        }));
        // Contact 2's call consent is OptedOut, so the single hit's OptedIn shows that the hit is
        // contact 1.
        var contacts = new[] { SearchIndexMapperTests.NewContact("1", "Ada", "Lovelace"), SearchIndexMapperTests.NewContact("2", "Alan", "Turing", "OptedOut") };
        Assert.True(await Search.IndexDocumentsAsync(indexName, contacts.Select(c => c.ToSearchModel())));

        // Upper-case LOVELACE must still match, and match only contact 1.
        var found = await Search.SearchAsync<Contact>(indexName, Search.SanitizeQueryParameters("LOVELACE"), options);

        var hit = Assert.Single(found.Results);
        // Email consent withdrawn comes back as OptedOut.
        Assert.Equal(("1", GdprStatus.OptedIn, GdprStatus.OptedOut), (hit.Id, hit.GdprSettings!.CallConsent, hit.GdprSettings.EmailConsent));
        Assert.Equal(1, found.TotalCount);

        // After contact 1 is deleted, lovelace finds nothing and the match-all * finds only
        // contact 2.
        Assert.True(await Search.DeleteDocumentAsync(indexName, "1"));
        Assert.Empty((await Search.SearchAsync<Contact>(indexName, "lovelace", options)).Results);
        Assert.Equal("2", Assert.Single((await Search.SearchAsync<Contact>(indexName, "*", options)).Results).Id);
    }

    [Fact]
    public async Task FailuresOfTheSearchServiceReturnFalse()
    {
        // A never-created index and an index with no key field must each give false rather than an
        // exception.
        Assert.False(await Search.IndexDocumentAsync("nevercreatedindex", new Contact { Id = "1" }));
        Assert.False(await Management.CreateOrUpdateIndexAsync(new SearchIndex("keylessindex") { Fields = { new SearchableField("FirstName") } }));
    }
}
