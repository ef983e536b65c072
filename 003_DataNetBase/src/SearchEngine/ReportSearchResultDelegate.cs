/*
 * Internal callback shape that receives one SearchResult and returns nothing.
 */
namespace DataNetBase.SearchEngine
{
    internal delegate void ReportSearchResultDelegate(SearchResult Result);
}
