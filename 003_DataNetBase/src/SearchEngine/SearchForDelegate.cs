/*
 * Internal callback taking the text to search for plus a separate code string.
 */
namespace DataNetBase.SearchEngine
{
    internal delegate void SearchForDelegate(string SearchString,string SearchCode);
}
