/*
 * Generic base for services that read entities of one type from a local repository cache or over
 * REST, and that store what they fetch. Every read (one item, a list, or a paged list with
 * metadata) follows the same path. It looks in the repository when the query allows it and returns
 * that data if it is fresh. Otherwise it builds a request, saves the response into the repository,
 * reads the result back and passes it to success. The callback methods do the work, and the Task
 * overloads wrap them. Each network phase is reported to an IRequestReporterHandler whenever the
 * Reporter provides one.
 */
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using MvvmCross.Plugin.Network.Rest;
using System;
using System.Collections.Generic;

using System.Threading;
using System.Threading.Tasks;
using Echo.Entities;
using Echo.Contracts;
using Echo.Services.Reporter;
using Echo.Services.Reporter.Handler;
using Echo.Services.Network.Builder;
using Echo.Services.Network;

namespace Echo.Services.Network
{
    public abstract class DataService<EntityDataT> : OnlineDataService<EntityDataT>, IDataService<EntityDataT>, IOnlineDataService<EntityDataT> where EntityDataT : EntityAbstract, new()
    {

        

        /// <summary>
        /// The query's ShouldUseCache takes this to decide whether repository data is fresh enough.
        /// The constructor sets it to ONE_DAY.
        /// </summary>
        public CacheDuration CacheDuration { get; set; }

        protected IRepositoryService<EntityDataT> m_Repository;
        public IRepositoryService<EntityDataT> Repository { get => m_Repository; }

        
        

        public DataService(  IMvxJsonRestClient restClient, IRepositoryService<EntityDataT> repository, IRequestBuilderService builder) : base( restClient, builder)
        {
            this.CacheDuration = CacheDuration.ONE_DAY;
            m_Repository = repository;
        }

        /// <summary>
        /// A null entity counts as complete, so it still goes to ShouldUseCache. A request is
        /// forced only for an EntityFragmentable whose IsIncomplete flag is set.
        /// </summary>
        private bool IsIncomplete(EntityDataT entity)
        {
            return entity == null ? false : entity is EntityFragmentable && (entity as EntityFragmentable).IsIncomplete;
        }

        /// <summary>
        /// If no request is made (IgnoreRequest is set or ShouldRequest is false), success receives
        /// whatever the repository returned, which may be null. Exceptions thrown while this method
        /// runs go to error.
        /// </summary>
        protected void Get(QueryItem<EntityDataT> QueryData, Action<EntityDataT> success, Action<Exception> error, bool IgnoreCache = false, bool IgnoreRequest = false)
        {
            try
            {
                EntityDataT entity = default(EntityDataT);

                if (QueryData.UseRepository)
                {
                    entity = QueryData.Find(m_Repository);
                    // All three must hold: the cache is not ignored, the entity is complete, and
                    // the query finds it fresh for CacheDuration.
                    if (!IgnoreCache && !IsIncomplete(entity) &&  QueryData.ShouldUseCache(entity, CacheDuration))
                    {
                        PreSuccessOperation(QueryData, success, entity);
                        return;
                    }
                }

                bool shouldRequest = ShouldRequest();
                // ShouldRequest has already run on the line above, and its result is also passed
                // to the reporter.
                if (!IgnoreRequest & shouldRequest)
                {
                    var request = QueryData.BuildRestRequest(m_RequestBuilder);
                    Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarting(request, IgnoreRequest, shouldRequest);
                    m_RestClient.MakeRequestFor<EntityDataT>(request,
                       (response) => {
                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(response, null);

                           entity = response.Result;

                           // An item fetched on its own is marked complete. List fetches mark
                           // their items incomplete, so a later Get for one of them makes a
                           // request instead of reusing the list's fragment.
                           if (entity != null && entity is EntityFragmentable)
                           {
                               (entity as EntityFragmentable).IsIncomplete = false;
                           }

                           if ( QueryData.UseRepository)
                           {
                               QueryData.ResolveChildDependencies(entity);

                                
                               // Saves the response and then reads it back, so success receives
                               // the repository's copy rather than the raw response object.
                               QueryData.SaveDataInRepository( m_Repository, response.Result);
                               entity = QueryData.Find(m_Repository);
                               
                               PreSuccessOperation(QueryData, success, entity);
                               
                           }
                           else
                           {
                               PreSuccessOperation(QueryData, success, entity);
                           }

                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(response, null);
                       },
                        (request_ex) => {
                            Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(null, request_ex);

                            // HandleException may return null to swallow the failure. Success then
                            // gets the entity from the repository lookup, or null if the
                            // repository was not used.
                            Exception ex = HandleException(request_ex);
                            if (ex == null)
                                PreSuccessOperation(QueryData, success, entity);
                            else
                                error(ex);
                            Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(null, request_ex);
                        });
                    
                    // Called after MakeRequestFor returns. RequestReporterHandler starts its
                    // stopwatch here.
                    Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarted(request);
                }
                else
                {
                    PreSuccessOperation(QueryData, success, entity);
                }
            }catch (Exception ex)
            {
                error(ex);
            }
        }


        /// <summary>
        /// Runs the callback version on a pool thread and blocks on an AutoResetEvent until success
        /// or error fires. An error is rethrown, so the returned Task faults with that exception.
        /// </summary>
        protected Task<EntityDataT> Get(QueryItem<EntityDataT> QueryData, bool IgnoreCache = false, bool IgnoreRequest = false)
        {
            return Task.Run(() =>
            {
                EntityDataT task_result;
                AutoResetEvent rstEvent = new AutoResetEvent(false);
                Exception task_ex = null;
                task_result = default(EntityDataT);
                this.Get(QueryData, result =>
                {
                    task_result = result;
                    rstEvent.Set();
                }, ex =>
                {
                    task_ex = ex;
                    rstEvent.Set();
                }, IgnoreCache, IgnoreRequest);


                rstEvent.WaitOne();
                if (task_ex != null)
                {
                    throw task_ex;
                }

                return task_result;
            });
        }

        /// <summary>
        /// Saves the change only when the caller doesn't skip the repository and the change itself
        /// uses it.
        /// </summary>
        protected override void ProcessingChangeResult(ChangeBase<EntityDataT> ChangeData, bool IgnoreRepository = false)
        {
            if (!IgnoreRepository && ChangeData.UseRepository)
            {
                ChangeData.SaveDataInRepository(m_Repository);
            }
        }

        /// <summary>
        /// The repository step runs in the success wrapper below. UpdatePrimaryKey first copies the
        /// key from the result, then the change is saved, then the caller's success runs. The base
        /// is therefore passed true for IgnoreRepository.
        /// </summary>
        protected override void Change(ChangeBase<EntityDataT> ChangeData, Action<ChangeResult> success, Action<Exception> error, bool IgnoreRequest = false, bool IgnoreRepository = false)
        {
            base.Change(ChangeData, (res) =>
            {
                if (ChangeData.UseRepository)
                {
                    ChangeData.UpdatePrimaryKey(res);
                    ChangeData.SaveDataInRepository(m_Repository);
                } success(res);



            }, error, IgnoreRequest, true);
        }

        /// <summary>
        /// Same path as Get, but for lists. The cache check looks only at freshness, not at item
        /// completeness.
        /// </summary>
        protected void GetCollection(QueryCollection<EntityDataT> QueryData, Action<List<EntityDataT>> success, Action<Exception> error, bool IgnoreCache = false, bool IgnoreRequest = false)
        {
            try
            {
                List<EntityDataT> entities = null;


                if (QueryData.UseRepository)
                {
                    entities = QueryData.Find(m_Repository);

                    if (!IgnoreCache && QueryData.ShouldUseCache(entities, CacheDuration))
                    {
                        PreSuccessOperation(QueryData, success, entities);
                        return;
                    }
                }

                bool shouldRequest = ShouldRequest();
                if (!IgnoreRequest & shouldRequest)
                {
                    var request = QueryData.BuildRestRequest(m_RequestBuilder);
                    Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarting(request, IgnoreRequest, shouldRequest);
                    m_RestClient.MakeRequestFor<List<EntityDataT>>(request,
                       (response) =>
                       {
                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(response, null);

                           // A null response body is treated as an empty list.
                           entities = response.Result ?? new List<EntityDataT>();

                           // A one-element list holding only null becomes empty, so [null] counts
                           // as no results.
                           if (entities.Count == 1 && entities[0] == null)
                           {
                               entities.Clear();
                           }

                           // Only the first item's type is checked, and then every item is cast.
                           // Marking the items incomplete makes a later single Get fetch the full
                           // entity.
                           if (entities.Count > 0 && entities[0] is EntityFragmentable)
                           {
                               for (int i = 0; i < entities.Count; i++)
                               {
                                   (entities[i] as EntityFragmentable).IsIncomplete = true;
                               }

                           }

                           if (QueryData.UseRepository)
                           {

                               QueryData.ResolveChildDependencies(entities);

                               // After saving, success receives the query's reading of the
                               // repository, not the response list.
                               QueryData.SaveDataInRepository(m_Repository, entities);
                               entities = QueryData.Find(m_Repository);

                               PreSuccessOperation(QueryData, success, entities);
                           }
                           else
                           {
                               PreSuccessOperation(QueryData, success, entities);
                           }

                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(response, null);
                       },
                       (request_ex) => {

                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(null, request_ex);

                           // This extra try sends exceptions from HandleException or from success
                           // to error.
                           try
                           {

                               Exception ex = HandleException(request_ex);

                               if (ex == null)
                               {
                                   // On a swallowed failure, entities holds the earlier repository
                                   // result, or null when the repository was not used.
                                   PreSuccessOperation(QueryData, success, entities);
                               }
                               else
                               {
                                   error(ex);
                               }
                           }
                           catch (Exception e)
                           {
                               error(e);
                           }


                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(null, request_ex);
                       }

                       );

                    Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarted(request);
                }
                else
                {
                    PreSuccessOperation(QueryData, success, entities);
                }
            }
            catch (Exception ex)
            {
                error(ex);
            }
        }

        /// <summary>
        /// Same blocking wrapper as the single-item Get, for plain lists.
        /// </summary>
        protected Task<List<EntityDataT>> GetCollection(QueryCollection<EntityDataT> QueryData, bool IgnoreCache = false, bool IgnoreRequest = false)
        {
            return Task.Run(() =>
            {
                AutoResetEvent rstEvent = new AutoResetEvent(false);
                Exception task_ex = null;
                List<EntityDataT> task_result = null;
                this.GetCollection(QueryData, result =>
                {
                    task_result = result;
                    rstEvent.Set();
                },
                ex =>
                {
                    task_ex = ex;
                    rstEvent.Set();
                }, IgnoreCache, IgnoreRequest);
                rstEvent.WaitOne();
                if (task_ex != null)
                {
                    throw task_ex;
                }

                return task_result;
            });
        }

        /// <summary>
        /// Paged variant. The cached path returns MetaData as default, because only the items come
        /// from the repository.
        /// </summary>
        protected void GetCollection<T_Meta>(QueryCollection_Meta_Paginable<EntityDataT> QueryData, Action<EntityMeta<T_Meta, EntityDataT>> success, Action<Exception> error, bool IgnoreCache = false, bool IgnoreRequest = false) where T_Meta : Entities.Meta
        {
            try
            {
                List<EntityDataT> entities = null;


                if (QueryData.UseRepository)
                {
                    entities = QueryData.Find(m_Repository);

                    if (!IgnoreCache && QueryData.ShouldUseCache(entities, CacheDuration))
                    {
                        PreSuccessOperation(QueryData, success, new EntityMeta<T_Meta, EntityDataT>() { Items = entities, MetaData = default(T_Meta) });
                        return;
                    }
                }

                bool shouldRequest = ShouldRequest();
                if (!IgnoreRequest & shouldRequest)
                {
                    var request = QueryData.BuildRestRequest(m_RequestBuilder);
                    Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarting(request, IgnoreRequest, shouldRequest);
                    m_RestClient.MakeRequestFor<EntityMeta<T_Meta, EntityDataT>>(request,
                       (response) =>
                       {
                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(response, null);

                           // A missing result or missing Items becomes an empty list, and a lone
                           // null item is removed as above.
                           if (response.Result != null && response.Result.Items != null)
                           {
                               entities = response.Result.Items;

                               if (entities.Count == 1 && entities[0] == null)
                               {
                                   entities.Clear();
                               }
                           }
                           else
                           {
                               entities = new List<EntityDataT>();
                           }

                           if (entities.Count > 0 && entities[0] is EntityFragmentable)
                           {
                               for (int i = 0; i < entities.Count; i++)
                               {
                                   (entities[i] as EntityFragmentable).IsIncomplete = true;
                               }

                           }

                           if (QueryData.UseRepository)
                           {

                               

                               QueryData.ResolveChildDependencies(entities);

                               


                               QueryData.SaveDataInRepository(m_Repository, entities);
                               entities = QueryData.Find(m_Repository);

                               


                               // The items come from the repository read, while the metadata comes
                               // straight from the response.
                               PreSuccessOperation(QueryData, success, new EntityMeta<T_Meta, EntityDataT>() { Items = entities, MetaData = response.Result?.MetaData });
                               
                           }
                           else
                           {
                               

                              PreSuccessOperation(QueryData, success, new EntityMeta<T_Meta, EntityDataT>() { Items = entities, MetaData = response.Result?.MetaData });

                           }

                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(response, null);
                       },
                       (request_ex) => {

                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinishing(null, request_ex);

                           

                           Exception ex = HandleException(request_ex);

                            // On a swallowed failure, MetaData is default, since no response
                            // arrived.
                            if (ex == null)
                               PreSuccessOperation(QueryData, success, new EntityMeta<T_Meta, EntityDataT>() { Items = entities, MetaData = default(T_Meta) });
                           else
                                error(ex);

                           Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestFinished(null, request_ex);
                       }
                       
                       );

                    Reporter?.Provide<IRequestReporterHandler>()?.NetworkRequestStarted(request);
                }
                else
                {
                    PreSuccessOperation(QueryData, success, new EntityMeta<T_Meta, EntityDataT>() { Items = entities, MetaData = default(T_Meta) });
                }
            }
            catch (Exception ex)
            {
                error(ex);
            }
        }

        /// <summary>
        /// Same blocking wrapper for the paged variant, keeping T_Meta.
        /// </summary>
        protected Task<EntityMeta<T_Meta, EntityDataT>> GetCollection<T_Meta>(QueryCollection_Meta_Paginable<EntityDataT> QueryData, bool IgnoreCache = false, bool IgnoreRequest = false) where T_Meta : Entities.Meta
        {
            return Task.Run<EntityMeta<T_Meta, EntityDataT>>(() =>
            {
                AutoResetEvent rstEvent = new AutoResetEvent(false);
                Exception task_ex = null;
                EntityMeta<T_Meta, EntityDataT> task_result = null;
                this.GetCollection<T_Meta>(QueryData, (result) =>
                {
                    task_result = result;
                    rstEvent.Set();
                },
                (ex) =>
                {
                    task_ex = ex;
                    rstEvent.Set();
                }, IgnoreCache, IgnoreRequest);
                rstEvent.WaitOne();
                if (task_ex != null)
                {
                    throw task_ex;
                }

                return task_result;
            });
        }

        /// <summary>
        /// Resolves child dependencies just before handing the entity over. On network paths this
        /// is the second time, after the explicit call before saving.
        /// </summary>
        private void PreSuccessOperation(QueryItem<EntityDataT> QueryData, Action<EntityDataT> success, EntityDataT entity)
        {
            QueryData.ResolveChildDependencies(entity);
            
            
            success(entity);
        }

        private void PreSuccessOperation(QueryCollection<EntityDataT> QueryData, Action<List<EntityDataT>> success, List<EntityDataT> entities )
        {
            QueryData.ResolveChildDependencies(entities);

            
            
            success(entities);
        }

        /// <summary>
        /// Resolves only Items. MetaData is passed through unchanged.
        /// </summary>
        private void PreSuccessOperation<T_Meta>(QueryCollection<EntityDataT> QueryData, Action<EntityMeta<T_Meta, EntityDataT>> success, EntityMeta<T_Meta, EntityDataT> Entity_Meta) where T_Meta : Meta
        {
            QueryData.ResolveChildDependencies(Entity_Meta.Items);
            
            
            success(Entity_Meta);
        }
    }


}
