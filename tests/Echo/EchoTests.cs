/*
 * Drives the Echo network layer against a local HttpListener: URL building, fetching through
 * DataService into the repository, server error bodies, and create results. The constructor finds
 * a free port by briefly binding a TcpListener to port 0. Serve then answers every request with
 * the current m_Status and m_Body and records verb, path and body in m_LastRequest. Tests set the
 * status and body before calling the service. The assembly attribute runs the test classes one
 * after another.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;
using Echo.Exceptions;
using Echo.Services;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using MvvmCross;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quatetro.Tests.Echo
{
    public class EchoTests : IDisposable
    {
        public class Item : EntityRemote
        {
            [JsonProperty("name")] public string Name { get; set; }
        }

        class Builder : RequestBuilderServiceCore
        {
            public string Base;
            protected override string BASE_URL => Base;
        }

        class ItemRepository : RepositoryService<Item>
        {
            public ItemRepository(IStorageService storage) : base(storage) { }
        }

        /// <summary>
        /// Binds Item to items/{id} for reading and items for creating; Fetch and Create wrap
        /// DataService's Get and Change.
        /// </summary>
        class ItemService : DataService<Item>, IRequestable, ICreatable
        {
            public ItemService(IMvxJsonRestClient client, IRepositoryService<Item> repo, IRequestBuilderService builder) : base(client, repo, builder) { }
            public string ResourcePath(int id) => "items/" + id;
            public string CreatePath() => "items";
            public Task<Item> Fetch(int id, bool ignoreRequest = false) => Get(new QueryItem_ByID<Item>(this, id), false, ignoreRequest);
            public Task<ChangeResult> Create(Item item) => Change(new CreateItem<Item>(this, item, item));
        }

        readonly HttpListener m_Listener = new HttpListener();
        readonly string m_Base;
        readonly ItemService m_Service;
        int m_Status = 200;
        string m_Body = "";
        string m_LastRequest;

        public EchoTests()
        {
            // Port 0 lets the system pick a free port, which is released again so HttpListener can
            // take it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            m_Base = "http://127.0.0.1:" + port + "/api/v2";
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_Listener.Start();
            Task.Run(Serve);

            Support.TestApp.Start();
            m_Service = new ItemService(Mvx.IoCProvider.Resolve<IMvxJsonRestClient>(), new ItemRepository(null), new Builder { Base = m_Base });
            // Clear makes each test start with an empty repository.
            m_Service.Repository.Clear();
        }

        async Task Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContextAsync fails once Dispose stops the listener, which ends the loop.
                try { ctx = await m_Listener.GetContextAsync(); } catch { return; }
                // The record is verb, path and body, e.g. "GET /api/v2/items/7 " for a bodiless
                // fetch.
                m_LastRequest = ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " " + new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = m_Status;
                var bytes = Encoding.UTF8.GetBytes(m_Body);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            m_Listener.Stop();
        }

        [Fact]
        public void BuildRestRequestJoinsWithOneSlashAndSendsTheVerbInUpperCase()
        {
            var builder = new Builder { Base = "http://h/api/" };
            var request = builder.BuildRestRequest("/news", RequestBuilderServiceCore.RequestTypes.Patch, null);
            Assert.Equal("http://h/api/news", request.Uri.ToString());
            Assert.Equal("PATCH", request.Verb);
            builder.Base = "http://h/api";
            Assert.Equal("http://h/api/news", builder.BuildRestRequest("news", RequestBuilderServiceCore.RequestTypes.Get, null).Uri.ToString());
            Assert.Equal("http://h/api/", builder.BuildRestRequest("", RequestBuilderServiceCore.RequestTypes.Get, null).Uri.ToString());
            // GetBaseUrl keeps only scheme and host; Delete takes its path from the IDeletable and
            // sends DELETE.
            Assert.Equal("http://h", builder.GetBaseUrl());
            Assert.Equal("DELETE", builder.Delete(3, new DeletableCapability(), null).Verb);
        }

        class DeletableCapability : IDeletable
        {
            public bool CanRequest { get; set; } = true;
            public string DeletePath(int id) => "things/" + id;
        }

        [Fact]
        public async Task FetchedItemIsStoredAndServedFromTheRepositoryWithoutARequest()
        {
            m_Body = "{\"id\":7,\"name\":\"Rex\"}";
            var item = await m_Service.Fetch(7);
            Assert.Equal("Rex", item.Name);
            Assert.StartsWith("GET /api/v2/items/7", m_LastRequest);

            m_Body = "{\"id\":7,\"name\":\"changed\"}";
            // With ignoreRequest the changed body is not used: the stored item comes back and the
            // repository still has one entry.
            var cached = await m_Service.Fetch(7, ignoreRequest: true);
            Assert.Equal("Rex", cached.Name);
            Assert.Equal(1, m_Service.Repository.Count);
        }

        [Fact]
        public async Task ServerErrorBodyBecomesServerErrorException()
        {
            m_Status = 500;
            m_Body = "{\"error\":true,\"errorno\":10404,\"errormsg\":\"animal not found\"}";
            // A 500 with an error body is parsed into ServerError, so errorno 10404 arrives as
            // ErrorNumber.
            var ex = await Assert.ThrowsAsync<ServerErrorException>(() => m_Service.Fetch(1));
            Assert.True(ex.IsServerError);
            Assert.Equal(10404, ex.ServerError.ErrorNumber);
        }

        [Fact]
        public async Task EmptyChangeResultBecomesResultEmptyExceptionAndAGoodOneUpdatesTheId()
        {
            m_Body = "";
            // An empty body after a create is an error, not a silent success.
            await Assert.ThrowsAsync<ResultEmptyException>(() => m_Service.Create(new Item { Name = "a" }));

            m_Body = "{\"IsError\":false,\"NewID\":42}";
            var item = new Item { Name = "b" };
            await m_Service.Create(item);
            // NewID from the result is written back into the item's ID, and the POST body is the
            // item serialized with its JSON property names.
            Assert.Equal(42, item.ID);
            Assert.Contains("POST /api/v2/items {\"name\":\"b\"", m_LastRequest);
        }
    }
}
