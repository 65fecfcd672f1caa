/*
 * Defines EventArgs types for client notifications, plus the LogonState enum. Each class only
 * stores its constructor arguments; every property is getter-only or has a private setter, except
 * ValidateCertificateEventArgs.IsValid, the one value a handler can write back. Several classes
 * hand over raw JObject payloads or strings without parsing them, leaving their interpretation to
 * the handler.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Connection;
using System.Net.Http;

namespace Lantedor.Sdk.Rest.Client.Client.Args
{
    public class EventReceivedArgs : EventArgs
    {
        /// <summary>
        /// Holds the EventBase as given; its concrete subclass is whatever the sender created.
        /// </summary>
        public EventBase Event { get; private set; }
        public EventReceivedArgs(EventBase evt)
        {
            Event = evt;
        }
    }

    public class FeaturesUpdatedArgs : EventArgs
    {
        /// <summary>
        /// The list is stored by reference, not copied, so later changes to it by the sender are
        /// visible to handlers.
        /// </summary>
        public List<Feature> Features { get; private set; }
        public FeaturesUpdatedArgs(List<Feature> features)
        {
            Features = features;
        }
    }
    public enum LogonState
    {
        LoggedOn,
        LoggedOff,
        ReloggingOn,
        ReloggedOn
    }

    public class LogonStateChangedArgs : EventArgs
    {
        public LogonState State { get; }
       
        /// <summary>
        /// True only for LoggedOn and ReloggedOn; LoggedOff and ReloggingOn both give false, so
        /// ReloggingOn counts as not logged on.
        /// </summary>
        public bool LoggedOn => State == LogonState.LoggedOn || State == LogonState.ReloggedOn;
        public LogonStateChangedArgs(LogonState state)
        {
            State = state;
        }
    }

    public class QueryReceivedArgs : EventArgs
    {
        public JObject Query { get; private set; }

        public QueryReceivedArgs(JObject query)
        {
            Query = query;
        }
    }

    public class RequestExecutedArgs : EventArgs
    {
        public HttpWebRequest Request { get; private set; }
        public HttpRequestMessage HttpRequestMessage { get; private set; }
        public HttpResponseMessage HttpResponseMessage { get; private set; }
        public Exception Exception { get; private set; }

        public string CallStack { get; private set; }

        /// <summary>
        /// Used for HttpWebRequest-based calls; HttpRequestMessage and HttpResponseMessage stay
        /// null with this constructor.
        /// </summary>
        public RequestExecutedArgs(HttpWebRequest request, string callstack, Exception exception = null)
        {
            Request = request;
            CallStack = callstack;
            Exception = exception;
        }

        /// <summary>
        /// Used for HttpRequestMessage and HttpResponseMessage pairs; Request stays null here, so
        /// handlers must check which set of properties is filled. Exception defaults to null in
        /// both constructors when omitted.
        /// </summary>
        public RequestExecutedArgs(HttpRequestMessage request, HttpResponseMessage response, string callstack, Exception exception = null)
        {
            HttpRequestMessage = request;
            HttpResponseMessage = response;
            CallStack = callstack;
            Exception = exception;
        }
    }

    public class RequestReceivedArgs : EventArgs
    {
        public Guid RequestId { get; private set; }
        public JObject Data { get; private set; }
        public Guid User { get; private set; }
        public Guid Application { get; private set; }
        public RequestReceivedArgs(Guid requestId, JObject data, Guid user, Guid application)
        {
            RequestId = requestId;
            Data = data;
            User = user;
            Application = application;
        }
    }

    public class DirectoryStartedUpdatedArgs : EventArgs
    {
        public bool Started { get; private set; }
        public DirectoryStartedUpdatedArgs(bool started)
        {
            Started = started;
        }
    }

    public class DirectoryReadyUpdatedArgs : EventArgs
    {
        public bool Ready { get; private set; }
        public DirectoryReadyUpdatedArgs(bool ready)
        {
            Ready = ready;
        }
    }

    public class DirectoryDatabaseUpdatedArgs : EventArgs
    {
        /// <summary>
        /// State is the unparsed JObject from the sender; the encryption backup/restore and data
        /// rotation args below follow the same pattern.
        /// </summary>
        public JObject State { get; private set; }
        public DirectoryDatabaseUpdatedArgs(JObject state)
        {
            State = state;
        }
    }

    public class DatabaseOperationProgressArgs : EventArgs
    {
        public Guid Id { get; private set; }
        /// <summary>
        /// Progress is stored as passed; nothing here bounds it to a range.
        /// </summary>
        public int Progress { get; private set; }
        public bool Completed { get; private set; }
        public bool Success { get; private set; }
        public string Message { get; private set; }
        public string Details { get; private set; }
        public DatabaseOperationProgressArgs(Guid id, int progress, bool completed, bool success, string msg, string details)
        {
            Id = id;
            Progress = progress;
            // Completed and Success are stored independently; nothing here prevents Success being
            // true while Completed is false.
            Completed = completed;
            Success = success;
            Message = msg;
            Details = details;
        }
    }

    public class DatabaseUpgradeProgressArgs : EventArgs
    {
        public Guid Id { get; private set; }
        public int Progress { get; private set; }
        public string State { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        /// <summary>
        /// Parameter order is id, title, state, progress, message, which differs from property
        /// declaration order; title and state are both strings, so swapping them compiles without
        /// error.
        /// </summary>
        public DatabaseUpgradeProgressArgs(Guid id, string title, string state, int progress,string message)
        {
            Id = id;
            Title = title;
            State = state;
            Progress = progress;
            Message = message;
        }
    }


    public class DatabaseUpgradeCompletedArgs : EventArgs
    {
        public Guid Id { get; private set; }
        public bool Success { get; private set; }
        public string Message { get; private set; }
        public string Details { get; private set; }
        public DatabaseUpgradeCompletedArgs(Guid id, bool success, string message, string details)
        {
            Id = id;
            Success = success;
            Message = message;
            Details = details;
        }
    }


    public class ServerAvailabilityStateUpdatedArgs : EventArgs
    {
        /// <summary>
        /// The availability state arrives as a raw string, not an enum, so any value the sender
        /// supplies passes through.
        /// </summary>
        public string State { get; private set; }
        public ServerAvailabilityStateUpdatedArgs(string state)
        {
            State = state;
        }
    }

    public class ServiceReadyUpdatedArgs : EventArgs
    {
        public bool Ready { get; private set; }
        public ServiceReadyUpdatedArgs(bool ready)
        {
            Ready = ready;
        }
    }


    public class DynamicEncryptionBackupRestoreConfigurationUpdatedArgs : EventArgs
    {
        public JObject Configuration { get; private set; }
        public DynamicEncryptionBackupRestoreConfigurationUpdatedArgs(JObject configuration)
        {
            Configuration = configuration;
        }
    }


    public class DynamicEncryptionBackupRestoreUpdatedArgs : EventArgs
    {
        public JObject State { get; private set; }
        public DynamicEncryptionBackupRestoreUpdatedArgs(JObject state)
        {
            State = state;
        }
    }


    public class DataRotationUpdatedArgs : EventArgs
    {
        public JObject State { get; private set; }
        public DataRotationUpdatedArgs(JObject state)
        {
            State = state;
        }
    }


    public class StreamedResultReceivedArgs : EventArgs
    {
        /// <summary>
        /// Exposed as IReportResult while the constructor requires the concrete ReportResult, so
        /// only that class or a subclass can be passed in, yet handlers see the interface.
        /// </summary>
        public IReportResult Result { get; private set; }
        public StreamedResultReceivedArgs(ReportResult result)
        {
            Result = result;
        }
    }


    public class ValidateCertificateEventArgs : EventArgs
    {
        public string ServerUrl { get; }
        public CertificateValidationData CertificateValidatationData { get; }
        /// <summary>
        /// IsValid starts false because the constructor doesn't set it; a handler must set it to
        /// true for this object to report the certificate as valid.
        /// </summary>
        public bool IsValid { get; set; }
        public ValidateCertificateEventArgs(string serverUrl, CertificateValidationData certificateData)
        {
            ServerUrl = serverUrl;
            CertificateValidatationData = certificateData;
        }
    }
}
