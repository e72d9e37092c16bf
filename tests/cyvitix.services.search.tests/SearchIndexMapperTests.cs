/*
 * Checks index-name building and ToSearchModel, which maps a core contact to the search model with
 * an optional Account override and parses consent texts into GdprStatus values. NewContact also
 * feeds SearchServiceTests.
 */
using CYVITIX.Documents.Models;
using CYVITIX.Services.Search.Constants;
using CYVITIX.Services.Search.Enums;
using CYVITIX.Services.Search.Extensions;
using cyvitix.services.core.Documents;

namespace CYVITIX.Services.Search.Tests;

public class SearchIndexMapperTests
{
    /// <summary>
    /// The contact's own account fields let the override be seen. The consents are the given call
    /// text, a valid NotRequested, and withdrawn, which names no status.
    /// </summary>
    internal static Contact NewContact(string id, string firstName, string lastName, string callConsent = "OptedIn") => new()
    {
        Id = id,
        FirstName = firstName,
        LastName = lastName,
        AccountId = "own-account",
        AccountName = "Own Ltd",
        AccountPhoneNumber = "0100",
        GdprSettings = new GdprSettings { CallConsent = callConsent, SMSConsent = "NotRequested", EmailConsent = "withdrawn" }
    };

    [Fact]
    public void GenerateIndexName_JoinsTenantCodeAndIndexNameInLowerCase()
    {
        // ACME plus the contact index name gives acmecontactindex, with both parts lower-cased.
        Assert.Equal("acmecontactindex", SearchIndexNames.GenerateIndexName("ACME", SearchIndexNames.ContactIndex));
    }

    [Fact]
    public void ToSearchModel_TakesTheAccountWhenGivenElseTheContactsOwn()
    {
        var contact = NewContact("1", "Ada", "Lovelace");

        // An Account replaces all three account fields; without one, the contact's own values
        // stay.
        var withAccount = contact.ToSearchModel(new Account { Id = "acc-1", Name = "Analytical Engines", Phone = "0200" });
        var withoutAccount = contact.ToSearchModel();

        Assert.Equal(("acc-1", "Analytical Engines", "0200"), (withAccount.AccountId, withAccount.AccountName, withAccount.AccountPhoneNumber));
        Assert.Equal(("own-account", "Own Ltd", "0100"), (withoutAccount.AccountId, withoutAccount.AccountName, withoutAccount.AccountPhoneNumber));
        Assert.Equal(("1", "Ada", "Lovelace"), (withoutAccount.Id, withoutAccount.FirstName, withoutAccount.LastName));
    }

    [Fact]
    public void ToSearchModel_ParsesConsentsAndAnUnknownOneBecomesOptedOut()
    {
        var gdpr = NewContact("1", "Ada", "Lovelace").ToSearchModel().GdprSettings!;

        Assert.Equal(GdprStatus.OptedIn, gdpr.CallConsent);
        Assert.Equal(GdprStatus.NotRequested, gdpr.SMSConsent);
        // withdrawn names no status, so it is read as OptedOut.
        Assert.Equal(GdprStatus.OptedOut, gdpr.EmailConsent);
    }
}
