/*
 * Turns call records, emails, notes and SMS records into the flat Activity search document. Each
 * one copies contact, user and consent fields and puts empty text in place of missing strings. A
 * single record gives one Activity. A group of conference call legs gives one Activity for each
 * distinct participant, and every one of those shares the contact, duration, bookmarks and action
 * types gathered across the group. For calls the contact data comes from the record's own
 * ContactDetails. For emails, notes and SMS it comes from a Contact passed in. A missing consent
 * value becomes the NotRequested name as a string.
 */
namespace CYVITIX.Services.Search.Extensions;

using cyvitix.documents.Enums;
using cyvitix.documents.Models.Actions;
using cyvitix.documents.Models.Call;
using cyvitix.services.core.Documents;
using CYVITIX.Services.Search.Enums;
using CYVITIX.Services.Search.Models;
using Contact = cyvitix.services.core.Documents.Contact;
using Email = cyvitix.services.core.Documents.Email;
using Note = cyvitix.services.core.Documents.Note;
using SmsRecord = cyvitix.services.core.Documents.SmsRecord;
using User = cyvitix.services.core.Documents.User;

public static class ActivityExtension
{
    /// <summary>
    /// Returns null for a null record. If no user is passed, the team name fills UserFirstName, so
    /// the activity still shows a name, and the last name and photo become empty. Sentiment is set
    /// only when SentimentAnalysis exists; otherwise it stays null.
    /// </summary>
    public static Activity? ToActivity(this CallRecord? callRecord, User? user = null, Team? team = null)
    {
        if (callRecord == null)
            return null;

        string firstName = callRecord.ContactDetails?.FirstName ?? string.Empty;
        string? lastName = callRecord.ContactDetails?.LastName;
        string? accountName = callRecord.ContactDetails?.AccountName;
        // If several events have the status "completed", the first one in list order gives the
        // duration. With none, the duration becomes 0.
        CallProgressEvent? callProgressEvent = callRecord.CallEvents?.Where(c => c.CallStatus == "completed")?.FirstOrDefault();

        // Bookmarks without a template are dropped and template names are lowercased. A null
        // Bookmarks list gives an empty list, so Content.Bookmarks is never null.
        List<string> bookmarksContents = callRecord?.Bookmarks == null ? new List<string>() : callRecord.Bookmarks!.Where(b => b.BookmarkTemplate != null)
            .Select(b => b.BookmarkTemplate!.Name.ToLowerInvariant()).ToList();
        // ContactType falls back to Personal when the record has no ContactDetails. The three
        // consent fields each fall back on their own, so a contact with only CallConsent set still
        // gets NotRequested for email and SMS.
        return new Activity
        {
            Id = callRecord.Id,
            UserId = callRecord.UserId,
            TeamId = callRecord.TeamId,
            Type = System.Enum.GetName(ActivityType.Call),
            ContactId = callRecord.ContactDetails?.Id ?? string.Empty,
            ContactFirstName = firstName,
            ContactLastName = lastName ?? string.Empty,
            ContactAccountName = accountName ?? string.Empty,
            ContactAccountId = callRecord.ContactDetails?.AccountId ?? string.Empty,
            ContactType = System.Enum.GetName(callRecord.ContactDetails?.ContactType ?? ContactType.Personal),
            ContactEmail = callRecord.ContactDetails?.Email ?? string.Empty,
            ContactMobilePhone = callRecord.ContactDetails?.MobilePhone ?? string.Empty,
            ContactPhone = callRecord.ContactDetails?.Phone ?? string.Empty,
            ContactTitle = callRecord.ContactDetails?.Title ?? string.Empty,
            CallConsent = callRecord.ContactDetails?.GdprSettings?.CallConsent ?? $"{GDPRStatus.NotRequested}",
            EmailConsent = callRecord.ContactDetails?.GdprSettings?.EmailConsent ?? $"{GDPRStatus.NotRequested}",
            SMSConsent = callRecord.ContactDetails?.GdprSettings?.SMSConsent ?? $"{GDPRStatus.NotRequested}",
            CreatedDate = callRecord.CreatedDate,
            UserFirstName = user?.FirstName ?? team?.Name ?? string.Empty,
            UserLastName = user?.LastName ?? string.Empty,
            UserPhotoUrl = user?.PhotoDetails?.PhotoUrl ?? string.Empty,
            CustomerPhone = callRecord.CustomerPhone ?? string.Empty,
            CallOutcome = callRecord.CallOutcome,
            Content = new ActivityDetails
            {
                Bookmarks = bookmarksContents,
                Status = callRecord.Status,
                CallDirection = callRecord.CallDirection,
                CallMedium = callRecord.CallMedium,
                CallDuration = callProgressEvent?.CallDuration ?? 0,
                Sentiment = callRecord.SentimentAnalysis != null
                    ? CalculateSentiment(callRecord.SentimentAnalysis.Score)
                    : null,
                ActionTypes = callRecord.ActionItems != null
                    ? callRecord.ActionItems.Select(a => a.ActionType).ToList()
                    : new List<string>(),
                CallWasForwarded = callRecord.CallWasForwarded,
                CallWasDiverted = callRecord.CallWasDiverted,
                CampaignId = callRecord.CampaignId,
                CampaignName = callRecord.CampaignName,
                CampaignColor = callRecord.CampaignColor,
                CallRecordWrapUpStatus = callRecord.CallRecordWrapUpStatus.ToString()
            }
        };
    }

    /// <summary>
    /// Returns null when the sequence is null or empty. The latest-created leg is the primary and
    /// supplies contact, status, campaign and timing data. The earliest-created leg supplies only
    /// the Id prefix. Each activity Id is that earliest leg's Id joined with the user Id, so "c1"
    /// and "u7" give "c1u7", which keeps participants' entries apart.
    /// </summary>
    public static List<Activity>? ToConferenceActivity(
        this IEnumerable<CallRecord> callRecords,
        IEnumerable<User> usersInConference)
    {
        if (callRecords == null) return null;
        // OrderBy is stable, so when legs share a CreatedDate, the one that comes later in input
        // order is the primary.
        var primaryCallRecord = callRecords.OrderBy(c => c.CreatedDate).LastOrDefault();
        if (primaryCallRecord == null) return null;

        var firstName = primaryCallRecord.ContactDetails?.FirstName ?? string.Empty;
        var lastName = primaryCallRecord.ContactDetails?.LastName;
        var accountName = primaryCallRecord.ContactDetails?.AccountName;
        var conferenceEndTimestamp = primaryCallRecord?.ConferenceCallEvents?.FirstOrDefault(c => c.StatusCallbackEvent == "conference-end")?.Timestamp;
        var conferenceStartTimestamp = primaryCallRecord?.ConferenceCallEvents?.FirstOrDefault(c => c.SequenceNumber == 1)?.Timestamp;
        // The duration runs from the "conference-end" event to the event with sequence number 1,
        // and both timestamp strings go through DateTime.Parse. So 10:00:00 to 10:02:30 gives 150
        // seconds. If either event is missing, the duration is zero. A timestamp that cannot be
        // parsed throws FormatException.
        TimeSpan callDuration = conferenceEndTimestamp != null && conferenceStartTimestamp != null
            ? (DateTime.Parse(conferenceEndTimestamp) - DateTime.Parse(conferenceStartTimestamp))
            : TimeSpan.Zero;

        // This is the earliest-created leg, used only to build each activity's Id.
        var callRecord = callRecords?.OrderBy(c => c.CreatedDate).FirstOrDefault();
        if (callRecord == null || primaryCallRecord == null) return null;
        // Every leg Id is kept in input order, so the single conference activity links back to all
        // its call records.
        var callRecordIds = callRecords.Select(c => c.Id).ToList();
        // Bookmarks from all legs are pooled and lowercased, and duplicate names across legs are
        // kept.
        var bookmarksContents = callRecords?.Where(c => c.Bookmarks != null).SelectMany(c => c.Bookmarks).Where(b => b.BookmarkTemplate != null)
            .Select(b => b.BookmarkTemplate!.Name.ToLowerInvariant()).ToList();

        // Action types are lowercased here, while the single-call ToActivity keeps their original
        // case.
        var actionContent = callRecords?.Where(c => c.ActionItems != null).SelectMany(c => c.ActionItems).Select(b => b.ActionType.ToLowerInvariant()).ToList();
        // DistinctBy keeps the first user for each Id, so a participant who appears twice gets
        // only one activity. This same list is attached to every activity as UserDetails.
        var users = usersInConference.DistinctBy(usr=>usr.Id).Select(c => new UserInfo
        {
            UserId = c.Id,
            DisplayName = c.DisplayName,
            PhotoUrl = c.PhotoDetails?.PhotoUrl ?? string.Empty
        }).ToList();

        var activities = new List<Activity>();
        foreach (var user in users)
        {
            // UserInfo holds only the display name and photo, so the full user is looked up again
            // by Id to get the first and last names.
            var userDetails = usersInConference.FirstOrDefault(c => c.Id == user.UserId);
            // CallDuration is the total seconds passed through Convert.ToInt32, which rounds
            // halves to even, so 150.5 seconds gives 150. TeamId is not set for conference
            // activities.
            activities.Add(new Activity
            {
                Id = callRecord.Id + user.UserId,
                UserId = user.UserId,
                Type = System.Enum.GetName(ActivityType.ConferenceCall),
                ContactId = primaryCallRecord.ContactDetails?.Id ?? string.Empty,
                ContactFirstName = firstName,
                ContactLastName = lastName ?? string.Empty,
                ContactAccountName = accountName ?? string.Empty,
                ContactAccountId = primaryCallRecord.ContactDetails?.AccountId ?? string.Empty,
                ContactType = System.Enum.GetName(primaryCallRecord.ContactDetails?.ContactType ?? ContactType.Personal),
                ContactEmail = primaryCallRecord.ContactDetails?.Email ?? string.Empty,
                ContactMobilePhone = primaryCallRecord.ContactDetails?.MobilePhone ?? string.Empty,
                ContactPhone = primaryCallRecord.ContactDetails?.Phone ?? string.Empty,
                ContactTitle = primaryCallRecord.ContactDetails?.Title ?? string.Empty,
                CallConsent = primaryCallRecord.ContactDetails?.GdprSettings?.CallConsent ?? $"{GDPRStatus.NotRequested}",
                EmailConsent = primaryCallRecord.ContactDetails?.GdprSettings?.EmailConsent ?? $"{GDPRStatus.NotRequested}",
                SMSConsent = primaryCallRecord.ContactDetails?.GdprSettings?.SMSConsent ?? $"{GDPRStatus.NotRequested}",
                CreatedDate = primaryCallRecord.CreatedDate,
                UserFirstName = userDetails?.FirstName ?? string.Empty,
                UserLastName = userDetails?.LastName ?? string.Empty,
                UserPhotoUrl = userDetails?.PhotoDetails?.PhotoUrl ?? string.Empty,
                CustomerPhone = primaryCallRecord.CustomerPhone,
                CallOutcome = primaryCallRecord.CallOutcome,
                Content = new ActivityDetails
                {
                    Bookmarks = bookmarksContents ?? new List<string>(),
                    Status = primaryCallRecord.Status,
                    CallDirection = primaryCallRecord.CallDirection,
                    CallDuration = Convert.ToInt32(callDuration.TotalSeconds),
                    ActionTypes = actionContent ?? new List<string>(),
                    CallForwardChainReference = primaryCallRecord.CallForwardChainReference,
                    CallRecordIds = callRecordIds,
                    IsConference = true,
                    UserDetails = users,
                    CampaignId = primaryCallRecord.CampaignId,
                    CampaignName = primaryCallRecord.CampaignName,
                    CampaignColor = primaryCallRecord.CampaignColor,
                    CallRecordWrapUpStatus = primaryCallRecord.CallRecordWrapUpStatus.ToString()
                }
            });
        }


        // Returns an empty list, not null, when usersInConference holds no users.
        return activities;
    }

    /// <summary>
    /// Returns null for a null email. Direction is set to Incoming for every email. The recipient
    /// lists take the keys of the To, Cc and Bcc dictionaries, and a null dictionary gives an empty
    /// list.
    /// </summary>
    public static Activity? ToActivity(this Email? email, Contact? contact = null, User? user = null)
    {
        if (email == null)
            return null;

        return new Activity
        {
            Id = email.Id,
            UserId = email.UserId,
            TeamId = email.TeamId,
            Type = System.Enum.GetName(ActivityType.Email),
            ContactId = contact?.Id ?? string.Empty,
            ContactFirstName = contact?.FirstName ?? string.Empty,
            ContactLastName = contact?.LastName ?? string.Empty,
            ContactAccountName = contact?.AccountName ?? string.Empty,
            ContactAccountId = contact?.AccountId ?? string.Empty,
            ContactType = System.Enum.GetName(contact?.ContactType ?? ContactType.Personal),
            ContactEmail = contact?.Email ?? string.Empty,
            ContactMobilePhone = contact?.MobilePhone ?? string.Empty,
            ContactPhone = contact?.Phone ?? string.Empty,
            ContactTitle = contact?.Title ?? string.Empty,
            CallConsent = contact?.GdprSettings?.CallConsent ?? $"{GDPRStatus.NotRequested}",
            EmailConsent = contact?.GdprSettings?.EmailConsent ?? $"{GDPRStatus.NotRequested}",
            SMSConsent = contact?.GdprSettings?.SMSConsent ?? $"{GDPRStatus.NotRequested}",
            CreatedDate = email.CreatedDate,
            UserFirstName = user?.FirstName ?? string.Empty,
            UserLastName = user?.LastName ?? string.Empty,
            UserPhotoUrl = user?.PhotoDetails?.PhotoUrl ?? string.Empty,
            Content = new ActivityDetails
            {
                Direction = System.Enum.GetName(EmailDirection.Incoming),
                Subject = email.Subject,
                Recipients = email.ToAddress != null ? new List<string>(email.ToAddress.Keys) : new List<string>(),
                RecipientsBcc = email.ToBcc != null ? new List<string>(email.ToBcc.Keys) : new List<string>(),
                RecipientsCc = email.ToCc != null ? new List<string>(email.ToCc.Keys) : new List<string>()
            }
        };
    }

    /// <summary>
    /// Returns null for a null note. ContactId comes from the note itself, so it is filled even
    /// when no contact is passed. UserId is the note's author. The activity has no TeamId and no
    /// Content.
    /// </summary>
    public static Activity? ToActivity(this Note? note, Contact? contact = null, User? user = null)
    {
        if (note == null)
            return null;

        return new Activity
        {
            Id = note.Id,
            UserId = note.AuthorUserId,
            Type = System.Enum.GetName(ActivityType.Note),
            ContactId = note.ContactId,
            ContactFirstName = contact?.FirstName ?? string.Empty,
            ContactLastName = contact?.LastName ?? string.Empty,
            ContactAccountName = contact?.AccountName ?? string.Empty,
            ContactAccountId = contact?.AccountId ?? string.Empty,
            ContactType = System.Enum.GetName(contact?.ContactType ?? ContactType.Personal),
            ContactEmail = contact?.Email ?? string.Empty,
            ContactMobilePhone = contact?.MobilePhone ?? string.Empty,
            ContactPhone = contact?.Phone ?? string.Empty,
            ContactTitle = contact?.Title ?? string.Empty,
            CallConsent = contact?.GdprSettings?.CallConsent ?? $"{GDPRStatus.NotRequested}",
            EmailConsent = contact?.GdprSettings?.EmailConsent ?? $"{GDPRStatus.NotRequested}",
            SMSConsent = contact?.GdprSettings?.SMSConsent ?? $"{GDPRStatus.NotRequested}",
            CreatedDate = note.CreatedDate,
            UserFirstName = user?.FirstName ?? string.Empty,
            UserLastName = user?.LastName ?? string.Empty,
            UserPhotoUrl = user?.PhotoDetails?.PhotoUrl ?? string.Empty
        };
    }

    /// <summary>
    /// Returns null for a null record. Content carries only the message text, and the contact
    /// fields depend on the Contact passed in.
    /// </summary>
    public static Activity? ToActivity(this SmsRecord? sms, Contact? contact = null, User? user = null)
    {
        if (sms == null)
            return null;

        return new Activity
        {
            Id = sms.Id,
            UserId = sms.UserId,
            TeamId = sms.TeamId,
            Type = System.Enum.GetName(ActivityType.SMS),
            ContactId = contact?.Id ?? string.Empty,
            ContactFirstName = contact?.FirstName ?? string.Empty,
            ContactLastName = contact?.LastName ?? string.Empty,
            ContactAccountName = contact?.AccountName ?? string.Empty,
            ContactAccountId = contact?.AccountId ?? string.Empty,
            ContactType = System.Enum.GetName(contact?.ContactType ?? ContactType.Personal),
            ContactEmail = contact?.Email ?? string.Empty,
            ContactMobilePhone = contact?.MobilePhone ?? string.Empty,
            ContactPhone = contact?.Phone ?? string.Empty,
            ContactTitle = contact?.Title ?? string.Empty,
            CallConsent = contact?.GdprSettings?.CallConsent ?? $"{GDPRStatus.NotRequested}",
            EmailConsent = contact?.GdprSettings?.EmailConsent ?? $"{GDPRStatus.NotRequested}",
            SMSConsent = contact?.GdprSettings?.SMSConsent ?? $"{GDPRStatus.NotRequested}",
            CreatedDate = sms.CreatedDate,
            UserFirstName = user?.FirstName ?? string.Empty,
            UserLastName = user?.LastName ?? string.Empty,
            UserPhotoUrl = user?.PhotoDetails?.PhotoUrl ?? string.Empty,
            Content = new ActivityDetails
            {
                Message = sms.Message
            }
        };
    }

    /// <summary>
    /// A score below 0.4 is Negative, a score from 0.4 up to below 0.6 is Neutral, and a score of
    /// 0.6 or more is Positive. So 0.55 gives Neutral and 0.6 gives Positive.
    /// </summary>
    private static string CalculateSentiment(double sentimentScore)
    {
        if (sentimentScore < 0.4)
            return "Negative";
        if (sentimentScore < 0.6)
            return "Neutral";
        return "Positive";
    }

    /// <summary>
    /// Only for Personal contacts, this replaces the stored first name with a number from the first
    /// call event. It uses From for inbound calls and To for outbound calls. Other contact types
    /// keep the stored first name.
    /// </summary>
    private static string ResolveFirstname(CallRecord? callRecord)
    {
        var firstName = callRecord?.ContactDetails?.FirstName ?? string.Empty;
        if (callRecord?.ContactDetails?.ContactType == ContactType.Personal)
        {
            var callProgressEvents = callRecord.CallEvents?.FirstOrDefault();
            // CallDirection is a string, so it is compared with the enum member's name.
            if (callRecord.CallDirection == System.Enum.GetName(CallType.Inbound))
                firstName = callProgressEvents?.From ?? string.Empty;
            if (callRecord.CallDirection == System.Enum.GetName(CallType.Outbound))
                firstName = callProgressEvents?.To ?? string.Empty;

            // The ?? only skips a null MobilePhone. An empty MobilePhone is returned as it is,
            // without trying Phone.
            if (string.IsNullOrEmpty(firstName)) firstName = callRecord.ContactDetails?.MobilePhone ?? callRecord.ContactDetails?.Phone ?? string.Empty;
        }

        return firstName;
    }
}
