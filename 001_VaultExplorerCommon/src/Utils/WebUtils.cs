/*
 * Downloads a URL to a file with HttpClient. The string overload turns the address into a Uri and
 * calls the Uri overload. That overload sends a GET through a handler with the proxy ClientUtils
 * returns for the URI, checks the status, then streams the body into the file. With a scheduler,
 * each await goes through ConfigureScheduler with it; without one, ConfigureAwait(false) is used.
 */
using Altium.Sdk.DxpAppServer;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using VaultExplorer.Common.Threading;

namespace VaultExplorer.Common.Utils
{
    internal static class WebUtils
    {
        /// <summary>
        /// Buffer size in bytes (4096) for the output FileStream.
        /// </summary>
        private const int DefaultBufferSize = 0x1000;

        public static Task DownloadAsync(string requestUri, string filename, TaskScheduler scheduler)
        {
            if (requestUri == null)
            {
                throw new ArgumentNullException(nameof(requestUri));
            }

            // new Uri throws UriFormatException when the string is not an absolute URI.
            return DownloadAsync(new Uri(requestUri), filename, scheduler);
        }

        public static async Task DownloadAsync(Uri requestUri, string filename, TaskScheduler scheduler)
        {
            if (filename == null)
            {
                throw new ArgumentNullException(nameof(filename));
            }

            // The handler, client and request are created for each call and disposed when the
            // download ends or fails.
            using (var httpClientHandler = new HttpClientHandler { Proxy = ClientUtils.GetClientWebProxy(requestUri) })
            using (HttpClient httpClient = new HttpClient(httpClientHandler))
            using (var request = new HttpRequestMessage(HttpMethod.Get, requestUri))
            {
                var responseTask = httpClient.SendAsync(request);
                HttpResponseMessage response;
                if (scheduler != null)
                {
                    response = await responseTask.ConfigureScheduler(scheduler);
                }
                else
                {
                    response = await responseTask.ConfigureAwait(false);
                }

                // The HTTP status is checked first, so an error response body is not written to the
                // file.
                response.EnsureSuccessStatusCode();
                var contentStreamTask = response.Content.ReadAsStreamAsync();
                Stream responseStream;
                if (scheduler != null)
                {
                    responseStream = await contentStreamTask.ConfigureScheduler(scheduler);
                }
                else
                {
                    responseStream = await contentStreamTask.ConfigureAwait(false);
                }
                
                // The file is opened only after a successful status. FileMode.Create truncates an
                // existing file, and the last argument opens it for asynchronous I/O.
                using (var contentStream = responseStream)
                using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None, DefaultBufferSize, true))
                {
                    if (scheduler != null)
                    {
                        await contentStream.CopyToAsync(stream).ConfigureScheduler(scheduler);
                        // This return leaves through the using blocks, so both streams are still
                        // disposed.
                        return;
                    }

                    await contentStream.CopyToAsync(stream).ConfigureAwait(false);
                }
            }
        }
    }
}
