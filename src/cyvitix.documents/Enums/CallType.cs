/*
 * Two call kinds, Inbound and Outbound, numbered 0 and 1 by default.
 */
namespace cyvitix.documents.Enums;

public enum CallType
{
    Inbound, Outbound
}
