/*
 * Sends one local file as a multipart/form-data POST to the api/files/temp endpoint under the API
 * URL and returns the JSON reply. Upload opens the file and passes its stream to BuildRequest.
 * BuildRequest wraps the stream in one part named "file", adds the user agent, a timeout based on
 * file size, an optional bearer token and headers taken from the server URL, then sends it with a
 * new HttpClient. A 200 reply is parsed into a JObject and any other status gives null.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Adapters
{
    public class FileUploadClient
    {
        private CookieContainer _context;
        /// <summary>
        /// Added to the User-Agent header with ParseAdd, which throws FormatException if the text
        /// is not a valid product list.
        /// </summary>
        private readonly string _userAgent;
        private Uri _apiUrl;
        /// <summary>
        /// Its Host goes into the X-Cyralia-Host header, and the whole URI is sent as the Referer.
        /// </summary>
        private readonly Uri _serverUrl;
        private string _boundary;

        public FileUploadClient(Uri apiUrl, Uri serverUrl, CookieContainer context, string userAgent)
        {
            _apiUrl = apiUrl;
            _serverUrl = serverUrl;
            _context = context;
            _userAgent = userAgent;
        }

        /// <summary>
        /// Throws if the file cannot be opened; the file stays open until the reply is read,
        /// because the request body is streamed from it.
        /// </summary>
        public async Task<JObject> Upload(string path)
        {
            // Built by appending text to the API URL, so the URL needs a trailing slash: one
            // ending in /app/ gives .../app/api/files/temp, and one ending in /app gives
            // .../appapi/files/temp.
            var requestUrl = $"{_apiUrl}api/files/temp";
            using (var fileStream = File.OpenRead(path))
            {
                var fileName = Path.GetFileName(path);
                var headerBuilder = new StringBuilder();
                SetBoundary();
                headerBuilder.AppendLine("--" + _boundary);
                AddContentDispositionFile(headerBuilder, "file", fileName);
                var header = headerBuilder.ToString();

                var trailer = BuildTrailer();
                using var response = await BuildRequest(requestUrl, fileStream, header, trailer, fileName);

                // Only an exact 200 is parsed; any other status, 201 or 204 included, returns
                // null.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    string responseString;
                    JObject itog;
                    using (var responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (var responseReader = new StreamReader(responseStream))
                        {
                            responseString = responseReader.ReadToEnd();
                            // JObject.Parse throws if the body is not a JSON object, for example
                            // if it is an array or empty text.
                            itog = JObject.Parse(responseString);
                        }
                    }
                    return itog;
                }
                return null;
            }
        }


        private void SetBoundary()
        {
            _boundary = "-----------------------------" + DateTime.Now.Ticks.ToString("x");
        }

        private static void AddContentDispositionFile(StringBuilder headerBuilder, string name, string fileName)
        {
            headerBuilder.AppendLine("Content-Disposition: form-data; name=\"" + name + "\"" + "; filename=\"" + fileName + "\"");
            headerBuilder.AppendLine("Content-Type: application/octet-stream");
            headerBuilder.AppendLine();
        }

        private void AddContentDisposition(StringBuilder headerBuilder, string name, string value)
        {
            headerBuilder.AppendLine("Content-Disposition: form-data; name=\"" + name + "\"");
            headerBuilder.AppendLine();
            headerBuilder.AppendLine(value);
            headerBuilder.AppendLine("--" + _boundary);
        }

        /// <summary>
        /// Always ends with the closing --boundary-- delimiter; only a non-first part of a split
        /// upload also gets an endUpload field, set to true or false from isLastPart.
        /// </summary>
        private string BuildTrailer(bool isUploadByParts = false, bool isFirstPart = false, bool isLastPart = false)
        {
            var trailerBuilder = new StringBuilder();

            if (isUploadByParts && !isFirstPart)
            {
                trailerBuilder.AppendLine();
                trailerBuilder.AppendLine("--" + _boundary);
                trailerBuilder.AppendLine("Content-Disposition: form-data; name=\"endUpload\"");
                trailerBuilder.AppendLine();
                trailerBuilder.AppendLine(isLastPart.ToString().ToLower());
            }
            trailerBuilder.AppendLine();
            trailerBuilder.AppendLine("--" + _boundary + "--");
            trailerBuilder.AppendLine();
            return trailerBuilder.ToString();
        }


        private async Task<HttpResponseMessage> BuildRequest(string requestUrl, Stream byteArray, string header, string trailer, string nameFile = "")
        {
            // Each request gets its own boundary, a new GUID in N format (32 hex digits, no
            // hyphens).
            using (var content = new MultipartFormDataContent($"{Guid.NewGuid():N}"))
            {
                var contentType = "application/octet-stream";
                var fileName = Path.GetFileName(nameFile);

                // Reading Length needs a seekable stream, which a file opened with File.OpenRead
                // is; the same length sets the timeout.
                var fileContent = new StreamContent(byteArray)
                {
                    Headers =
                    {
                        ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "file",
                            FileName = fileName,
                            Size = byteArray.Length
                        },
                        ContentType = new MediaTypeHeaderValue(contentType)
                    }
                };
                content.Add(fileContent);
                var message = new HttpRequestMessage(HttpMethod.Post, requestUrl) { Content = content };
                // The reply can still be read after this client is disposed, because
                // ResponseContentRead buffers the whole body before SendAsync completes.
                using var httpclient = new HttpClient();
                httpclient.DefaultRequestHeaders.UserAgent.ParseAdd(_userAgent);

                httpclient.Timeout = GetTimeout(byteArray.Length);
                // The token is read at send time, and a blank token sends no Authorization header.
                if (!string.IsNullOrWhiteSpace(Settings.Default.AccessToken)) message.Headers.Add("Authorization", "Bearer " + Settings.Default.AccessToken);
                message.Headers.Add("Accept", "*/*");
                message.Headers.Add("X-Cyralia-Host", _serverUrl.Host);
                message.Headers.Referrer = _serverUrl;

                try
                {
                    var response = await httpclient.SendAsync(message, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false);
                    return response;
                }
                catch (Exception ex)
                {
                    var exceptionMessage = ex + Environment.NewLine;
                    var webException = ex as WebException;
                    if (webException != null)
                    {
                        var responseText = GetResponseMessage(webException);
                        if (!string.IsNullOrWhiteSpace(responseText)) exceptionMessage += Environment.NewLine + responseText;
                    }
                    throw new Exception(exceptionMessage);
                }
            }
        }

        /// <summary>
        /// Allows 131072 bytes per second plus a fixed 60 s, using integer division: a
        /// 10485760-byte file gives 80 + 60 = 140 s, and any file under 131072 bytes gets exactly
        /// 60 s.
        /// </summary>
        private TimeSpan GetTimeout(long length)
        {
            var bytesPerSecond = 131072;
            var time = length / bytesPerSecond;
            return TimeSpan.FromSeconds(time + 60);
        }

        private static string GetResponseMessage(WebException ex)
        {
            var response = ex.Response as HttpWebResponse;

            var responseText = string.Empty;

            using (var streamResponse = response.GetResponseStream())
            using (var streamRead = new StreamReader(streamResponse))
            {
                responseText = streamRead.ReadToEnd();
            }
            return responseText;
        }

        private JObject SendRequest(HttpWebRequest request)
        {
            using (var webResponse = request.GetResponse())
            using (var rs = webResponse.GetResponseStream())
            using (var sr = new StreamReader(rs))
            {
                var responseMessage = sr.ReadToEnd();
                var existingAttachment = JObject.Parse(responseMessage);
                return existingAttachment;
            }
        }
    }


}
