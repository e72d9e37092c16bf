/*
 * Contact consent states, which both System.Text.Json and Newtonsoft.Json write as name strings
 * rather than numbers.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CYVITIX.Services.Search.Enums;

[System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum GdprStatus
{
    NotRequested,OptedIn,OptedOut
}
