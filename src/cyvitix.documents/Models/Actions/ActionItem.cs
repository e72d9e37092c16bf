/*
 * An action item of a call record, carried only by its ActionType text.
 */
namespace cyvitix.documents.Models.Actions;

public class ActionItem
{
    public string ActionType { get; set; } = string.Empty;
}
