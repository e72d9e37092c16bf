/*
 * Direction of an email, Incoming or Outgoing, numbered 0 and 1.
 */
namespace cyvitix.documents.Enums;

public enum EmailDirection
{
    Incoming, Outgoing
}
