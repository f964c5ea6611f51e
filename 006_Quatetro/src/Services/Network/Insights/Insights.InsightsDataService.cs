/*
 * Batches profile-visit tracking before sending it. QueueTrackVisit adds each distinct (profile
 * id, type) pair to a shared list and starts a timer. The timer runs ProcessTrackingQueue, which
 * posts up to ten of the oldest entries as one InsightsObject. It removes them from the list only
 * when the server answers without error. A failure is passed to HandleException and the entries
 * stay queued for the next run. PostQueuedObjects turns the callback-based REST client into an
 * awaitable Task.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using System.Collections.Generic;
using Quatetro.Utils;
using System.Linq;
using Echo.Services.Network.QueryData;

namespace Quatetro.Services.Network.Insights
{
	public class InsightsDataService : OnlineDataService<InsightsObject>, IInsightsDataService
	{
		/// <summary>
		/// Caps each batch: with 23 queued entries, one run sends entries 0–9 and leaves 13.
		/// </summary>
		const int PER_REQUEST = 10;
		/// <summary>
		/// Seconds, turned into the timer's TimeSpan in the constructor.
		/// </summary>
		const int TIMER_INTERVAL = 20;

		readonly Timer m_Timer;
		/// <summary>
		/// Created on the first QueueTrackVisit call and shared by the queuing call and the timer
		/// handler.
		/// </summary>
		List<InsightsObject.InsightsTrackingObject> m_ViewsQueue;

		public InsightsDataService (IMvxJsonRestClient restClient, IRequestBuilderService builder)
			: base(restClient, builder)
		{
			m_Timer = new Timer(TimeSpan.FromSeconds(TIMER_INTERVAL), ProcessTrackingQueue);
		}

		public void QueueTrackVisit(int profileId, InsightsObject.ProfileType profileType)
		{
			if (m_ViewsQueue == null)
				m_ViewsQueue = new List<InsightsObject.InsightsTrackingObject>();

			// A profile that is already waiting is not queued twice. After its batch is sent and
			// removed, it can be queued again.
			if (m_ViewsQueue.Where(x => x.ID == profileId && x.Type == profileType).Any())
				return;

			m_ViewsQueue.Add(new InsightsObject.InsightsTrackingObject { ID = profileId, Type =  profileType});
			// Started on every add. A run that finds the list empty stops the timer.
			m_Timer.Start();
		}

		private async void ProcessTrackingQueue()
		{
			//take 10 next to transmit
			var queue = m_ViewsQueue.GetRange(0, Math.Min(m_ViewsQueue.Count, PER_REQUEST));

			if (queue.Count == 0)
			{
				m_Timer.Stop();
				return;
			}

			try
			{
				var stats = new InsightsObject()
				{
					Views = queue
				};

				var update = await PostQueuedObjects(stats);

				if (update.IsError)
				{
					// Throwing sends an error result to the same catch as a transport failure, so
					// the batch stays at the front of the queue.
					throw new Exception("error, visits not tracked");
				}
				else
				{
					// The sent entries are still at the front: new visits are appended to the end.
					m_ViewsQueue.RemoveRange(0, queue.Count);
				}
			}
			catch (Exception ex)
			{
				// Hmpf! something went wrong, just log it
				HandleException(ex, true);
			}
		}

		private Task<Echo.Services.Network.ChangeData.ChangeResult> PostQueuedObjects (InsightsObject insights)
		{
			return Task.Run(() =>
			{
				// The worker thread blocks until the success or error callback signals. Then it
				// rethrows the captured exception or returns the result.
				var resetEvent = new System.Threading.AutoResetEvent(false);
				Exception task_ex = null;
				ChangeResult task_result = null;

				m_RestClient.MakeRequestFor<ChangeResult>(m_RequestBuilder.Create(this, insights), response =>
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

		public string CreatePath ()
		{
			return "insights/track";
		}
	}
}
