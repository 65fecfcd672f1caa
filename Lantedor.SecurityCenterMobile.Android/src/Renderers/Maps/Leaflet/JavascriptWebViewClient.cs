using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Net.Http;
using Android.OS;
using Android.Webkit;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Services;
using Java.IO;
using Java.Security.Cert;
using Microsoft.Extensions.Logging;
using Exception = System.Exception;
using Object = Java.Lang.Object;

namespace Lantedor.SecurityCenterMobile.Android.Renderers.Maps.Leaflet
{
    public class JavascriptWebViewClient : WebViewClient
    {
        private readonly ILogger _logger;
        private readonly Action _pageFinishedCallback;

        private HashSet<string> _checkedSites = new HashSet<string>();
        private readonly object _errorLock = new object();

        public JavascriptWebViewClient(Action pageFinishedCallback)
        {
            _logger = InstanceResolver.Resolve<ILogger<JavascriptWebViewClient>>();
            _pageFinishedCallback = pageFinishedCallback;

#if DEBUG
            WebView.SetWebContentsDebuggingEnabled(true);
#endif
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            _pageFinishedCallback.Invoke();
        }

        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            // The request is cancelled unless the thumbprint check positively succeeds, including
            // when no certificate bytes are found or an exception is thrown.
            bool valid = false;

            try
            {
                Bundle sslCertificateBundle = SslCertificate.SaveState(error.Certificate);
                // The bundle key is the one SslCertificate.SaveState uses to store the raw X.509
                // certificate.
                byte[] certificateBytes = sslCertificateBundle.GetByteArray("x509-certificate");

                if (certificateBytes != null)
                {
                    var certificateFactory = CertificateFactory.GetInstance("X.509");
                    var certificate = certificateFactory.GenerateCertificate(new MemoryStream(certificateBytes));

                    var messageDigest = new SHA1CryptoServiceProvider();
                    byte[] sha1Bytes = messageDigest.ComputeHash(certificate.GetEncoded());

                    // The thumbprint is compared as uppercase hex with no separators, for example
                    // 40 characters for a SHA-1 hash.
                    var hexString = sha1Bytes.Aggregate(new StringBuilder(), (sb, v) => sb.Append(v.ToString("X2"))).ToString();

                    if (InstanceResolver.Resolve<ICertificateValidatorService>().ValidateThumbprint(error.Url, hexString))
                    {
                        valid = true;
                    }
                    else
                    {
                        _logger.LogWarning("Certificate not trusted: JavascriptWebViewClient, certificate from \"{host}\" is not found or not trusted", error.Url);
                    }
                }
            }
            catch(Exception e)
            {
                _logger.LogError(e, "Certificate error : JavascriptWebViewClient, a certificate related error occured");
            }
            finally
            {
                // The finally block guarantees the handler is answered exactly once, since WebView
                // waits for either Proceed or Cancel.
                if (valid)
                {
                    handler.Proceed();
                }
                else
                {
                    handler.Cancel();
                }
            }
        }
    }
}
