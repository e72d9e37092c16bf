/*
 * A contact as stored. ToSearchModel copies it into the search Contact and parses the consent
 * texts of GdprSettings into status values, so an unknown text such as withdrawn becomes OptedOut.
 */
using cyvitix.documents.Enums;
using CYVITIX.Documents.Models;

namespace cyvitix.services.core.Documents;

public class Contact
{
    public string? Id { get; set; }
    public string? CreatedById { get; set; }
    public string? RemoteId { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? PhotoUrl { get; set; }
    public string? Phone { get; set; }
    public string? MobilePhone { get; set; }
    public string? LastModifiedbyId { get; set; }
    public string? Title { get; set; }
    public string? JobTitle { get; set; }
    public string? Type { get; set; }
    /// <summary>
    /// These three account fields are kept only when ToSearchModel is given no Account.
    /// </summary>
    public string? AccountId { get; set; }
    public string? AccountName { get; set; }
    public string? AccountPhoneNumber { get; set; }
    public ContactType ContactType { get; set; }
    public GdprSettings? GdprSettings { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? LastModifiedDate { get; set; }
    public DateTime? LastCalledDate { get; set; }
    public bool IsDeleted { get; set; }
}
