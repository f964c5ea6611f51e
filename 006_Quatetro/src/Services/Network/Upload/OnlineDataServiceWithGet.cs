/*
 * Adds a single-entity Get to the online data service in two forms: one with callbacks and one
 * awaitable form built on it. The callback form asks the rest client for the entity only when a
 * request is allowed. Success, a handled failure and the no-request case all end in
 * PreSuccessOperation, which resolves child dependencies before calling success. The awaitable
 * form runs the callback form on a pool thread and blocks until one callback fires.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Quatetro.Services.Network.Upload
{
    public class OnlineDataServiceWithGet<EntityDataT> : OnlineDataService<EntityDataT> where EntityDataT : EntityAbstract, new()
    {
        public OnlineDataServiceWithGet(IMvxJsonRestClient restClient, IRequestBuilderService builder) : base(restClient, builder)
        {

        }

        protected void Get(QueryItem<EntityDataT> QueryData, Action<EntityDataT> success, Action<Exception> error, bool IgnoreCache = false, bool IgnoreRequest = false)
        {
            EntityDataT entity;

            try
            {
                entity = default;
                // With IgnoreRequest set, or when ShouldRequest returns false, no request is made
                // and success receives the default value, which is null for this class entity.
                if (!IgnoreRequest && ShouldRequest())
                    m_RestClient.MakeRequestFor<EntityDataT>(
                        QueryData.BuildRestRequest(m_RequestBuilder),
                        response =>
                        {
                            entity = response.Result;
                            // A fresh server response marks a fragmentable entity as complete.
                            if (entity != null && entity is EntityFragmentable)
                                (entity as EntityFragmentable).IsIncomplete = false;

                            PreSuccessOperation(QueryData, success, entity);
                        },
                        request_ex =>
                        {
                            // When HandleException returns null, the failure counts as handled and
                            // success is called with whatever entity holds, which is the initial
                            // null if no response arrived.
                            Exception mod_ex = HandleException(request_ex, true);
                            if (mod_ex == null)
                            {
                                PreSuccessOperation(QueryData, success, entity);
                                return;
                            }
                            error(mod_ex);
                        }
                    );
                else
                    PreSuccessOperation(QueryData, success, entity);
            }
            catch (Exception ex)
            {
                // Exceptions thrown while building or sending the request go to the error callback
                // instead of escaping.
                error(ex);
            }
        }

        protected Task<EntityDataT> Get(QueryItem<EntityDataT> QueryData, bool IgnoreCache = false, bool IgnoreRequest = false)
        {
            return Task.Run(() =>
            {
                EntityDataT task_result;
                // The event lets this pool thread wait until one of the two callbacks below runs.
                AutoResetEvent are = new AutoResetEvent(false);
                Exception task_ex = null;
                task_result = default;

                Get(QueryData, (result) =>
                        {
                            task_result = result;
                            are.Set();
                        },
                        (ex) =>
                        {
                            task_ex = ex;
                            are.Set();
                        },
                        IgnoreCache,
                        IgnoreRequest);

                // The task completes only after a callback signals; a stored exception is rethrown
                // so awaiting callers see it.
                are.WaitOne();
                if (task_ex != null)
                    throw task_ex;
                return task_result;
            });
        }

        /// <summary>
        /// Resolution finishes before success runs, so the caller's code only ever sees the entity
        /// after its child dependencies are resolved.
        /// </summary>
        private void PreSuccessOperation(QueryItem<EntityDataT> QueryData, Action<EntityDataT> success, EntityDataT entity)
        {
            QueryData.ResolveChildDependencies(entity);
            success(entity);
        }

        private void PreSuccessOperation(QueryCollection<EntityDataT> QueryData, Action<List<EntityDataT>> success, List<EntityDataT> entities)
        {
            QueryData.ResolveChildDependencies(entities);
            success(entities);
        }

        private void PreSuccessOperation<T_Meta>(QueryCollection<EntityDataT> QueryData, Action<EntityMeta<T_Meta, EntityDataT>> success, EntityMeta<T_Meta, EntityDataT> Entity_Meta)
            where T_Meta : Meta
        {
            QueryData.ResolveChildDependencies(Entity_Meta.Items);
            success(Entity_Meta);
        }
    }
}
