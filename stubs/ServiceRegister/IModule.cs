// Stand-in for the ServiceRegister library, which no package registry serves: only what the search module uses.
namespace ServiceRegister;

/// <summary>Marks a module whose [SingletonService] classes a host registers with RegisterModule.</summary>
public interface IModule
{
}
