/*
 * Sends acknowledgement, investigation, forwarding and context-editing commands for alarms, with
 * EntityManager set up on the v2/entities/Alarms path. Most methods pick a route from
 * Client.RestVersion. At 2.2 or later they build a FieldObject body and call the inherited
 * ExecuteRequestTransactionAsync with a transaction name. Older servers instead get a POST to a
 * v2/reports/alarms/{instanceId}/... URL through Client.Rest.ExecuteRequestAsync. The two
 * force-acknowledge methods have no version check and take only the transaction route. The
 * response callbacks pass the IRestResponse back without reading it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    public class AlarmManager : EntityManager, IAlarmManager
    {
        /// <summary>
        /// The base path is handed to EntityManager; the legacy calls below do not use it and build
        /// their own v2/reports URLs.
        /// </summary>
        public AlarmManager() : base("v2/entities/Alarms") { }

        /// <summary>
        /// Has no version branch, so the forceackalarm transaction is sent whatever
        /// Client.RestVersion is, with AlarmId and InstanceId in the body.
        /// </summary>
        public Task<IRestResponse> ForceAckAlarmAsync(Guid alarmId, Int32 instanceId, CancellationToken? token = null)
        {
            // This callback neither checks the status nor parses the body; it returns the response
            // as received, so the caller has to read the status.
            Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
            {
                return Task.FromResult(response);
            };

            FieldObject body = new FieldObject();

            body.SetField("AlarmId", alarmId);
            body.SetField("InstanceId", instanceId);

            return ExecuteRequestTransactionAsync(
                "forceackalarm",
                "POST",
                body.ToJson(),
                responseFunc,
                token);
        }

        public Task<IRestResponse> InvestigateAlarmAsync(Guid alarmId, Int32 instanceId, CancellationToken? token = null)
        {
            // System.Version compares component by component. So 2.1 takes the legacy route and
            // 2.10 the transaction route. 2.2.0 also takes the transaction route, because the
            // unset build number of Version(2, 2) is -1 and ranks below 0.
            if (Client.RestVersion >= new Version(2, 2))
            {
                Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
                {
                    return Task.FromResult(response);
                };

                FieldObject body = new FieldObject();

                body.SetField("AlarmId", alarmId);
                body.SetField("InstanceId", instanceId);

                return ExecuteRequestTransactionAsync(
                    "investigatealarm",
                    "POST",
                    body.ToJson(),
                    responseFunc,
                    token);
            }

            // On the legacy route the alarm is addressed only by instanceId in the URL, alarmId is
            // not sent, and the body is an empty JSON object.
            return Client.Rest.ExecuteRequestAsync(
                $"v2/reports/alarms/{instanceId}/investigate",
                "POST",
                "{}");
        }

        public Task<IRestResponse> ForwardAlarmAsync(int instanceId, IList<Guid> recipients, CancellationToken? token = null)
        {
            if (Client.RestVersion >= new Version(2, 2))
            {
                Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
                {
                    return Task.FromResult(response);
                };

                FieldObject transactionBody = new FieldObject();

                transactionBody.SetField("InstanceId", instanceId);
                transactionBody.SetFieldArray("Recipients", recipients);

                return ExecuteRequestTransactionAsync(
                    "forwardalarm",
                    "POST",
                    transactionBody.ToJson(),
                    responseFunc,
                    token);
            }

            // The legacy body has the shape {"recipients": ["<guid>", ...]}. An empty list sends
            // an empty array, and a null list throws in the foreach before any request is made.
            JObject body = new JObject();

            JArray jRecipients = new JArray();
            foreach (Guid recipient in recipients)
            {
                jRecipients.Add(recipient);
            }
            body.Add("recipients", jRecipients);

            // JObject.ToString() writes indented JSON, so the legacy body goes out formatted
            // rather than compact.
            return Client.Rest.ExecuteRequestAsync(
                $"v2/reports/alarms/{instanceId}/forward",
                "POST",
                body.ToString());
        }

        public Task<IRestResponse> EditAlarmContextAsync(Guid alarmId, int instanceId, string context, CancellationToken? token = null)
        {
            if (Client.RestVersion >= new Version(2, 2))
            {

                Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
                {
                    return Task.FromResult(response);
                };

                FieldObject body = new FieldObject();

                body.SetField("AlarmId", alarmId);
                body.SetField("InstanceId", instanceId);
                body.SetField("Context", context);

                return ExecuteRequestTransactionAsync(
                    "editalarmcontext",
                    "POST",
                    body.ToJson(),
                    responseFunc,
                    token);
            }

            // The legacy route sends only the context text, under a lowercase key; alarmId is not
            // sent and instanceId travels in the URL.
            JObject legacyBody = new JObject();

            legacyBody.Add("context", context);

            return Client.Rest.ExecuteRequestAsync(
                $"v2/reports/alarms/{instanceId}/editcontext",
                "POST",
                legacyBody.ToString());
        }

        public Task<IRestResponse> NackAlarmAsync(Guid alarmId, Int32 instanceId, CancellationToken? token = null)
        {
            if (Client.RestVersion >= new Version(2, 2))
            {
                Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
                {
                    return Task.FromResult(response);
                };

                FieldObject body = new FieldObject();

                body.SetField("AlarmId", alarmId);
                body.SetField("InstanceId", instanceId);

                return ExecuteRequestTransactionAsync(
                    "nackalarm",
                    "POST",
                    body.ToJson(),
                    responseFunc,
                    token);
            }

            // Same legacy shape as investigate: an empty JSON body, with the instance in the URL.
            return Client.Rest.ExecuteRequestAsync(
                $"v2/reports/alarms/{instanceId}/nack",
                "POST",
                "{}");
        }

        public Task<IRestResponse> AckAlarmAsync(Guid alarmId, Int32 instanceId, CancellationToken? token = null)
        {
            if (Client.RestVersion >= new Version(2, 2))
            {
                Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
                {
                    return Task.FromResult(response);
                };

                FieldObject body = new FieldObject();

                body.SetField("AlarmId", alarmId);
                body.SetField("InstanceId", instanceId);

                return ExecuteRequestTransactionAsync(
                    "ackalarm",
                    "POST",
                    body.ToJson(),
                    responseFunc,
                    token);
            }

            // Same legacy shape as investigate and nack: an empty JSON body, with the instance in
            // the URL.
            return Client.Rest.ExecuteRequestAsync(
                $"v2/reports/alarms/{instanceId}/ack",
                "POST",
                "{}");
        }

        /// <summary>
        /// Takes no alarm identity; the transaction goes out with a null body, and there is no
        /// version check.
        /// </summary>
        public Task<IRestResponse> ForceAckAllAlarmsAsync(CancellationToken? token = null)
        {
            Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
            {
                return Task.FromResult(response);
            };

            return ExecuteRequestTransactionAsync(
                "forceackallalarms",
                "POST",
                null,
                responseFunc,
                token);
        }
    }
}
