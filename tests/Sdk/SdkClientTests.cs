/*
 * Tests for the REST client library. They build models, queries, parsed responses and connections,
 * then check the URIs, query strings, bodies and objects the library produces. RecordingConnection
 * and StreamingConnection override the two sending methods: ExecuteRequestAsync for single calls
 * and ExecuteHttpRequestWithRetryAsync for the event stream. This exposes every request the
 * library makes without any socket. Tests on RecordingConnection must enqueue one answer for each
 * request they expect, in the order the requests are sent. Small subclasses of the client and role
 * types set protected members (_rest, _cacheTask, BuildRestConnection) so these connections and
 * caches get used.
 */
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Connection.Streamers;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Newtonsoft.Json.Linq;

namespace Lantedor.Tests.Sdk;

/// <summary>
/// A connection that records each request and answers from a queue instead of the network.
/// </summary>
internal sealed class RecordingConnection : RestConnection
{
    /// <summary>
    /// Each call appends the URI, verb and body exactly as the library passed them, so tests can
    /// assert on the count and order of requests.
    /// </summary>
    public List<(string Uri, string Verb, string Body)> Requests { get; } = new();
    /// <summary>
    /// Answers are handed out first in, first out, one for each request.
    /// </summary>
    public Queue<IRestResponse> Answers { get; } = new();

    public RecordingConnection() : base("https://directory.test", "Token t", StreamerType.SSE) { }

    public override Task<IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, CancellationToken? cancelToken = null, string contentType = null)
    {
        Requests.Add((uri, verb, body));
        // Dequeue on an empty queue throws InvalidOperationException, so a request with no queued
        // answer makes the call fail rather than returning a default.
        return Task.FromResult(Answers.Dequeue());
    }
}

/// <summary>
/// A connection whose event stream hands out the given pieces one read at a time, then ends, and
/// whose streamer calls all succeed.
/// </summary>
internal sealed class StreamingConnection : RestConnection
{
    private readonly string[] _pieces;

    /// <summary>
    /// The pieces are kept as given; each one becomes exactly one Read result on the stream.
    /// </summary>
    public StreamingConnection(params string[] pieces) : base("https://directory.test", "Token t", StreamerType.SSE) => _pieces = pieces;

    public override Task<HttpResponseMessage> ExecuteHttpRequestWithRetryAsync(string uri, string method, object body, Action<HttpRequestMessage> modifyRequest = null, CancellationToken? cancelToken = null, string contentType = null, TimeSpan? timeout = null)
    {
        // Every call gets a new stream over the same pieces, so each opening of the stream replays
        // them from the start.
        var response = new HttpResponseMessage(HttpStatusCode.OK) { Content = new StreamContent(new PiecesStream(_pieces)) };
        response.Headers.Add("SessionId", "s1");
        return Task.FromResult(response);
    }

    public override Task<IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, CancellationToken? cancelToken = null, string contentType = null)
    {
        // Every non-stream request succeeds with a login result of 200, which lets streamer set-up
        // calls go through.
        return Task.FromResult<IRestResponse>(new RestResponse(HttpStatusCode.OK, body: "{\"LoginResult\":200}"));
    }

    private sealed class PiecesStream(string[] pieces) : Stream
    {
        /// <summary>
        /// Each piece is encoded to UTF-8 once, up front, so Read only copies bytes.
        /// </summary>
        private readonly Queue<byte[]> _pieces = new(pieces.Select(Encoding.UTF8.GetBytes));

        /// <summary>
        /// Each call returns one whole piece, whatever count asks for, and then 0 once the queue is
        /// empty, which readers treat as end of stream. A piece must fit in the buffer space from
        /// offset on, or CopyTo throws.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!_pieces.TryDequeue(out var piece)) return 0;
            piece.CopyTo(buffer, offset);
            return piece.Length;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}

public class SdkModelTests
{
    [Fact]
    public void An_event_set_after_it_was_written_out_is_written_out_again_with_the_change()
    {
        var alarmEvent = new EventBase();
        alarmEvent.InitializeAllFields();
        // The text is captured after all fields are initialised, so it is what the event writes
        // out before the change.
        var before = alarmEvent.ToString();

        alarmEvent.EventType = "AlarmTriggered";

        Assert.DoesNotContain("AlarmTriggered", before);
        // The second ToString must reflect the new EventType, so the written-out form cannot be
        // kept from the first call.
        Assert.Contains("\"EventType\":\"AlarmTriggered\"", alarmEvent.ToString());
    }

    [Fact]
    public void Alarm_priorities_up_to_the_documented_low_priority_are_read()
    {
        IAlarmEntity alarm = new AlarmEntity();
        // LoadFields reads the values from the JObject. The same instance is loaded twice to check
        // both 500 and 1000.
        alarm.LoadFields(new JObject { ["Id"] = Guid.NewGuid(), ["Priority"] = 500 });
        Assert.Equal(500, alarm.Priority);

        alarm.LoadFields(new JObject { ["Id"] = Guid.NewGuid(), ["Priority"] = 1000 });
        Assert.Equal(1000, alarm.Priority);
    }

    [Fact]
    public void Archiver_backup_bandwidth_up_to_the_documented_maximum_is_read()
    {
        IArchiverRoleEntity archiver = new ArchiverRoleEntity();
        archiver.LoadFields(new JObject { ["Id"] = Guid.NewGuid(), ["ArchiveBackupMaxBandwidth"] = 4294967294 });

        // 4294967294 is larger than int.MaxValue, so the value only survives if it is not narrowed
        // to a 32-bit signed int. The cast to long puts both sides of Assert.Equal in the same
        // type.
        Assert.Equal(4294967294, (long)archiver.ArchiveBackupMaxBandwidth);
    }
}

public class SdkLogonTests
{
    /// <summary>
    /// Runs the library's own response parsing on a given status and JSON body, so logon handling
    /// is tested without a request.
    /// </summary>
    private static async Task<RestResponse> Parse(HttpStatusCode status, string body)
    {
        var message = new HttpResponseMessage(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
        var response = new RestResponse();
        await response.ParseAsync(message);
        return response;
    }

    [Fact]
    public async Task Logon_result_of_insufficient_privileges_turns_into_forbidden()
    {
        // The HTTP status is 200, yet the parsed status is Forbidden. The logon result in the body
        // overrides the transport status.
        var response = await Parse(HttpStatusCode.OK, "{\"LogonResult\":\"InsufficientPrivileges\"}");

        Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
        Assert.Equal("InsufficientPrivileges", response.LogonResult);
    }

    [Fact]
    public async Task Refused_logon_carries_the_password_rules_and_other_refusals_do_not()
    {
        // The constraints are JSON text escaped once more, so the outer body carries them as a
        // string value. Parsing must read that string as JSON to get MinCharacters 8.
        var constraints = "{\\\"MinCharacters\\\":8,\\\"MinUpperCharacters\\\":1,\\\"MinLowerCharacters\\\":1,\\\"MinNumericalCharacters\\\":1,\\\"MinSpecialCharacters\\\":0}";
        var refused = await Parse(HttpStatusCode.Unauthorized, "{\"LogonResult\":\"PasswordExpired\",\"PasswordConstraints\":\"" + constraints + "\"}");
        // Same constraints, but with status 500 and result Failure. Per the asserts below, the
        // constraints are not attached in this case.
        var failed = await Parse(HttpStatusCode.InternalServerError, "{\"LogonResult\":\"Failure\",\"PasswordConstraints\":\"" + constraints + "\"}");
        // A body that is not JSON must parse without throwing and leave LogonResult null.
        var notJson = await Parse(HttpStatusCode.Unauthorized, "Unauthorized");

        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        Assert.Equal("PasswordExpired", refused.LogonResult);
        Assert.Equal(8, refused.PasswordConstraints.MinCharacters);
        Assert.Null(failed.PasswordConstraints);
        Assert.Null(notJson.LogonResult);
    }

    [Fact]
    public void Logon_infos_build_the_authorization_header()
    {
        Assert.Equal("Token abc", new TokenLogonInfo("dir", "abc").AuthorizationHeader);
        // A token that already begins with "Token " is not prefixed again, so both forms give
        // "Token abc".
        Assert.Equal("Token abc", new TokenLogonInfo("dir", "Token abc").AuthorizationHeader);
        Assert.Equal("Basic YTpi", new BasicLogonInfo("dir", "a", "b").AuthorizationHeader);
    }

    /// <summary>
    /// Exposes the protected BuildRestConnection so the test gets a connection tied to this
    /// client's certificate event.
    /// </summary>
    private sealed class BareClient : SecurityCenterClient
    {
        public RestConnection Connect() => BuildRestConnection("https://directory.test", null, null, "Token t");
    }

    [Fact]
    public void Without_a_subscriber_a_certificate_with_errors_is_refused_and_a_subscriber_still_decides()
    {
        // A throwaway RSA key and a self-signed certificate valid from one day ago to one day
        // ahead. Only the error flags passed below change the outcome.
        using var rsa = RSA.Create(2048);
        using var certificate = new CertificateRequest("CN=directory.test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        using var chain = new X509Chain();
        var client = new BareClient();
        using var connection = client.Connect();

        // With no subscriber, chain errors give false and no errors give true.
        Assert.False(connection.CertificateValidationCallback("https://directory.test", new CertificateValidationData(certificate, chain, System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)));
        Assert.True(connection.CertificateValidationCallback("https://directory.test", new CertificateValidationData(certificate, chain, System.Net.Security.SslPolicyErrors.None)));

        // The handler is attached after the connection was built, yet it decides the next check.
        // The connection therefore consults the client's event each time it validates.
        client.CertificateValidationRequested += (_, e) => e.IsValid = true;
        Assert.True(connection.CertificateValidationCallback("https://directory.test", new CertificateValidationData(certificate, chain, System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)));
    }
}

public class SdkQueryTests
{
    [Fact]
    public void Entity_query_writes_only_the_filters_that_are_set_in_a_fixed_order_with_normalised_fields()
    {
        var id = Guid.NewGuid();
        // Name contains a space to show its encoding as "+". Page is set to show that numeric
        // filters are written too.
        var query = new EntityQuery { Name = "front door", Page = 2 };
        query.Fields.Add(" Name ");
        // " Name " and "name" collapse to a single "name": fields are trimmed, lower-cased and
        // deduplicated before id and entitytype are appended.
        query.Fields.Add("name");
        query.EntityTypes.Add("Doors");
        query.EntityTypes.Add("Areas");
        query.Guids.Add(id);

        var sb = new StringBuilder();
        query.BuildQuery(ref sb);

        // The order is Fields, Name, Guids, EntityTypes, Page, not the order the properties were
        // set. Filters left unset, such as Description, do not appear.
        Assert.Equal($"v2/Entities?Fields=name,id,entitytype&Name=front+door&Guids={id}&EntityTypes=Doors,Areas&Page=2", sb.ToString());
    }

    [Fact]
    public void Query_string_with_a_field_list_keeps_the_filters()
    {
        // A FieldList passed here is added as a trailing &Fields= after the query's own filters,
        // and it does not replace them.
        var byPriority = new AlarmQuery { PriorityOrder = "Descending" }.BuildQueryString(new FieldList("Name"));
        var byName = new AlarmQuery { Name = "back door" }.BuildQueryString(new FieldList("Name"));

        Assert.StartsWith("v2/Entities/Alarms?", byPriority);
        Assert.Contains("PriorityOrder=Descending", byPriority);
        Assert.Contains("Name=back+door", byName);
        Assert.EndsWith($"&Fields={new FieldList("Name")}", byName);
    }

    [Fact]
    public void Query_filter_keeps_only_the_parameters_and_always_asks_for_id_name_and_type()
    {
        // An empty field name still yields the three fields that are always asked for.
        Assert.Equal("Fields=id,name,entitytype", new Lantedor.Sdk.Rest.Client.Client.Queries.QueryFilter("").ToString());
        // Requested fields come first, lower-cased, then id, name and entitytype.
        Assert.Equal("Fields=description,id,name,entitytype", new Lantedor.Sdk.Rest.Client.Client.Queries.QueryFilter("Description").ToString());
        // When "*" is among the fields, the list becomes "*" alone and the named fields are
        // dropped.
        Assert.Equal("Fields=*", new Lantedor.Sdk.Rest.Client.Client.Queries.QueryFilter("Name", "*", "Id").ToString());
    }

    [Fact]
    public async Task Long_get_is_sent_as_post_with_the_query_in_the_body()
    {
        using var connection = new RecordingConnection();
        // 60 GUIDs of 36 characters plus 59 commas give a query of over 2,200 characters. The
        // short query below is the case that stays a plain GET.
        var longQuery = "v2/Entities?Guids=" + string.Join(",", Enumerable.Range(0, 60).Select(_ => Guid.NewGuid()));
        var shortQuery = "v2/Entities?Fields=Id";

        var rewritten = await connection.BuildHttpRequestAsync(longQuery, "GET", null);
        var kept = await connection.BuildHttpRequestAsync(shortQuery, "GET", null);

        // The long GET becomes a POST to the path without its query. X-HTTP-Method-Override
        // carries the real verb, and the body is {"query": everything after '?'}.
        Assert.Equal(System.Net.Http.HttpMethod.Post, rewritten.Method);
        Assert.Equal("https://directory.test/v2/Entities", rewritten.RequestUri.ToString());
        Assert.Equal("GET", rewritten.Headers.GetValues("X-HTTP-Method-Override").Single());
        var body = JObject.Parse(await rewritten.Content.ReadAsStringAsync());
        Assert.Equal(longQuery.Split('?')[1], body["query"].ToString());
        Assert.Equal(System.Net.Http.HttpMethod.Get, kept.Method);
        Assert.False(kept.Headers.Contains("X-HTTP-Method-Override"));
    }
}

public class SdkTransactionTests
{
    /// <summary>
    /// Setting the protected _rest makes every request from this client go through the given
    /// connection.
    /// </summary>
    private sealed class RecordingClient : SecurityCenterClient
    {
        public RecordingClient(RestConnection rest) => _rest = rest;
    }

    [Fact]
    public async Task Prefetched_requests_for_one_entity_are_fetched_with_their_merged_fields()
    {
        using var connection = new RecordingConnection();
        var id = Guid.NewGuid();
        // Only one answer is queued. A second request would throw, so the single recorded request
        // also proves the two calls were merged.
        connection.Answers.Enqueue(new RestResponse(HttpStatusCode.OK, body: new JObject { ["Id"] = id }.ToString()));
        using var prefetcher = new Lantedor.Sdk.Rest.Client.Client.Operations.EntityPrefetcherTask(new RecordingClient(connection), 10, 50);

        // Both calls ask for the same id with different fields before either completes, so the
        // prefetcher can join them.
        var first = prefetcher.GetEntityAsync<IEntity>(id, "Latitude");
        var merged = prefetcher.GetEntityAsync<IEntity>(id, "Longitude");
        await Task.WhenAll(first, merged).WaitAsync(TimeSpan.FromSeconds(10));

        // The merged field list is the first call's field, then the three default fields, then the
        // second call's new field.
        Assert.Equal($"v2/entities/{id}?Fields=latitude,id,name,entitytype,longitude", Assert.Single(connection.Requests).Uri);
    }

    [Fact]
    public async Task Several_calls_go_in_one_post_and_results_come_back_by_position()
    {
        using var connection = new RecordingConnection();
        var transaction = new RestTransaction(connection);
        // AddTransactionOperation returns the operation's 1-based position, which is also its
        // index plus one in TransactionResult.
        Assert.Equal(1, transaction.AddTransactionOperation("v2/Entities/a", "GET", null));
        Assert.Equal(2, transaction.AddTransactionOperation("v2/Entities/b/Actions/Open", "POST", null));
        // The answer is a JSON array matched to the operations by position, so the 404 belongs to
        // the second operation.
        connection.Answers.Enqueue(new RestResponse(HttpStatusCode.OK, body: "[{\"StatusCode\":200,\"Result\":\"first\"},{\"StatusCode\":404,\"Result\":\"second\"}]"));

        var response = await transaction.ExecuteTransactionAsync();

        var request = Assert.Single(connection.Requests);
        Assert.Equal(("v2/Entities/Transactions", "POST"), (request.Uri, request.Verb));
        var operations = JArray.Parse(request.Body);
        // Operations in a batch carry absolute URIs built from the connection's base URL.
        Assert.Equal("https://directory.test/v2/Entities/a", operations[0]["Uri"].ToString());
        // A GET with no body is sent as JSON null. A POST with no body, checked next, is sent as
        // an empty object.
        Assert.Equal(JTokenType.Null, operations[0]["Body"].Type);
        Assert.Equal("{}", operations[1]["Body"].ToString());
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal(new[] { HttpStatusCode.OK, HttpStatusCode.NotFound }, response.TransactionResult.Select(r => r.StatusCode));
        Assert.Equal(new[] { "first", "second" }, response.TransactionResult.Select(r => r.Result));
    }

    [Fact]
    public async Task A_single_call_is_sent_directly_and_a_refused_batch_keeps_its_body()
    {
        using var connection = new RecordingConnection();
        var single = new RestTransaction(connection);
        // With a single operation, the request goes straight to its own URI and verb instead of
        // the Transactions endpoint.
        single.AddTransactionOperation("v2/Entities", "POST", new JObject { ["Name"] = "x" });
        connection.Answers.Enqueue(new RestResponse(HttpStatusCode.Created, body: "{\"Id\":\"1\"}"));

        var created = await single.ExecuteTransactionAsync();

        Assert.Equal(("v2/Entities", "POST"), (connection.Requests[0].Uri, connection.Requests[0].Verb));
        // The overall status reads OK, while the operation's own result keeps the 201 Created the
        // server gave.
        Assert.Equal(HttpStatusCode.OK, created.StatusCode);
        Assert.Equal(HttpStatusCode.Created, created.TransactionResult[0].StatusCode);

        var batch = new RestTransaction(connection);
        batch.AddTransactionOperation("v2/Entities/a", "GET", null);
        batch.AddTransactionOperation("v2/Entities/b", "GET", null);
        // A batch answered with a plain-text 403 is not an array.
        connection.Answers.Enqueue(new RestResponse(HttpStatusCode.Forbidden, body: "denied"));

        var refused = await batch.ExecuteTransactionAsync();

        // The failure is reported on the whole response, with its status and raw body, and every
        // operation's Result stays null.
        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
        Assert.Equal("denied", refused.Body);
        Assert.All(refused.TransactionResult, r => Assert.Null(r.Result));
    }

    [Fact]
    public async Task Replacing_a_relation_member_deletes_the_old_one_and_posts_the_new_one()
    {
        var oldMember = new Entity();
        oldMember.LoadFields(new JObject { ["Id"] = Guid.NewGuid() });
        var newMember = new Entity();
        newMember.LoadFields(new JObject { ["Id"] = Guid.NewGuid() });
        // The tracker starts empty. Adding a member queues a POST, and replacing it queues a
        // DELETE of the old member and a POST of the new one.
        var tracker = new RelationGuidTracker(null, new Entity(), "Members", "Id", false, null);
        var members = await tracker.GetValueAsync();
        members.Add(oldMember);

        // Assigning by index counts as a replacement, not just an insert, which is why the old
        // member is deleted.
        members[0] = newMember;

        Assert.Equal(new[] { "POST", "DELETE", "POST" }, tracker.PendingOperations.Select(o => o.Verb));
        Assert.Equal($"v2/Entities/Members/{oldMember.Id}", tracker.PendingOperations[1].Uri);
        Assert.Equal(newMember.Id.ToString(), tracker.PendingOperations[2].Body["Id"].ToString());
    }

    /// <summary>
    /// Every request from this camera gets the same JSON answer, so the federation user list reads
    /// from it without a connection.
    /// </summary>
    private sealed class AnsweringCamera(string answer) : CameraEntity
    {
        public override Task<IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, CancellationToken? token = default)
        {
            return Task.FromResult<IRestResponse>(new RestResponse(HttpStatusCode.OK, body: answer));
        }
    }

    [Fact]
    public async Task Each_federation_user_of_a_camera_is_updated_under_its_own_user_id()
    {
        var first = Guid.NewGuid();
        var second = Guid.NewGuid();
        // Two users, each at level 1, whose ids must come back in the URIs of the updates.
        var camera = new AnsweringCamera(new JArray(new JObject { ["UserId"] = first, ["UserLevel"] = 1 }, new JObject { ["UserId"] = second, ["UserLevel"] = 1 }).ToString());
        var id = Guid.NewGuid();
        camera.LoadFields(new JObject { ["Id"] = id });
        var users = await camera.GetFederationUserMultilevelInfoAsync();

        // Setting UserLevel on an item of the list queues a pending update under the camera's
        // FederationUserInfo relation.
        users[0].UserLevel = 2;
        users[1].UserLevel = 3;

        var operations = camera.Relations["FederationUserInfo"].PendingOperations;
        // Each update targets its own user id, in the order the users were changed, and its body
        // carries the new level: 2 for the first user, 3 for the second.
        Assert.Equal(new[] { $"v2/Entities/{id}/FederationUserInfo/{first}", $"v2/Entities/{id}/FederationUserInfo/{second}" }, operations.Select(o => o.Uri));
        Assert.Equal(new[] { 2, 3 }, operations.Select(o => (int)o.Body["UserLevel"]));
    }
}

public class SdkStreamerTests
{
    /// <summary>
    /// Formatting.None keeps the JSON on one line. In server-sent events a line break inside the
    /// JSON would end the data line early.
    /// </summary>
    private static string Message(string type, Guid id) => "data:" + new JObject { ["MsgType"] = type, ["Payload"] = new JObject { ["Id"] = id, ["EntityType"] = "Doors", ["Validflags"] = 1 } }.ToString(Newtonsoft.Json.Formatting.None);

    /// <summary>Starts the streamer on the given stream pieces and waits until the stream has ended.</summary>
    private static async Task RunStreamAsync(StreamingConnection connection)
    {
        // The handler is attached before the streamer starts, so a Disconnected raised during
        // start-up is not missed. TrySetResult tolerates the state being reported more than once.
        var ended = new TaskCompletionSource();
        connection.Streamer.StreamerStateChanged += state =>
        {
            if (state == StreamerBase.ConnectionState.Disconnected) ended.TrySetResult();
        };
        await connection.StartStreamerAsync(CancellationToken.None);
        // The stream ends when PiecesStream returns 0. The ten-second limit turns a streamer that
        // never reports Disconnected into a failure instead of a hang.
        await ended.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task Events_whose_blank_line_is_split_between_two_reads_are_each_delivered()
    {
        var first = Guid.NewGuid();
        var second = Guid.NewGuid();
        // The first read ends with one "\n" and the second begins with "\n", so the blank line
        // that closes the first event is split across two reads. Both ids must still arrive, in
        // order.
        using var connection = new StreamingConnection(Message("entityAdded", first) + "\n", "\n" + Message("entityAdded", second) + "\n\n");
        var added = new List<Guid>();
        connection.Streamer.EntityAdded += (id, _) => added.Add(id);

        await RunStreamAsync(connection);

        Assert.Equal(new[] { first, second }, added);
    }

    [Fact]
    public async Task Message_types_are_recognised_under_a_turkish_culture()
    {
        var culture = CultureInfo.CurrentCulture;
        // Turkish casing maps 'i' and 'I' to dotted and dotless letters. A culture-sensitive case
        // change of "entityInvalidated" would therefore miss the message type.
        CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
        try
        {
            var id = Guid.NewGuid();
            using var connection = new StreamingConnection(Message("entityInvalidated", id) + "\n\n");
            var invalidated = new List<Guid>();
            connection.Streamer.EntityInvalidated += (entity, _, _) => invalidated.Add(entity);

            await RunStreamAsync(connection);

            Assert.Equal(new[] { id }, invalidated);
        }
        finally
        {
            // The previous culture is restored even when the assertion fails, so later tests run
            // under the culture they started with.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public async Task Removing_an_added_filter_goes_back_to_the_filter_that_was_set()
    {
        using var connection = new RecordingConnection();
        var kept = Guid.NewGuid();
        var set = new EventFilter { ExpandInfo = false };
        set.Entities.Add(kept);
        var more = new EventFilter { ExpandInfo = false };
        more.Entities.Add(Guid.NewGuid());

        // Adding a filter returns an id, and removing that id must restore exactly the filter set
        // here, including ExpandInfo false.
        await connection.SetStreamerFilterAsync(set);
        var moreId = await connection.AddToStreamerFilterAsync(more);
        await connection.RemoveFromStreamerFilterAsync(new[] { moreId });

        Assert.Equal(new[] { kept }, connection.CurrentEventFilter.Entities);
        Assert.False(connection.CurrentEventFilter.ExpandInfo);
        // The caller's filter object still holds only its own entity, so adding a filter did not
        // change it.
        Assert.Equal(new[] { kept }, set.Entities);
    }
}

public class SdkReportTests
{
    /// <summary>
    /// Builds one result block: named string columns and rows of values in column order.
    /// </summary>
    private static JObject Block(string[] columns, params object[][] rows) => new JObject
    {
        ["Columns"] = new JArray(columns.Select(c => new JObject { ["Name"] = c, ["Type"] = "String" })),
        ["Rows"] = new JArray(rows.Select(r => new JArray(r)))
    };

    [Fact]
    public void Access_events_are_read_by_column_name_across_result_blocks()
    {
        var cardholder = Guid.NewGuid();
        var body = new JObject
        {
            ["Successful"] = true,
            ["LastResult"] = true,
            ["Results"] = new JArray(
                Block(new[] { "EventType", "CardholderGuid", "EventID" }, new object[] { "AccessGranted", cardholder.ToString(), 7 }),
                Block(new[] { "ignored" }, new object[] { "AccessRefused", Guid.Empty.ToString(), 8 }))
        };

        var result = new AccessControlReportResult(body);

        Assert.True(result.Successful);
        Assert.Equal(new[] { "AccessGranted", "AccessRefused" }, result.Events.Select(e => e.EventType));
        Assert.Equal(cardholder, result.Events[0].CardholderGuid);
        Assert.Equal(new[] { 7, 8 }, result.Events.Select(e => e.EventID));
        // No block has an AccessDecisionAuthority column, so the event leaves it null rather than
        // throwing.
        Assert.Null(result.Events[0].AccessDecisionAuthority);
        Assert.Equal(2, result.GetResults().Count);
    }

    [Fact]
    public void A_report_without_its_status_fields_is_refused()
    {
        // A body without Successful and LastResult is refused at construction time.
        Assert.Throws<InvalidOperationException>(() => new AccessControlReportResult(new JObject { ["Results"] = new JArray() }));
    }

    [Fact]
    public void Custom_report_columns_are_found_by_name_after_parsing()
    {
        var body = new JObject
        {
            ["Successful"] = true,
            ["LastResult"] = true,
            ["Results"] = new JArray(new JObject
            {
                ["Table"] = new JArray(new JObject { ["CardholderGuid"] = Guid.NewGuid().ToString(), ["EventType"] = "AccessGranted" })
            })
        };

        var parsed = new CustomReportResult(body);
        var loaded = new CustomReportResult();
        loaded.Load(body);

        // Columns are numbered in the order of the first table row's properties, and an unknown
        // name gives -1.
        Assert.Equal(new[] { 0, 1, -1 }, new[] { "CardholderGuid", "EventType", "Door" }.Select(parsed.FindColumn));
        // Loading an existing instance gives the same columns as the constructor, and the name
        // lookup ignores case.
        Assert.Equal(1, loaded.FindColumn("eventtype"));
    }
}

public class SdkFailureTests
{
    private sealed class NoFieldsQuery : Lantedor.Sdk.Rest.Client.Client.Queries.QueryFilter
    {
        /// <summary>
        /// Clearing Fields tests the case where a query carries no field list at all.
        /// </summary>
        public NoFieldsQuery() => Fields = null;
    }

    private sealed class OfflineClient : Lantedor.Sdk.Rest.Client.Client.SecurityCenterClient
    {
        /// <summary>
        /// Any attempt to batch requests fails at once, which is the path prefetch requests take.
        /// </summary>
        public override Lantedor.Sdk.Rest.Client.Client.Transaction CreateTransaction() => throw new HttpRequestException("offline");
    }

    private sealed class MainRole : Lantedor.Sdk.Rest.Client.Role.RestRoleBase<Lantedor.Sdk.Rest.Client.Role.Config.RestRoleConfigToolData>
    {
        /// <summary>
        /// The cache is set through the protected _cacheTask, so the role reads its own entity from
        /// the recorded cache.
        /// </summary>
        public MainRole(IEntityCacheTask cache) : base(Guid.NewGuid()) => _cacheTask = cache;

        public override Task StartPluginAsync(Guid roleInstanceId, Guid serverId, string restUrl, string token, string certThumbprint) => Task.CompletedTask;

        public override Task<string> ExecuteRequestAsync(JObject request, Guid sourceUserId, Guid sourceApplicationId) => Task.FromResult("");
    }

    [Fact]
    public void A_relation_query_without_a_field_list_keeps_its_filters_and_asks_for_every_field()
    {
        var query = new NoFieldsQuery { EntityTypes = { "Doors" } };

        var tracker = new RelationGuidTracker(null, new Entity(), "Members", "Id", true, query);

        Assert.Equal("Members?Fields=*&EntityTypes=Doors", tracker.RelationAndFilter);
    }

    [Fact]
    public async Task A_failed_config_read_while_changing_features_gives_its_own_error_and_leaves_the_lock_free()
    {
        var (role, roleCalls) = Recorder.Create<IPluginRoleEntity>();
        // Reading the plugin role configuration always fails with HttpRequestException.
        roleCalls.Answers[nameof(IPluginRoleEntity.GetPluginRoleConfigAsync)] = _ => Task.FromException<IPluginRoleConfig>(new HttpRequestException("offline"));
        var (cache, cacheCalls) = Recorder.Create<IEntityCacheTask>();
        // The cache always returns the recorded role entity, so every config read reaches the
        // failing call above.
        cacheCalls.Answers[nameof(IEntityCacheTask.GetEntityAsync)] = _ => Task.FromResult(role);
        var service = new MainRole(cache);

        // Registering and unregistering features must surface the read failure itself, not wrap or
        // swallow it.
        await Assert.ThrowsAsync<HttpRequestException>(() => service.RegisterFeaturesAsync(new List<Lantedor.Sdk.Rest.Client.Role.Config.FeatureDescriptor>()));
        await Assert.ThrowsAsync<HttpRequestException>(() => service.UnregisterFeaturesAsync(new List<Guid>()));
        // If the failed calls had left the lock held, this call would block, and WaitAsync would
        // end it with a TimeoutException, which fails the assertion.
        await Assert.ThrowsAsync<HttpRequestException>(() => service.GetCurrentRoleConfigAsync().WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task Prefetch_requests_fail_with_their_batch_instead_of_waiting_forever()
    {
        var client = new OfflineClient();
        using var prefetcher = new Lantedor.Sdk.Rest.Client.Client.Operations.EntityPrefetcherTask(client, 10, 50);
        var id = Guid.NewGuid();

        // Two requests for one id and one list query go into the prefetcher's batching before any
        // batch runs.
        var first = prefetcher.GetEntityAsync<IEntity>(id);
        var merged = prefetcher.GetEntityAsync<IEntity>(id);
        var list = prefetcher.GetEntitiesAsync<IEntity>(new EntityQuery());

        // Every waiting request, including the merged one, must receive the batch's
        // HttpRequestException. The timeout turns a request left waiting into a failure.
        await Assert.ThrowsAsync<HttpRequestException>(() => first.WaitAsync(TimeSpan.FromSeconds(10)));
        await Assert.ThrowsAsync<HttpRequestException>(() => merged.WaitAsync(TimeSpan.FromSeconds(10)));
        await Assert.ThrowsAsync<HttpRequestException>(() => list.WaitAsync(TimeSpan.FromSeconds(10)));
    }
}
