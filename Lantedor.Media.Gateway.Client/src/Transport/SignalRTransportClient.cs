/*
 * Connects the gateway client to a SignalR hub named MediaHub and routes its server-pushed
 * messages into the base class's handlers. SetupConnectionAsync builds the HubConnection with the
 * Authorization header and registers one handler per hub method. It then starts the connection,
 * either on a caller-supplied transport or on an HTTP client whose TLS checks go through the base
 * certificate callback. Last, it copies the connection ID, which the base handlers need before
 * they raise any event. A hub change to Disconnected clears Connected, and Dispose detaches that
 * handler before disposing the hub.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Lantedor.Media.Gateway.Client.Common;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Http;
using Microsoft.AspNet.SignalR.Client.Transports;

namespace Lantedor.Media.Gateway.Client.Transport
{
	public abstract class SignalRTransportClient : TransportClientBase
	{
		/// <summary>
		/// SignalR HTTP client whose handler defers server certificate checks to a supplied
		/// delegate. With a null delegate the handler keeps its default validation.
		/// </summary>
		public class SignalRHttpClient : DefaultHttpClient
		{
			private readonly Func<HttpRequestMessage, X509Certificate2, X509Chain, SslPolicyErrors, bool> _serverCertificateValidationCallback;

			public SignalRHttpClient(Func<HttpRequestMessage, X509Certificate2, X509Chain, SslPolicyErrors, bool> serverCertificateValidationCallback)
			{
				_serverCertificateValidationCallback = serverCertificateValidationCallback;
			}

			protected override HttpMessageHandler CreateHandler()
			{
				HttpClientHandler httpMessageHandler = new HttpClientHandler();
				if (_serverCertificateValidationCallback != null)
				{
					try
					{
						// If the platform's handler throws NotImplementedException for this
						// property, the handler is returned without the custom callback.
						httpMessageHandler.ServerCertificateCustomValidationCallback = _serverCertificateValidationCallback;
					}
					catch (NotImplementedException)
					{
					}
				}
				return httpMessageHandler;
			}
		}

		protected IHubProxy _internalProxy;

		protected HubConnection _internalHub;

		public IClientTransport ClientTransport { get; set; }

		/// <summary>
		/// The URI of the target SignalR Hub
		/// </summary>
		/// <param name="serverAddress">Server's IP</param>
		/// <param name="authentificationHeader">Server's Credentials</param>
		public SignalRTransportClient(string serverAddress, string authentificationHeader)
			: base(serverAddress, authentificationHeader)
		{
			base.SupportedCommunicationFormat = SupportedCommunicationFormat.SignalR;
		}

		public SignalRTransportClient(string serverAddress, string authentificationHeader, IHttpClient customHttpClient)
			: this(serverAddress, authentificationHeader)
		{
		}

		public override void Dispose()
		{
			try
			{
				if (_internalHub != null)
				{
					// The handler is removed before the hub is disposed, so the hub's own shutdown
					// does not call OnHubStateChanged. Any exception while tearing down the hub is
					// swallowed, so base.Dispose below still runs.
					_internalHub.StateChanged -= OnHubStateChanged;
					HubConnection internalHub = _internalHub;
					_internalHub = null;
					internalHub?.Dispose();
				}
			}
			catch (Exception)
			{
			}
			base.Dispose();
		}

		public override async Task<TransportClientResponse> SetupConnectionAsync()
		{
			_internalHub = new HubConnection(base.ServerAddress);
			_internalHub.StateChanged += OnHubStateChanged;
			_internalHub.Headers.Add("Authorization", base.AuthentificationHeader);
			// The proxy and all handlers are set up before Start, because the SignalR client does
			// not allow new hub proxies once the connection has started.
			_internalProxy = _internalHub.CreateHubProxy("MediaHub");
			_internalProxy.On<Guid, SignalREvent.PlayerState>("receivePlayerState", OnReceivePlayerState);
			_internalProxy.On<Guid, SignalREvent.StreamingStatus>("receiveStreamingConnectionStatus", OnReceiveStreamingConnectionStatus);
			_internalProxy.On<Guid, SignalREvent.ErrorDetails>("receiveErrorDetails", OnReceiveErrorDetails);
			_internalProxy.On<Guid, SignalREvent.PlaySpeedChange>("receivePlaySpeedChange", OnReceivePlaySpeedChange);
			_internalProxy.On<Guid, SignalREvent.TimelineContentUpdate>("receiveTimelineContent", OnReceiveTimelineContent);
			_internalProxy.On<Guid, string>("teardown", OnStreamTeardown);
			// Handler type arguments must match the argument order the server sends; raw H.264
			// sends the frame info before the byte buffer, unlike segments.
			_internalProxy.On<Guid, byte[], DateTime, int>("receiveJpeg", OnReceiveJpeg);
			_internalProxy.On<Guid, byte[], SignalREvent.SegmentInfo>("receiveSegment", OnReceiveSegmentH264);
			_internalProxy.On<Guid, SignalREvent.RawH264FrameInfo, byte[]>("receiveRawH264", OnReceiveRawH264);
			_internalProxy.On<Guid, SignalREvent.ExportProgress>("receiveExportStatus", OnExportProgressReceived);
			if (ClientTransport != null)
			{
				// With a caller-supplied transport, the certificate callback wrapper in the other
				// branch is not used.
				await _internalHub.Start(ClientTransport);
			}
			else
			{
				// The lambda adapts the base callback, which takes an object sender and an
				// X509Certificate, to the delegate type the HTTP client expects.
				await _internalHub.Start(new SignalRHttpClient((HttpRequestMessage sender, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => OnServerCertificateValidationCallback(sender, certificate, chain, sslPolicyErrors))).ConfigureAwait(continueOnCapturedContext: false);
			}
			// Until this assignment ConnectionId is null, so the base handlers drop any hub
			// message that arrives before it.
			base.ConnectionId = _internalHub.ConnectionId;
			return new TransportClientResponse(HttpStatusCode.OK, isRaw: false);
		}

		private void OnHubStateChanged(StateChange state)
		{
			// Only Disconnected is acted on; the Connected setter then raises OnTransportClosed
			// once for the change.
			if (state.NewState == ConnectionState.Disconnected)
			{
				base.Connected = false;
			}
		}
	}
}
