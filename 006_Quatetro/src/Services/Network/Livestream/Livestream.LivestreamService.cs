/*
 * Marks a livestream teaser as viewed. MarkLivestream awaits SendMarkRequest, which builds a Get
 * request for the id with the request builder. It waits on a worker thread for the REST client's
 * success or error callback, then returns the ChangeResult or rethrows the error.
 */
using System;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;



namespace Quatetro.Services.Network.Livestream
{
	public class LivestreamService : OnlineDataService<DummyEntity>, ILivestreamService
	{
		const string BASE_URL = "/news/mark-livestream-teaser-as-viewed";

		public LivestreamService (IMvxJsonRestClient restClient, IRequestBuilderService builder)
			: base(restClient, builder)
		{
		}

		public async System.Threading.Tasks.Task<ChangeResult> MarkLivestream (int id)
		{
			return await SendMarkRequest(id);
		}

		public string ResourcePath (int id)
		{
			// For example, id 42 gives "/news/mark-livestream-teaser-as-viewed/?id=42".
			return $"/news/mark-livestream-teaser-as-viewed/?id={id}";
		}

		System.Threading.Tasks.Task<ChangeResult> SendMarkRequest (int id)
		{
			return System.Threading.Tasks.Task.Run(() =>
			{
				// Blocks the worker thread until one of the two callbacks sets the event.
				var resetEvent = new System.Threading.AutoResetEvent(false);
				Exception task_ex = null;
				ChangeResult task_result = null;

				m_RestClient.MakeRequestFor<ChangeResult>(m_RequestBuilder.Get(id, this), response =>
				{
					task_result = response.Result;
					resetEvent.Set();
				},
				ex =>
				{
					task_ex = ex;
					resetEvent.Set();
				});

				resetEvent.WaitOne();

				if (task_ex != null)
					throw task_ex;

				return task_result;
			});
		}
	}

}
