using System.Net;
using System.Net.Http;
using System.Text;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Newtonsoft.Json.Linq;

namespace Lantedor.Tests.Sdk;

/// <summary>
/// A connection that records each request and answers from a queue instead of the network.
/// </summary>
internal sealed class RecordingConnection : RestConnection
{
    public List<(string Uri, string Verb, string Body)> Requests { get; } = new();
    public Queue<IRestResponse> Answers { get; } = new();

    public RecordingConnection() : base("https://directory.test", "Token t", StreamerType.SSE) { }

    public override Task<IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, CancellationToken? cancelToken = null, string contentType = null)
    {
        Requests.Add((uri, verb, body));
        return Task.FromResult(Answers.Dequeue());
    }
}

public class SdkLogonTests
{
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
        var response = await Parse(HttpStatusCode.OK, "{\"LogonResult\":\"InsufficientPrivileges\"}");

        Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
        Assert.Equal("InsufficientPrivileges", response.LogonResult);
    }

    [Fact]
    public async Task Refused_logon_carries_the_password_rules_and_other_refusals_do_not()
    {
        var constraints = "{\\\"MinCharacters\\\":8,\\\"MinUpperCharacters\\\":1,\\\"MinLowerCharacters\\\":1,\\\"MinNumericalCharacters\\\":1,\\\"MinSpecialCharacters\\\":0}";
        var refused = await Parse(HttpStatusCode.Unauthorized, "{\"LogonResult\":\"PasswordExpired\",\"PasswordConstraints\":\"" + constraints + "\"}");
        var failed = await Parse(HttpStatusCode.InternalServerError, "{\"LogonResult\":\"Failure\",\"PasswordConstraints\":\"" + constraints + "\"}");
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
        Assert.Equal("Token abc", new TokenLogonInfo("dir", "Token abc").AuthorizationHeader);
        Assert.Equal("Basic YTpi", new BasicLogonInfo("dir", "a", "b").AuthorizationHeader);
    }
}

public class SdkQueryTests
{
    [Fact]
    public void Entity_query_writes_only_the_filters_that_are_set_in_a_fixed_order_with_normalised_fields()
    {
        var id = Guid.NewGuid();
        var query = new EntityQuery { Name = "front door", Page = 2 };
        query.Fields.Add(" Name ");
        query.Fields.Add("name");
        query.EntityTypes.Add("Doors");
        query.EntityTypes.Add("Areas");
        query.Guids.Add(id);

        var sb = new StringBuilder();
        query.BuildQuery(ref sb);

        Assert.Equal($"v2/Entities?Fields=name,id,entitytype&Name=front+door&Guids={id}&EntityTypes=Doors,Areas&Page=2", sb.ToString());
    }

    [Fact]
    public void Query_filter_keeps_only_the_parameters_and_always_asks_for_id_name_and_type()
    {
        Assert.Equal("Fields=id,name,entitytype", new Lantedor.Sdk.Rest.Client.Client.Queries.QueryFilter("").ToString());
        Assert.Equal("Fields=description,id,name,entitytype", new Lantedor.Sdk.Rest.Client.Client.Queries.QueryFilter("Description").ToString());
        Assert.Equal("Fields=*", new Lantedor.Sdk.Rest.Client.Client.Queries.QueryFilter("Name", "*", "Id").ToString());
    }

    [Fact]
    public async Task Long_get_is_sent_as_post_with_the_query_in_the_body()
    {
        using var connection = new RecordingConnection();
        var longQuery = "v2/Entities?Guids=" + string.Join(",", Enumerable.Range(0, 60).Select(_ => Guid.NewGuid()));
        var shortQuery = "v2/Entities?Fields=Id";

        var rewritten = await connection.BuildHttpRequestAsync(longQuery, "GET", null);
        var kept = await connection.BuildHttpRequestAsync(shortQuery, "GET", null);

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
    [Fact]
    public async Task Several_calls_go_in_one_post_and_results_come_back_by_position()
    {
        using var connection = new RecordingConnection();
        var transaction = new RestTransaction(connection);
        Assert.Equal(1, transaction.AddTransactionOperation("v2/Entities/a", "GET", null));
        Assert.Equal(2, transaction.AddTransactionOperation("v2/Entities/b/Actions/Open", "POST", null));
        connection.Answers.Enqueue(new RestResponse(HttpStatusCode.OK, body: "[{\"StatusCode\":200,\"Result\":\"first\"},{\"StatusCode\":404,\"Result\":\"second\"}]"));

        var response = await transaction.ExecuteTransactionAsync();

        var request = Assert.Single(connection.Requests);
        Assert.Equal(("v2/Entities/Transactions", "POST"), (request.Uri, request.Verb));
        var operations = JArray.Parse(request.Body);
        Assert.Equal("https://directory.test/v2/Entities/a", operations[0]["Uri"].ToString());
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
        single.AddTransactionOperation("v2/Entities", "POST", new JObject { ["Name"] = "x" });
        connection.Answers.Enqueue(new RestResponse(HttpStatusCode.Created, body: "{\"Id\":\"1\"}"));

        var created = await single.ExecuteTransactionAsync();

        Assert.Equal(("v2/Entities", "POST"), (connection.Requests[0].Uri, connection.Requests[0].Verb));
        Assert.Equal(HttpStatusCode.OK, created.StatusCode);
        Assert.Equal(HttpStatusCode.Created, created.TransactionResult[0].StatusCode);

        var batch = new RestTransaction(connection);
        batch.AddTransactionOperation("v2/Entities/a", "GET", null);
        batch.AddTransactionOperation("v2/Entities/b", "GET", null);
        connection.Answers.Enqueue(new RestResponse(HttpStatusCode.Forbidden, body: "denied"));

        var refused = await batch.ExecuteTransactionAsync();

        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
        Assert.Equal("denied", refused.Body);
        Assert.All(refused.TransactionResult, r => Assert.Null(r.Result));
    }
}

public class SdkReportTests
{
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
        Assert.Null(result.Events[0].AccessDecisionAuthority);
        Assert.Equal(2, result.GetResults().Count);
    }

    [Fact]
    public void A_report_without_its_status_fields_is_refused()
    {
        Assert.Throws<InvalidOperationException>(() => new AccessControlReportResult(new JObject { ["Results"] = new JArray() }));
    }
}
