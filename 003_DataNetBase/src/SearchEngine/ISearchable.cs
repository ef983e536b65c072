using System;

namespace DataNetBase.SearchEngine
{
    internal interface ISearchable
    {
        /// <summary>
        /// Executed by search engine
        /// </summary>
        /// <param name="SearchString">String to search for</param>
        void SearchFor(string SearchString);

        /// <summary>
        /// Execute at serch finish
        /// </summary>
        void DoneSearching(); 

        /// <summary>
        /// Called with each match the search engine finds.
        /// </summary>
        void ReportSearchResult(SearchResult Result); 
    }
}
