/*
 * Shared base for gateway transports that sends authorized HTTP requests to the server and turns
 * pushed stream messages into public events. Requests carry an Authorization header taken from a
 * virtual getter, plus an ImpersonatedAppId header when SourceAppId is set. HTTP error statuses
 * come back as responses rather than exceptions. Each message handler stays silent while
 * ConnectionId is null, which covers the time before a subclass has connected and after Dispose.
 * Setting Connected from true to false calls the OnTransportClosed hook. Subclasses must override
 * SetupConnectionAsync.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Helpers;
using Newtonsoft.Json;

namespace Lantedor.Media.Gateway.Client.Transport
{
	public abstract class TransportClientBase : ITransportClient, IJpegTransportClient, IH264TransportClient, IDisposable
	{
		/// <summary>
		/// Writing this field directly skips the OnTransportClosed call that the Connected setter
		/// makes.
		/// </summary>
		protected bool _connected;

		/// <summary>
		/// A <see cref="T:System.Guid" /> that can be used to simulate requests emanating from a different client
		/// </summary>
		/// <remarks>
		/// The implication of a client performing requests with a <see cref="P:Lantedor.Media.Gateway.Client.Transport.TransportClientBase.SourceAppId" /> different from its own ID is that, when using the SignalR Transport Protocol, the video communication may be directed to the "impersonated client" if it is connected, instead of the client that is using this client object.
		/// 
		/// As such, this member facilitates stability during restart of process when this property is used.
		/// 
		/// If there are more than one clients with the same app ID connected to the gateway, both will receive all responses
		/// </remarks>
		public Guid SourceAppId { get; protected set; } = Guid.Empty;


		/// <inheritdoc />
		public string ConnectionId { get; protected set; }

		/// <inheritdoc />
		public string AuthentificationHeader { get; set; }

		/// <inheritdoc />
		public Guid StreamId { get; set; }

		/// <inheritdoc />
		public string ServerAddress { get; protected set; }

		/// <inheritdoc />
		public SupportedCommunicationFormat SupportedCommunicationFormat { get; protected set; }

		/// <inheritdoc />
		public bool IsLive { get; set; }

		/// <inheritdoc />
		public bool Connected
		{
			get
			{
				return _connected;
			}
			protected set
			{
				// Repeating the same value does nothing, and only a change to false calls
				// OnTransportClosed; a change to true calls no hook.
				if (value != _connected)
				{
					_connected = value;
					if (!_connected)
					{
						OnTransportClosed();
					}
				}
			}
		}

		/// <inheritdoc />
		public event EventHandler<ReceiveTimelineContentArgs> VideoReceiveTimelineContent;

		/// <inheritdoc />
		public event EventHandler<TeardownArgs> VideoTeardown;

		/// <inheritdoc />
		public event EventHandler<ReceivePlayerStateArgs> VideoReceivePlayerState;

		/// <inheritdoc />
		public event EventHandler<ReceiveStreamingConnectionStatusArgs> VideoReceiveStreamingConnectionStatus;

		/// <inheritdoc />
		public event EventHandler<ReceiveErrorDetailsArgs> VideoReceiveErrorDetails;

		/// <inheritdoc />
		public event EventHandler<ReceivePlaySpeedChangeArgs> VideoReceivePlaySpeedChange;

		/// <inheritdoc />
		public event EventHandler<ReceiveExportProgressArgs> VideoExportProgress;

		/// <inheritdoc />
		public event EventHandler<ReceiveJpegArgs> VideoReceiveJpeg;

		/// <inheritdoc />
		public event EventHandler<ReceiveSegmentH264Args> VideoReceiveSegmentH264;

		/// <inheritdoc />
		public event EventHandler<ReceiveRawH264Args> VideoReceiveRawH264;

		public TransportClientBase(string serverAddress, string authentificationHeader)
		{
			ServerAddress = serverAddress;
			AuthentificationHeader = authentificationHeader;
		}

		/// <inheritdoc />
		public virtual void Dispose()
		{
			// Clearing ConnectionId makes every On* handler drop later messages; setting Connected
			// false calls OnTransportClosed if the client was connected.
			ConnectionId = null;
			Connected = false;
		}

		/// <inheritdoc />
		public virtual Task<string> GetAuthentificationHeaderAsync()
		{
			return Task.FromResult(AuthentificationHeader);
		}

		public virtual async Task<string> LoadBalanceAsync(bool playback)
		{
			// The bool is turned into text by concatenation, so the query reads isPlayback=True or
			// isPlayback=False.
			TransportClientResponse transportClientResponse = await ExecuteRequestAsync("/api/v1/cameras/availableServer?isPlayback=" + playback, "GET", null).ConfigureAwait(continueOnCapturedContext: false);
			if (transportClientResponse != null)
			{
				System.Collections.Generic.List<string> list = JsonConvert.DeserializeObject<System.Collections.Generic.List<string>>(transportClientResponse.Body);
				// Only the first server in the JSON list is returned. An empty array makes First
				// throw InvalidOperationException, and a null first entry becomes an empty string.
				return list.First() ?? "";
			}
			return null;
		}

		/// <inheritdoc />
		public virtual Task<TransportClientResponse> SetupConnectionAsync()
		{
			// The base has no connection logic; a subclass must override this before it is used.
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public virtual async Task<TransportClientResponse> ExecuteRequestAsync(string uri, string verb, string body, CancellationToken? cancelToken = null)
		{
			try
			{
				WebResponse webResponse = await ExecuteRawRequestAsync(uri, verb, body, cancelToken).ConfigureAwait(continueOnCapturedContext: false);
				return new TransportClientResponse(webResponse);
			}
			catch (WebException ex)
			{
				// HttpWebRequest throws WebException for non-success HTTP statuses. When an HTTP
				// response is attached, it is wrapped so callers can read its status and body.
				// Failures without a response are rethrown.
				if (ex.Response is HttpWebResponse)
				{
					return new TransportClientResponse(ex.Response);
				}
				throw;
			}
			catch (AggregateException aggregateException)
			{
				// The same handling applies to a WebException wrapped in an AggregateException. If
				// the inner exception is of any other type, the whole aggregate is rethrown.
				Exception innerException = aggregateException.InnerException;
				if (!(innerException is WebException webException))
				{
					throw;
				}
				if (webException.Response != null && webException.Response is HttpWebResponse)
				{
					return new TransportClientResponse(webException.Response);
				}
				throw innerException;
			}
		}

		/// <inheritdoc />
		public virtual async Task<WebResponse> ExecuteRawRequestAsync(string uri, string verb, string body, CancellationToken? cancelToken = null)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerAddress + "/" + uri);
			// Upper-casing lets a lowercase verb such as "post" still match the POST/PUT body
			// check below.
			request.Method = verb.ToUpper();
			request.ServerCertificateValidationCallback = OnServerCertificateValidationCallback;
			// Going through the virtual getter means an override's header value is used on every
			// request.
			request.Headers["Authorization"] = await GetAuthentificationHeaderAsync().ConfigureAwait(continueOnCapturedContext: false);
			if (SourceAppId != Guid.Empty)
			{
				request.Headers["ImpersonatedAppId"] = SourceAppId.ToString();
			}
			// A body is written only for POST or PUT and only when it is non-empty; for other
			// verbs it is ignored.
			if (!string.IsNullOrEmpty(body) && (request.Method == "POST" || request.Method == "PUT"))
			{
				request.ContentType = "text/json";
				// The writer and the request stream are disposed before GetResponseAsync, so the
				// body has been written out before the response is requested.
				using (System.IO.Stream requestStream = await request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false))
				{
					using StreamWriter streamWriter = new StreamWriter(requestStream);
					await streamWriter.WriteAsync(body).ConfigureAwait(continueOnCapturedContext: false);
				}
			}
			// With a token, the overload that takes the token is used; without one, the plain call
			// is made.
			WebResponse response = cancelToken.HasValue
				? await request.GetResponseAsync(cancelToken.Value).ConfigureAwait(continueOnCapturedContext: false)
				: await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false);
			return response;
		}

		/// <inheritdoc />
		public virtual Task StopAsync()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Method that handles the validation of the TLS certificate
		/// 
		/// Override to handle the validation of the TLS Certificates for the HTTP and SignalR endpoints
		/// </summary>
		protected virtual bool OnServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			// By default a certificate is accepted only when there are no policy errors. The same
			// method serves plain HTTP requests and, through SignalRHttpClient, hub connections.
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		protected virtual void OnReceivePlayerState(Guid streamId, SignalREvent.PlayerState playerState)
		{
			// A null ConnectionId means not yet connected or already disposed, so the message is
			// dropped. Each handler below uses the same check, and listeners run on the thread
			// that delivered the message.
			if (ConnectionId == null)
			{
				return;
			}
			VideoReceivePlayerState?.Invoke(this, new ReceivePlayerStateArgs(streamId, playerState));
		}

		protected virtual void OnReceiveStreamingConnectionStatus(Guid streamId, SignalREvent.StreamingStatus streamingStatus)
		{
			if (ConnectionId == null)
			{
				return;
			}
			VideoReceiveStreamingConnectionStatus?.Invoke(this, new ReceiveStreamingConnectionStatusArgs(streamId, streamingStatus));
		}

		protected virtual void OnReceiveErrorDetails(Guid streamId, SignalREvent.ErrorDetails errorDetails)
		{
			if (ConnectionId == null)
			{
				return;
			}
			VideoReceiveErrorDetails?.Invoke(this, new ReceiveErrorDetailsArgs(streamId, errorDetails));
		}

		protected virtual void OnReceivePlaySpeedChange(Guid streamId, SignalREvent.PlaySpeedChange playSpeedChange)
		{
			if (ConnectionId == null)
			{
				return;
			}
			VideoReceivePlaySpeedChange?.Invoke(this, new ReceivePlaySpeedChangeArgs(streamId, playSpeedChange));
		}

		protected virtual void OnReceiveTimelineContent(Guid streamId, SignalREvent.TimelineContentUpdate timelineContentUpdate)
		{
			if (ConnectionId == null)
			{
				return;
			}
			VideoReceiveTimelineContent?.Invoke(this, new ReceiveTimelineContentArgs(streamId, timelineContentUpdate));
		}

		protected virtual void OnExportProgressReceived(Guid streamId, SignalREvent.ExportProgress exportProgress)
		{
			if (ConnectionId == null)
			{
				return;
			}
			VideoExportProgress?.Invoke(this, new ReceiveExportProgressArgs(streamId, exportProgress));
		}

		protected virtual void OnStreamTeardown(Guid streamId, string reason)
		{
			if (ConnectionId == null)
			{
				return;
			}
			// Listeners are told about the teardown first, and then the client disposes itself.
			// Since Dispose is virtual, a subclass's override also runs, and after it all further
			// messages are dropped.
			VideoTeardown?.Invoke(this, new TeardownArgs(streamId, reason));
			Dispose();
		}

		protected virtual void OnReceiveJpeg(Guid streamId, byte[] data, DateTime timestamp, int generation)
		{
			if (ConnectionId == null)
			{
				return;
			}
			VideoReceiveJpeg?.Invoke(this, new ReceiveJpegArgs(streamId, data, timestamp, generation));
		}

		protected virtual void OnReceiveSegmentH264(Guid streamId, byte[] buffer, SignalREvent.SegmentInfo info)
		{
			if (ConnectionId == null)
			{
				return;
			}
			VideoReceiveSegmentH264?.Invoke(this, new ReceiveSegmentH264Args(streamId, buffer, info));
		}

		protected virtual void OnReceiveRawH264(Guid id, SignalREvent.RawH264FrameInfo frameInfo, byte[] buffer)
		{
			if (ConnectionId == null)
			{
				return;
			}
			// The hub sends frame info before the buffer, but the event args take the buffer
			// first.
			VideoReceiveRawH264?.Invoke(this, new ReceiveRawH264Args(id, buffer, frameInfo));
		}

		/// <summary>
		/// Called by the Connected setter when it changes from true to false; empty by default.
		/// </summary>
		protected virtual void OnTransportClosed()
		{
		}
	}
}
