/*
 * Wrap-up states of a call record; ToActivity keeps the state's name as text.
 */
namespace cyvitix.documents.Enums;

public enum CallRecordWrapUpStatus
{
    None, Pending, Completed
}
