/*
 * Connects search clients to one server. Clients add handlers to SearchForEvent, and the server
 * registers a result delegate and a done delegate. InvokeSearch runs all client handlers one after
 * another on a thread pool thread, then calls DoneSearching from the completion callback.
 * ReportSearchResult is only stored here, for others to call.
 */
using System;
using System.Linq;

namespace DataNetBase.SearchEngine
{
	class Search
	{
		public event SearchForDelegate SearchForEvent; //client
		public ReportSearchResultDelegate ReportSearchResult; //server
		public DoneSearchingDelegate DoneSearching; //server


		public int NumberOfSubscribers
		{
			get
			{
				if (SearchForEvent == null)
				{
					return 0;
				}

				// Counts each added handler, so subscribing the same method twice counts twice.
				return SearchForEvent.GetInvocationList().Count();
			}
		}

		///<summary>
		/// Subscribe client to search requests.
		///</summary>
		public void SubscribeClient(SearchForDelegate SearchFor)
		{
			SearchForEvent += new SearchForDelegate(SearchFor);
		}

		///<summary>
		/// Subscribe server delegates that receive search results and the end of searching.
		///</summary>
		public void SubscribeServer(ReportSearchResultDelegate ReportSearchResult, DoneSearchingDelegate DoneSearching)
		{
			// Assignment replaces any server delegates set earlier, so only one server is kept.
			this.ReportSearchResult = new ReportSearchResultDelegate(ReportSearchResult);
			this.DoneSearching = new DoneSearchingDelegate(DoneSearching);
		}

		public void InvokeSearch(String SearchString, String SearchCode)
		{
			// With no clients nothing runs, and DoneSearching is not called.
			if (SearchForEvent != null)
			{
				AsyncSearchFor = new SearchForDelegate(AsyncInvokeSearch);
				IAsyncResult res = AsyncSearchFor.BeginInvoke(SearchString, SearchCode, new AsyncCallback(OnSearchFinished), null);
			}
		}

		SearchForDelegate AsyncSearchFor;

		private void OnSearchFinished(IAsyncResult result)
		{
			if (DoneSearching != null) DoneSearching();
		}

		void AsyncInvokeSearch(String SearchString, String SearchCode)
		{
			// Invokes every client handler in subscription order on the worker thread; if one
			// throws, the later ones are skipped.
			SearchForEvent(SearchString, SearchCode);
		}
	}
}
