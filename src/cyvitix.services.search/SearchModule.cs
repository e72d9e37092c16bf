/*
 * Empty module class that registers this search library with ServiceRegister.
 */
using ServiceRegister;

namespace CYVITIX.Services.Search
{
    public class SearchModule : IModule
    {
        public SearchModule()
        {

        }
    }
}
