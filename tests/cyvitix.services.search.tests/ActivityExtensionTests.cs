/*
 * Checks how call records, emails, notes and SMS records become search Activity documents, and how
 * conference call records plus users become one activity per user. The tests assert the copied
 * fields, the Content details and the fallbacks for missing data.
 */
using CYVITIX.Services.Search.Extensions;
using cyvitix.documents.Enums;
using cyvitix.documents.Models.Call;
using cyvitix.services.core.Documents;

namespace CYVITIX.Services.Search.Tests;

public class ActivityExtensionTests
{
    [Fact]
    public void CallToActivity_TakesTheCompletedDurationLowerCasedBookmarksAndTheTeamWithoutAUser()
    {
        // Only the completed event's duration, 42, may win over the ringing 5. The second bookmark
        // has no template, so one bookmark name is expected.
        var callRecord = new CallRecord
        {
            Id = "call-1",
            CallEvents = new() { new CallProgressEvent { CallStatus = "ringing", CallDuration = 5 }, new CallProgressEvent { CallStatus = "completed", CallDuration = 42 } },
            Bookmarks = new() { new Bookmark { BookmarkTemplate = new BookmarkTemplate { Name = "Follow Up" } }, new Bookmark() },
            CallRecordWrapUpStatus = CallRecordWrapUpStatus.Completed
        };

        // No user is passed, so the team's Name is expected in UserFirstName.
        var activity = callRecord.ToActivity(team: new Team { Name = "Sales" })!;

        Assert.Equal(("call-1", "Call", "Sales"), (activity.Id, activity.Type, activity.UserFirstName));
        Assert.Equal(42, activity.Content!.CallDuration);
        Assert.Equal(new[] { "follow up" }, activity.Content.Bookmarks);
        Assert.Equal("Completed", activity.Content.CallRecordWrapUpStatus);
        // A null record must give a null activity, not an exception.
        Assert.Null(((CallRecord?)null).ToActivity());
    }

    /// <summary>
    /// Band edges: 0.4 starts Neutral and 0.6 starts Positive, so 0.39 is Negative and 0.59 is
    /// still Neutral; without an analysis Sentiment stays null.
    /// </summary>
    [Theory]
    [InlineData(0.39, "Negative")]
    [InlineData(0.4, "Neutral")]
    [InlineData(0.59, "Neutral")]
    [InlineData(0.6, "Positive")]
    [InlineData(null, null)]
    public void CallToActivity_BandsTheSentimentScore(double? score, string? sentiment)
    {
        var callRecord = new CallRecord { SentimentAnalysis = score == null ? null : new SentimentAnalysis { Score = score.Value } };

        Assert.Equal(sentiment, callRecord.ToActivity()!.Content!.Sentiment);
    }

    [Fact]
    public void ToConferenceActivity_GivesOneActivityPerUserTimedFromTheLatestRecord()
    {
        var start = new DateTime(2026, 1, 5, 10, 0, 0);
        // The later-created record comes first in the array, so array order and creation order
        // differ here.
        var callRecords = new[]
        {
            new CallRecord { Id = "late", CreatedDate = start.AddMinutes(1), ContactDetails = new Contact { Id = "c-2", FirstName = "Grace" },
                ConferenceCallEvents = new()
                {
                    new ConferenceCallEvent { SequenceNumber = 1, Timestamp = start.ToString("O") },
                    new ConferenceCallEvent { SequenceNumber = 7, StatusCallbackEvent = "conference-end", Timestamp = start.AddSeconds(150).ToString("O") }
                } },
            new CallRecord { Id = "early", CreatedDate = start, ContactDetails = new Contact { Id = "c-1", FirstName = "Alan" } }
        };
        // u1 appears twice, first with the name Uma; only two activities are expected, and the u1
        // activity keeps Uma.
        var users = new[] { new User { Id = "u1", FirstName = "Uma" }, new User { Id = "u1" }, new User { Id = "u2" } };

        var activities = callRecords.ToConferenceActivity(users)!;

        Assert.Equal(new[] { "earlyu1", "earlyu2" }, activities.Select(a => a.Id));
        // 150 is the gap between the late record's two event timestamps, 10:00:00 and 10:02:30;
        // the contact also comes from that record.
        Assert.All(activities, a => Assert.Equal(("c-2", "Grace", "ConferenceCall", 150, true), (a.ContactId, a.ContactFirstName, a.Type, a.Content!.CallDuration, a.Content.IsConference)));
        Assert.Equal("Uma", activities[0].UserFirstName);
    }

    [Fact]
    public void EmailNoteAndSmsToActivity_TakeTheirContentAndNoContactGivesConsentsNotRequested()
    {
        // Recipients are the dictionary keys, not the display names, and the missing ToBcc must
        // give an empty list.
        var email = new Email { Id = "e1", ToAddress = new() { ["to@example.com"] = "To" }, ToCc = new() { ["cc@example.com"] = "Cc" } }.ToActivity()!;
        var note = new Note { Id = "n1", ContactId = "c-1" }.ToActivity()!;
        var sms = new SmsRecord { Id = "s1", Message = "Call me back" }.ToActivity()!;

        Assert.Equal(("Email", "Note", "SMS"), (email.Type, note.Type, sms.Type));
        Assert.Equal(new[] { "to@example.com" }, email.Content!.Recipients);
        Assert.Equal(new[] { "cc@example.com" }, email.Content.RecipientsCc);
        Assert.Empty(email.Content.RecipientsBcc!);
        Assert.Equal("c-1", note.ContactId);
        Assert.Equal("Call me back", sms.Content!.Message);
        // None of these has contact details, so every consent falls back to NotRequested.
        Assert.All(new[] { email, note, sms }, a => Assert.Equal(("NotRequested", "NotRequested", "NotRequested"), (a.CallConsent, a.EmailConsent, a.SMSConsent)));
    }
}
