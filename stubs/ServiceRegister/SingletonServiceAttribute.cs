// Stand-in for the ServiceRegister library, which no package registry serves: only what the search module uses.
namespace ServiceRegister;

[AttributeUsage(AttributeTargets.Class)]
public class SingletonServiceAttribute : Attribute
{
}
