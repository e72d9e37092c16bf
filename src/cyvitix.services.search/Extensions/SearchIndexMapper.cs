/*
 * Maps a stored contact into the search index Contact model. Account fields come from a passed
 * account when one is given, and otherwise from the contact's own copies. The consent strings are
 * turned into GdprStatus values.
 */
using CYVITIX.Services.Search.Enums;
using CYVITIX.Services.Search.Models;


namespace CYVITIX.Services.Search.Extensions;

public static class SearchIndexMapper
{
    /// <summary>
    /// The contact's GdprSettings must not be null, or the consent mapping throws. A null
    /// LastModifiedDate becomes the local current time.
    /// </summary>
    public static Contact ToSearchModel(this cyvitix.services.core.Documents.Contact contact, cyvitix.services.core.Documents.Account? account=null)
    {
        var searchResult = new Contact()
        {
            LastModifiedDate = contact.LastModifiedDate ?? DateTime.Now,
            CreatedById = contact.CreatedById,
            CreatedDate = contact.CreatedDate,
            Id = contact.Id,
            RemoteId = contact?.RemoteId ?? string.Empty,
            FirstName = contact?.FirstName,
            LastName = contact?.LastName,
            Email = contact?.Email ?? string.Empty,
            ContactType = contact.ContactType.ToString(),
            PhotoUrl = contact?.PhotoUrl ?? string.Empty,
            IsDeleted = contact.IsDeleted,
            Phone = contact?.Phone ?? string.Empty,
            MobilePhone = contact?.MobilePhone ?? string.Empty,
            LastModifiedbyId = contact?.LastModifiedbyId,
            LastCalledDate = contact?.LastCalledDate,
            Title = contact?.Title,
            JobTitle = contact?.JobTitle,
            Type = contact?.Type,
            

        };
        // A passed account overrides the contact's stored account name, Id and phone. Only this
        // branch turns a null phone into empty text.
        if (account != null)
        {
            searchResult.AccountName = account.Name;
            searchResult.AccountId = account.Id;
            searchResult.AccountPhoneNumber = account.Phone ?? string.Empty;
        }
        else
        {
            searchResult.AccountId = contact.AccountId;
            searchResult.AccountName = contact.AccountName;
            searchResult.AccountPhoneNumber = contact.AccountPhoneNumber;
        }

        searchResult.GdprSettings = new GdprSettings
        {
            CallConsent = ToGdprStatusEnum(contact.GdprSettings!.CallConsent),
            EmailConsent = ToGdprStatusEnum(contact.GdprSettings.EmailConsent),
            SMSConsent = ToGdprStatusEnum(contact.GdprSettings.SMSConsent),
        };
        return searchResult;
    }
    /// <summary>
    /// A null or unrecognised string gives OptedOut. The parse is case-sensitive, so "optedin"
    /// gives OptedOut. A numeric string parses to the member with that value, so "1" gives OptedIn.
    /// </summary>
    private static GdprStatus ToGdprStatusEnum(string gdprStatus)
    {
        if (Enum.TryParse(gdprStatus, out GdprStatus result))
            return result;

        return GdprStatus.OptedOut;
    }
}
