using System;
using System.Net;
using System.Threading;
using Echo.Contracts;
using Echo.Exceptions;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Logging;
using MvvmCross.Plugin.Network.Rest;
using Newtonsoft.Json;
using Echo.Entities;
using Echo.Services.Reporter;
using Echo.Services.Reporter.Handler;

namespace Echo.Services.Network 
{
	/// <summary>
	/// Base for services that send a ChangeBase to the REST service and apply it locally. Requests
	/// go out only when CanRequest is true and the concrete class implements INetworkable.
	/// </summary>
	public abstract class OnlineDataService<EntityDataT> : IOnlineDataService<EntityDataT>
		where EntityDataT : EntityAbstract, new()
    {
		protected const string m_ErrMsg_WebException = "WebException - Request failed; Internet not available!";
		protected const string m_ErrMsg_JsonReaderException = "JsonReaderException; Internetconnection broken or request incomplete!";
		protected IMvxJsonRestClient m_RestClient;
		protected IRequestBuilderService m_RequestBuilder;
		protected IReporterService m_Reporter;

		/// <summary>
		/// Does the server change and retrieve requests used?
		/// </summary>
		public bool CanRequest { get; set; } = true;

		/// <summary>
		/// If previous called request throws an exception should the exception be handled by the handleException function?
		/// </summary>
		public bool HandleExceptions { get; set; } = true;

		public IReporterService Reporter
		{
			get
			{
				// Resolved from the IoC container once on first access, then reused.
				m_Reporter = m_Reporter ?? Mvx.IoCProvider.Resolve<IReporterService>();
				return m_Reporter;
			}
		}

		public OnlineDataService(IMvxJsonRestClient restClient, IRequestBuilderService builder)
		{
			m_RestClient = restClient;
			m_RequestBuilder = builder;
		}

		protected virtual void ProcessingChangeResult(ChangeBase<EntityDataT> ChangeData, bool IgnoreRepository = false)
		{
			// This function should be used to process the change result
		}

		protected void Change<ResultT>(ChangeBase<EntityDataT> ChangeData, Action<ResultT> success, Action<Exception> error, bool IgnoreRequest = false, bool IgnoreRepository = false) where ResultT : class
		{
			try
			{
				// Runs before the request is built, on both the online and the local-only path.
				ChangeData.HandleChildDependencies();

				var DoRequest = ShouldRequest();

				// Local-only path when IgnoreRequest is set or ShouldRequest is false; otherwise
				// the server response decides whether ProcessingChangeResult runs.
				if (!IgnoreRequest & DoRequest)
				{
					var RestRequest = ChangeData.BuildRestRequest(m_RequestBuilder);

					// REPORTING: StartOnline
					Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarting(RestRequest, IgnoreRequest, DoRequest);
					
					m_RestClient.MakeRequestFor<ResultT>(RestRequest, (response) =>
					{
                        // REPORTING: FinishOnline
                        Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(response, null);
							
						// A null result skips local processing, but success is still called with
						// null.
						if (response.Result != null)
						{
							ProcessingChangeResult(ChangeData, IgnoreRepository);
						}

						// NetworkRequestFinishing and NetworkRequestFinished bracket this
						// callback, so the reporter also covers the time spent in the caller's
						// handler.
						success(response.Result);

						// REPORTING: FinishOnline
						Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(response, null);
					

					}, request_ex =>
					{
						// REPORTING: FinishOnline
						Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(null, request_ex);
							
						// Passing false turns network failures into a NetworkErrorException
						// instead of null, so error never receives null here.
						var OutsideException = HandleException(request_ex, false);
						error(OutsideException);

						// REPORTING: FinishOnline
						Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(null, request_ex);
					});
					
					// REPORTING: StartOnline
					Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarted(RestRequest);
				}
				else
				{
					// Without a request, local processing always runs and success gets null; the
					// ChangeResult overload turns that null into ResultEmptyException.
					ProcessingChangeResult(ChangeData, IgnoreRepository);
					success(default(ResultT));
				}
			}
			catch (Exception ex)
			{
				// Catches only exceptions thrown while this method runs, such as from
				// HandleChildDependencies, request building or the local path; failures the rest
				// client reports arrive through its error callback.
				error(ex);
			}
		}

		/// <summary>
		/// Call this function to hook in processes when exceptions appear
		/// </summary>
		/// <param name="ex">The exception caught up by the Exception Handler</param>
		protected virtual void OnExceptionAppear(Exception ex)
		{
			// This function can be used to handle some exceptions
			// Sometimes it is necessary to modify the Exception
			// i.e. exchange the original exception or log the Exception
		}

		/// <summary>
		/// Handles exceptions and returns NetworkErrorException, ServerErrorException or the source exception
		/// </summary>
		/// <returns>The exception.</returns>
		/// <param name="SourceException">The exception that needs to be handled</param>
		/// <param name="IgnoreNetworkExceptions">If set to <c>true</c> errorNetwork exceptions will be ignored;
		/// If set to <c>false</c> returns networkErrorException.</param>
		protected Exception HandleException(Exception SourceException, bool IgnoreNetworkExceptions = true)
		{
			Exception NewException;
			
			// With HandleExceptions false, every exception goes to OnExceptionAppear and is
			// returned as is.
			if (HandleExceptions)
			{
				// Exact type checks: subclasses of WebException or JsonReaderException skip these
				// branches and come back unchanged. ConnectFailure must be tested before the
				// general WebException case, which would otherwise wrap it as a server error.
				if (SourceException.GetType() == typeof(WebException) &&
					(SourceException as WebException).Status == WebExceptionStatus.ConnectFailure)
				{
					Mvx.IoCProvider.Resolve<IMvxLog>().Warn(m_ErrMsg_WebException);
					NewException = new NetworkErrorException(m_ErrMsg_WebException, SourceException);
					OnExceptionAppear(NewException);
					
					// Handle connection closed request
					return IgnoreNetworkExceptions ? null : NewException;
				}

				// Any other WebException status, such as ProtocolError with an HTTP response,
				// becomes a ServerErrorException.
				if (SourceException.GetType() == typeof(WebException))
				{
					NewException = new ServerErrorException(SourceException as WebException);
					OnExceptionAppear(NewException);
					
					// Handle Request Error with Response
					return NewException;
				}

				// A body that cannot be parsed counts as a broken connection, not a server error.
				if (SourceException.GetType() == typeof(JsonReaderException))
				{
					Mvx.IoCProvider.Resolve<IMvxLog>().Warn(m_ErrMsg_JsonReaderException);
					NewException = new NetworkErrorException(m_ErrMsg_JsonReaderException, SourceException);
					OnExceptionAppear(NewException);
					
					// handle incomplete data error
					return IgnoreNetworkExceptions ? null : NewException;
				}
			}

			OnExceptionAppear(SourceException);
			return SourceException;
		}

		/// <summary>
		/// Change The specified ChangeData, success, error, IgnoreRequest and IgnoreRepository.
		/// </summary>
		/// <param name="ChangeData">Data used for the change on the server and local.</param>
		/// <param name="success">Success.</param>
		/// <param name="error">Error.</param>
		/// <param name="IgnoreRequest">If set to <c>true</c> ignore request on server.</param>
		/// <param name="IgnoreRepository">If set to <c>true</c> ignore repository local.</param>
		protected virtual void Change(ChangeBase<EntityDataT> ChangeData, Action<ChangeResult> success, Action<Exception> error, bool IgnoreRequest = false, bool IgnoreRepository = false)
		{
			// A null result becomes ResultEmptyException and a result with IsError becomes
			// ResultErrorException; only a result without an error reaches success.
			Change<ChangeResult>(ChangeData, (res) =>
			{
				if (res == null)
					error(new ResultEmptyException());
				else if (res.IsError)
					error(new ResultErrorException(res.ErrorNumber, res.ErrorMessage));
				else
					success(res);
			}, error, IgnoreRequest, IgnoreRepository);
		}

		/// <summary>
		/// Change on rest api and local with the given restRequest
		/// </summary>
		/// <returns>The change.</returns>
		/// <param name="ChangeData">Change data.</param>
		/// <param name="IgnoreRequest">If set to <c>true</c> ignore request.</param>
		protected System.Threading.Tasks.Task<ResultT> Change<ResultT>(ChangeBase<EntityDataT> ChangeData, bool IgnoreRequest = false) where ResultT : class
		{
			// Blocks a thread-pool thread until one callback fires. WaitOne has no timeout, so the
			// task completes only after success or error has been called. IgnoreRepository is not
			// passed on, so it is always false here.
			return System.Threading.Tasks.Task.Run<ResultT>(() =>
			{
				AutoResetEvent taskEvent = new AutoResetEvent(false);
				Exception request_ex = null;
				ResultT result = default(ResultT);

				Change<ResultT>(ChangeData, (restResult) =>
				{
					result = restResult;
					taskEvent.Set();

				}, (ex) =>
				{
					request_ex = ex;
					taskEvent.Set();

				}, IgnoreRequest);

				taskEvent.WaitOne();

				// The exception from the error callback is rethrown, so the task faults with it.
				if (request_ex != null)
					throw request_ex;

				return result;
			});
		}

		protected System.Threading.Tasks.Task<ChangeResult> Change(ChangeBase<EntityDataT> ChangeData, bool IgnoreRequest = false, bool IgnoreRepository = false)
		{
			// Same blocking pattern as the generic overload, with ChangeResult validation applied
			// before the result is returned.
			return System.Threading.Tasks.Task.Run<ChangeResult>(() =>
			{
				AutoResetEvent taskEvent = new AutoResetEvent(false);
				Exception request_ex = null;
				ChangeResult result = null;

				Change(ChangeData, (restResult) =>
				{
					result = restResult;
					taskEvent.Set();

				}, (ex) =>
				{
					request_ex = ex;
					taskEvent.Set();

				}, IgnoreRequest, IgnoreRepository);

				taskEvent.WaitOne();

				if (request_ex != null)
					throw request_ex;

				return result;
			});
		}

		protected bool ShouldRequest() => this.CanRequest && this is INetworkable;
	}
}
