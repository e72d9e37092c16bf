/*
 * Personal or business kind of a core contact; the search Contact holds ContactType as a string.
 */
namespace cyvitix.documents.Enums;

public enum ContactType
{
    Personal, Business
}
