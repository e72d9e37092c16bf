/*
 * Lists the kinds of activity, which both System.Text.Json and Newtonsoft.Json write as name
 * strings rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CYVITIX.Services.Search.Enums;
using System.Text.Json.Serialization;

[JsonConverter(typeof(JsonStringEnumConverter))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum ActivityType
{
    Call, Schedule, Note, SMS, Email,ConferenceCall
}
