/*
 * Endpoint and admin key, bound from the AzureSearchConfiguration configuration section.
 */
namespace CYVITIX.Services.Search.Models;

public class AzureSearchConfiguration
{
    public string Endpoint { get; set; } = string.Empty;
    public string AdminApiKey { get; set; } = string.Empty;
}
