// Does a host's part for the search module (settings, console logging, the ServiceRegister call), then creates a
// tenant's contact index, indexes the contacts of a JSON file, searches a keyword and deletes the contacts again.
using Azure.Search.Documents;
using Azure.Search.Documents.Indexes.Models;
using CYVITIX.Services.Search;
using CYVITIX.Services.Search.Constants;
using CYVITIX.Services.Search.Extensions;
using CYVITIX.Services.Search.Models;
using CYVITIX.Services.Search.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using ServiceRegister;

// Exactly three arguments are required: the tenant, the path of a JSON array of contacts and the
// keyword. Any other count prints the usage and exits with code 2.
if (args.Length != 3)
{
    Console.Error.WriteLine("usage: SearchExample TENANT CONTACTS.json KEYWORD");
    return 2;
}

// The content root is the executable's folder, so appsettings files next to the built program are
// found whatever the working directory is.
var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { ContentRootPath = AppContext.BaseDirectory });
// Binds Endpoint and AdminApiKey from the configuration section named AzureSearchConfiguration;
// this has to happen before Build.
builder.Services.Configure<AzureSearchConfiguration>(builder.Configuration.GetSection(nameof(AzureSearchConfiguration)));
// RegisterModule adds every [SingletonService] class of SearchModule's assembly as one singleton,
// reachable through each of its interfaces, so the two services resolved below are the same
// object.
builder.Services.RegisterModule<SearchModule>();
// The host is only built, never started; using disposes it and its singletons when the program
// returns.
using var host = builder.Build();
var management = host.Services.GetRequiredService<ISearchManagementService>();
var search = host.Services.GetRequiredService<ISearchService>();

// Tenant and index name are joined in lower case, e.g. tenant ACME gives acmecontactindex.
var indexName = SearchIndexNames.GenerateIndexName(args[0], SearchIndexNames.ContactIndex);
// Contacts are read with Newtonsoft as core documents and mapped with ToSearchModel without an
// Account, so each one keeps its own account fields.
var contacts = JsonConvert.DeserializeObject<List<cyvitix.services.core.Documents.Contact>>(File.ReadAllText(args[1]))!
    .Select(contact => contact.ToSearchModel())
    .ToList();

// Each call's bool result is only printed; a false result does not stop the later steps.
Console.WriteLine($"Create index {indexName}: {await management.CreateOrUpdateIndexAsync(ContactIndex(indexName))}");
Console.WriteLine($"Index {contacts.Count} contacts: {await search.IndexDocumentsAsync(indexName, contacts)}");
// The keyword is escaped first, e.g. o'neil* becomes o''neil\*. IncludeTotalCount makes TotalCount
// below a number instead of null.
var found = await search.SearchAsync<Contact>(indexName, search.SanitizeQueryParameters(args[2]), new SearchOptions { IncludeTotalCount = true });
Console.WriteLine($"Search '{args[2]}': {found.TotalCount} found");
foreach (var contact in found.Results)
{
    // A result's GdprSettings can be null, so each consent then prints empty.
    var gdpr = contact.GdprSettings;
    Console.WriteLine($"  {contact.Id}: {contact.FirstName} {contact.LastName} <{contact.Email}> call {gdpr?.CallConsent}, SMS {gdpr?.SMSConsent}, email {gdpr?.EmailConsent}");
}
// Deletes by the Id of every contact read from the file, whether or not it was found; the index
// itself is kept.
Console.WriteLine($"Delete {contacts.Count} contacts: {await search.DeleteDocumentsAsync(indexName, contacts.Select(contact => contact.Id!))}");
// Exit code 0 is returned even when a call above printed False.
return 0;

// A field for each property of the contact search model; FieldBuilder can't take the enums of GdprSettings.
static SearchIndex ContactIndex(string name) => new(name)
{
    Fields =
    {
        new SimpleField(nameof(Contact.Id), SearchFieldDataType.String) { IsKey = true },
        new SearchableField(nameof(Contact.FirstName)),
        new SearchableField(nameof(Contact.LastName)),
        new SearchableField(nameof(Contact.Email)),
        new SearchableField(nameof(Contact.Phone)),
        new SearchableField(nameof(Contact.MobilePhone)),
        new SearchableField(nameof(Contact.AccountName)),
        new SimpleField(nameof(Contact.AccountId), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.AccountPhoneNumber), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.CreatedById), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.LastModifiedbyId), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.RemoteId), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.ContactType), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.PhotoUrl), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.Title), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.JobTitle), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.Type), SearchFieldDataType.String),
        new SimpleField(nameof(Contact.CreatedDate), SearchFieldDataType.DateTimeOffset),
        new SimpleField(nameof(Contact.LastModifiedDate), SearchFieldDataType.DateTimeOffset),
        new SimpleField(nameof(Contact.LastCalledDate), SearchFieldDataType.DateTimeOffset),
        new SimpleField(nameof(Contact.IsDeleted), SearchFieldDataType.Boolean),
        new ComplexField(nameof(Contact.GdprSettings))
        {
            Fields =
            {
                new SimpleField(nameof(GdprSettings.CallConsent), SearchFieldDataType.String),
                new SimpleField(nameof(GdprSettings.SMSConsent), SearchFieldDataType.String),
                new SimpleField(nameof(GdprSettings.EmailConsent), SearchFieldDataType.String)
            }
        }
    }
};
