/*
 * Internal callback type with no parameters and no result, named for a clicked search result.
 */
namespace DataNetBase.SearchEngine
{
    internal delegate void SearchResultClickedDelegate();
}
