using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Provides API to alarm management in Security Center
    /// </summary>
    public interface IAlarmManager : IEntityManager
    {
        /// <summary>
        /// Acknowledges the alarm. This method requires the View alarms privilege and, if acknowledging the alarm, the Acknowledge privilege on the alarm (at the time the alarm is triggered)
        /// </summary>
        /// <param name="alarmId">Unique ID value of an alarm.</param>
        /// <param name="instanceId">Unique ID Max value: 4294967295 Min value: 0</param>
        /// <param name="token">A single cancellation token that can command to cancel multiple operations.</param>
        /// <returns async="true">IRestResponse containing the HTTP Response.</returns>
        /// <remarks>
        /// The following example shows how to call this method:
        /// <code>
        ///     Task task = Task.Factory.StartNew(async () =>
        ///     {
        ///         var alarmManger = (IAlarmManager)relevantClassObject.Manager;
        ///         var response = await alarmManger.ForceAckAlarmAsync(alarmId, instanceId, token);
        ///         Console.WriteLine(response);
        ///     });
        /// </code>
        /// </remarks>
        Task<IRestResponse> ForceAckAlarmAsync(Guid alarmId, int instanceId, CancellationToken? token = null);

        /// <summary>
        /// Investigates the alarm. This method requires the View alarms privilege and, if acknowledging the alarm, the Investigate privilege on the alarm (at the time the alarm is triggered)
        /// </summary>
        /// <param name="alarmId">Unique ID value of an alarm.</param>
        /// <param name="instanceId">Unique ID Max value: 4294967295 Min value: 0</param>
        /// <param name="token">A single cancellation token that can command to cancel multiple operations.</param>
        /// <returns async="true">IRestResponse containing the HTTP Response.</returns>
        /// <remarks>
        /// The following example shows how to call this method:
        /// <code>
        ///     Task task = Task.Factory.StartNew(async () =>
        ///     {
        ///         var alarmManger = (IAlarmManager)relevantClassObject.Manager;
        ///         var response = await alarmManger.InvestigateAlarmAsync(alarmId, instanceId, token);
        ///         Console.WriteLine(response);
        ///     });
        /// </code>
        /// </remarks>
        Task<IRestResponse> InvestigateAlarmAsync(Guid alarmId, int instanceId, CancellationToken? token = null);

        /// <summary>
        /// Forward an alarm to an operator list. This method requires the View alarms privilege and, if acknowledging the alarm, the Forward privilege on the alarm (at the time the alarm is triggered)
        /// </summary>
        /// <param name="instanceId">Unique ID Max value: 4294967295 Min value: 0</param>
        /// <param name="recipients">The new list of operator to forward to. May be <c>null</c> or an empty collection if no new list is defined.</param>
        /// <param name="token">A single cancellation token that can command to cancel multiple operations.</param>
        /// <returns async="true">IRestResponse containing the HTTP Response.</returns>
        /// <remarks>
        /// The following example shows how to call this method:
        /// <code>
        ///     Task task = Task.Factory.StartNew(async () =>
        ///     {
        ///         var alarmManger = (IAlarmManager)relevantClassObject.Manager;
        ///         var response = await alarmManger.ForwardAlarmAsync(instanceId, recipients, token);
        ///         Console.WriteLine(response);
        ///     });
        /// </code>
        /// </remarks>
        Task<IRestResponse> ForwardAlarmAsync(int instanceId, IList<Guid>? recipients, CancellationToken? token = null);

        /// <summary>
        /// Edits the alarm acknowledgement context. This method requires the View alarms privilege and, if acknowledging the alarm, the EditAcknowledgement privilege on the alarm (at the time the alarm is triggered)
        /// </summary>
        /// <param name="alarmId">Unique ID value of an alarm.</param>
        /// <param name="instanceId">Unique ID Max value: 4294967295 Min value: 0</param>
        /// <param name="context">The context to update</param>  
        /// <param name="token">A single cancellation token that can command to cancel multiple operations.</param>
        /// <returns async="true">IRestResponse containing the HTTP Response.</returns>
        /// <remarks>
        /// The following example shows how to call this method:
        /// <code>
        ///     Task task = Task.Factory.StartNew(async () =>
        ///     {
        ///         var alarmManger = (IAlarmManager)relevantClassObject.Manager;
        ///         var response = await alarmManger.EditAlarmContextAsync(alarmId, instanceId, context, token);
        ///         Console.WriteLine(response);
        ///     });
        /// </code>
        /// </remarks>
        Task<IRestResponse> EditAlarmContextAsync(Guid alarmId, int instanceId, string? context, CancellationToken? token = null);

        /// <summary>
        /// Negatively acknowledges the alarm. This method requires the View alarms privilege and, if acknowledging the alarm, the Acknowledge privilege on the alarm (at the time the alarm is triggered)
        /// </summary>
        /// <param name="alarmId">Unique ID value of an alarm.</param>
        /// <param name="instanceId">Unique ID Max value: 4294967295 Min value: 0</param>
        /// <param name="token">A single cancellation token that can command to cancel multiple operations.</param>
        /// <returns async="true">IRestResponse containing the HTTP Response.</returns>
        /// <remarks>
        /// The following example shows how to call this method:
        /// <code>
        ///     Task task = Task.Factory.StartNew(async () =>
        ///     {
        ///         var alarmManger = (IAlarmManager)relevantClassObject.Manager;
        ///         var response = await alarmManger.NackAlarmAsync(alarmId, instanceId, token);
        ///         Console.WriteLine(response);
        ///     });
        /// </code>
        /// </remarks>
        Task<IRestResponse> NackAlarmAsync(Guid alarmId, int instanceId, CancellationToken? token = null);

        /// <summary>
        /// Acknowledge the alarm. This method requires the View alarms privilege and, if acknowledging the alarm, the Acknowledge privilege on the alarm (at the time the alarm is triggered)
        /// </summary>
        /// <param name="alarmId">Unique ID value of an alarm.</param>
        /// <param name="instanceId">Unique ID Max value: 4294967295 Min value: 0</param>
        /// <param name="token">A single cancellation token that can command to cancel multiple operations.</param>
        /// <returns async="true">IRestResponse containing the HTTP Response.</returns>
        /// <remarks>
        /// The following example shows how to call this method:
        /// <code>
        ///     Task task = Task.Factory.StartNew(async () =>
        ///     {
        ///         var alarmManger = (IAlarmManager)relevantClassObject.Manager;
        ///         var response = await alarmManger.AckAlarmAsync(alarmId, instanceId, token);
        ///         Console.WriteLine(response);
        ///     });
        /// </code>
        /// </remarks>
        Task<IRestResponse> AckAlarmAsync(Guid alarmId, int instanceId, CancellationToken? token = null);

        /// <summary>
        /// Acknowledges all alarms currently visible by the user. This method requires the View alarms privilege and, if acknowledging the alarm, the Acknowledge privilege on the alarm (at the time the alarm is triggered)
        /// </summary>
        /// <param name="token">A single cancellation token that can command to cancel multiple operations.</param>
        /// <returns async="true">IRestResponse containing the HTTP Response.</returns>
        /// <remarks>
        /// The following example shows how to call this method:
        /// <code>
        ///     Task task = Task.Factory.StartNew(async () =>
        ///     {
        ///         var alarmManger = (IAlarmManager)relevantClassObject.Manager;
        ///         var response = await alarmManger.ForceAckAllAlarmsAsync(token);
        ///         Console.WriteLine(response);
        ///     });
        /// </code>
        /// </remarks>
        Task<IRestResponse> ForceAckAllAlarmsAsync(CancellationToken? token = null);
    }
}
