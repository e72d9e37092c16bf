/*
 * Pairs an array of search hits with an optional total match count from the search service.
 */
namespace CYVITIX.Services.Search.Models
{
    public class SearchResult<T>
    {
        public SearchResult(T[] items, long? totalCount)
        {
            Results = items;
            TotalCount = totalCount;
        }

        public T[] Results { get; set; }
        public long? TotalCount { get; set; }
    }
}
