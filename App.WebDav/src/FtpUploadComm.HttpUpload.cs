/*
 * Uploads content over HTTP with HttpWebRequest in two forms: a multipart/form-data POST that
 * wraps the content between a form header and a closing boundary, or a raw POST or PUT body that
 * can resume from an offset with Content-Range. Each WriteRequest method configures the request,
 * starts BeginGetRequestStream and blocks on request.Completed. The matching stream callback
 * writes the body and begins the response, and OnResponseReceived2 checks the status and signals
 * Completed. Errors at any stage are stored in request.Error rather than thrown, so the caller
 * reads Error after the write method returns. EnsureRemoteDirectories and ResourceExists probe the
 * target's parent path with HEAD requests.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace App.WebDav
{
    internal sealed partial class FtpUploadComm : ElvavelDotNetClient.IComm, IDownloadOptions, IDisposable
    {
        private void EnsureRemoteDirectories(DownloadRequest request)
        {
            char[] separators;
            Uri uri;
            string directory;
            string[] segments;
            string path;
            separators = new char[2];
            separators[0] = '/';
            separators[1] = '\\';
            uri = new Uri(this.Url);
            // Path.GetDirectoryName may return backslashes, and for a file at the root it gives a
            // lone separator, which the trim below reduces to empty.
            directory = Path.GetDirectoryName(uri.AbsolutePath);
            if (!string.IsNullOrEmpty(directory))
            {
                directory = directory.Trim(separators).Replace('\\', '/');
            }

            if (string.IsNullOrEmpty(directory))
            {
                return;
            }

            // GetLeftPart(UriPartial.Authority) keeps scheme, host and port, so the probe URL
            // drops the file name and any query; a 403 here is tolerated and counts as not
            // existing.
            if (this.ResourceExists(request, string.Concat(uri.GetLeftPart(UriPartial.Authority), "/", directory, "/"), false))
            {
                return;
            }

            segments = directory.Split(separators);
            path = string.Concat(uri.GetLeftPart(UriPartial.Authority), "/");
            foreach (string segment in segments)
            {
                path = string.Concat(path, segment, "/");
                // The result is ignored; passing true makes a 403 on any prefix throw, unlike the
                // whole-path check above.
                this.ResourceExists(request, path, true);
            }
        }

        /// <summary>
        /// Sends one HEAD request and returns true only for 200. A 404 returns false, and a 403
        /// returns false unless throwOnForbidden is set. Any other outcome throws HttpException,
        /// including a success code other than 200 and a failure with no HTTP response, where the
        /// WebExceptionStatus value becomes the code.
        /// </summary>
        private bool ResourceExists(DownloadRequest request, string url, bool throwOnForbidden)
        {
            bool exists;
            HttpWebRequest webRequest;
            HttpWebResponse response;
            exists = false;
            webRequest = null;
            response = null;

            try
            {
                webRequest = this.CreateRequest(url) as HttpWebRequest;
                webRequest.Method = "Head";
                webRequest.KeepAlive = false;
                response = (HttpWebResponse)webRequest.GetResponse();
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // Thrown inside the try, this is not a WebException, so it leaves the method
                    // directly after the finally block closes the response.
                    throw new HttpException((int)response.StatusCode, string.Format("Unexpected response received from EvvoDor.  (StatusCode={0}, Description='{1}')", response.StatusCode, response.StatusDescription));
                }

                exists = true;
            }
            catch (WebException ex)
            {
                response = ex.Response as HttpWebResponse;
                if (response == null || ((response.StatusCode != HttpStatusCode.NotFound) && ((response.StatusCode != HttpStatusCode.Forbidden) || throwOnForbidden)))
                {
                    int status;
                    status = (response == null) ? (int)ex.Status : (int)response.StatusCode;
                    throw new HttpException(status, string.Format("Unexpected response received from EvvoDor.  (StatusCode={0}, Description='{1}')", status, ex.Message));
                }

                // Only a 404 or a tolerated 403 reaches here, so this yields false.
                exists = response.StatusCode == HttpStatusCode.OK;
            }
            finally
            {
                // Closes whichever response was obtained, whether from success or from the
                // WebException.
                if (response != null)
                {
                    response.Close();
                }
            }

            return exists;
        }

        /// <summary>
        /// Sends the content as a multipart/form-data POST and blocks until a callback signals
        /// request.Completed; failures here or in the callbacks end up in request.Error, not as
        /// exceptions.
        /// </summary>
        private void WriteRequestSync(DownloadRequest request)
        {
            try
            {
                this.ParseUrl(request);
                request.Request.Method = "POST";
                request.Request.ProtocolVersion = ((this.ProtocolVersion2 == HttpVersion.Version10) ? this.ProtocolVersion2 : HttpVersion.Version11);
                request.Request.UserAgent = this.Host;
                if (!this.headers.ContainsKey("Content-Type"))
                {
                    request.Request.ContentType = string.Format("{0}; boundary={1}", "multipart/form-data", request.Boundary);
                }

                // ContentLength must equal the exact bytes OnRequestStreamReadySync writes: the
                // content left after StartOffset plus the ASCII form header and footer. Those are
                // rebuilt the same way there, so a change to one side must be matched in the
                // other.
                long contentLength = request.TotalLength;
                if (request.StartOffset.HasValue)
                {
                    contentLength -= request.StartOffset.Value;
                }

                StringBuilder header = new StringBuilder();
                FtpUploadComm.AppendFormHeader(request, header);
                contentLength += (long)Encoding.ASCII.GetBytes(header.ToString()).Length;
                // The sixth slot stays null, and Concat treats it as empty. With boundary XYZ and
                // a CRLF newline, the footer is CRLF--XYZ--CRLF, which is 11 bytes.
                string[] footer = new string[6];
                footer[0] = Environment.NewLine;
                footer[1] = "--";
                footer[2] = request.Boundary;
                footer[3] = "--";
                footer[4] = Environment.NewLine;
                contentLength += (long)Encoding.ASCII.GetBytes(string.Concat(footer)).Length;
                request.Request.ContentLength = contentLength;
                this.ApplyHeaders(request.Request, this.headers);
                // Without credentials the body streams straight out instead of being buffered in
                // memory; buffering stays on when credentials are set, so HttpWebRequest can
                // resend the body after an authentication challenge.
                if (this.credentials == null)
                {
                    request.Request.AllowWriteStreamBuffering = false;
                }

                // Reset before starting so a leftover signal cannot release WaitOne early; the
                // wait ends when a stream callback fails or OnResponseReceived2 finishes.
                request.Completed.Reset();
                IAsyncResult asyncResult = request.Request.BeginGetRequestStream(new AsyncCallback(FtpUploadComm.OnRequestStreamReadySync), request);
                this.RegisterTimeout(request, asyncResult);
                request.Completed.WaitOne();
            }
            catch (Exception ex)
            {
                request.Error = ex;
            }
        }

        /// <summary>
        /// Sends the content as a raw body with PUT, or with POST when DefaultVerb is POST in any
        /// casing, and blocks on Completed the same way as WriteRequestSync.
        /// </summary>
        private void WriteRequestAsync(DownloadRequest request)
        {
            try
            {
                request.Request.Method = (this.DefaultVerb.Equals("POST", StringComparison.CurrentCultureIgnoreCase) ? "POST" : "PUT");
                HttpWebRequest webRequest = request.Request;
                Version version;
                if (this.ProtocolVersion2 == HttpVersion.Version10)
                {
                    version = this.ProtocolVersion2;
                }
                else
                {
                    version = HttpVersion.Version11;
                }

                webRequest.ProtocolVersion = version;
                request.Request.ContentLength = request.TotalLength - ((request.StartOffset.HasValue ? request.StartOffset.Value : 0L));
                request.Request.UserAgent = this.Host;
                if (!this.headers.ContainsKey("Content-Type"))
                {
                    request.Request.ContentType = "application/octet-stream";
                }

                this.ApplyHeaders(request.Request, this.headers);
                // For a resumed upload with TotalLength 1000 and StartOffset 400, the body is 600
                // bytes and this header reads bytes 400-999/1000; an offset of 0 sends no
                // Content-Range.
                if (request.StartOffset.HasValue && (request.StartOffset.Value > 0L))
                {
                    request.Request.Headers.Add("Content-Range", string.Format("bytes {0}-{1}/{2}", request.StartOffset.Value, request.TotalLength - 1L, request.TotalLength));
                }

                if (this.credentials == null)
                {
                    request.Request.AllowWriteStreamBuffering = false;
                }

                request.Completed.Reset();
                IAsyncResult asyncResult = request.Request.BeginGetRequestStream(new AsyncCallback(FtpUploadComm.OnRequestStreamReadyAsync), request);
                this.RegisterTimeout(request, asyncResult);
                request.Completed.WaitOne();
            }
            catch (Exception ex)
            {
                request.Error = ex;
            }
        }

        /// <summary>
        /// Runs when the request stream is ready: writes the ASCII form header, hands the content
        /// and the closing-boundary bytes to WriteContent, then starts the response with its own
        /// timeout. On failure it records the error and sets Completed itself, because
        /// OnResponseReceived2 will not run; if AsyncState is not a DownloadRequest, nothing can be
        /// signalled.
        /// </summary>
        private static void OnRequestStreamReadySync(IAsyncResult asyncResult)
        {
            DownloadRequest request = null;
            Stream stream = null;
            try
            {
                request = (DownloadRequest)asyncResult.AsyncState;
                HttpWebRequest webRequest = request.Request;
                stream = webRequest.EndGetRequestStream(asyncResult);
                StringBuilder header = new StringBuilder();
                FtpUploadComm.AppendFormHeader(request, header);
                byte[] bytes = Encoding.ASCII.GetBytes(header.ToString());
                stream.Write(bytes, 0, bytes.Length);
                byte[] footerBytes;
                IAsyncResult responseResult;
                string[] footer = new string[6];
                footer[0] = Environment.NewLine;
                footer[1] = "--";
                footer[2] = request.Boundary;
                footer[3] = "--";
                footer[4] = Environment.NewLine;
                footerBytes = Encoding.ASCII.GetBytes(string.Concat(footer));
                FtpUploadComm.WriteContent(request, stream, footerBytes);
                responseResult = webRequest.BeginGetResponse(new AsyncCallback(FtpUploadComm.OnResponseReceived2), request);
                FtpUploadComm.RegisterResponseTimeout(request, responseResult);
            }
            catch (Exception ex)
            {
                if (request != null)
                {
                    request.Error = ex;
                    request.Completed.Set();
                }
            }
        }

        /// <summary>
        /// Follows the same sequence as OnRequestStreamReadySync without the form header, passing
        /// null where the multipart footer would go.
        /// </summary>
        private static void OnRequestStreamReadyAsync(IAsyncResult asyncResult)
        {
            DownloadRequest request = null;
            Stream stream = null;
            try
            {
                request = (DownloadRequest)asyncResult.AsyncState;
                HttpWebRequest webRequest = request.Request;
                stream = webRequest.EndGetRequestStream(asyncResult);
                FtpUploadComm.WriteContent(request, stream, null);
                IAsyncResult responseResult = webRequest.BeginGetResponse(new AsyncCallback(FtpUploadComm.OnResponseReceived2), request);
                FtpUploadComm.RegisterResponseTimeout(request, responseResult);
            }
            catch (Exception ex)
            {
                if (request != null)
                {
                    request.Error = ex;
                    request.Completed.Set();
                }
            }
        }

        /// <summary>
        /// Completes both upload paths: stores the response, lets HandlePostResponse process it
        /// when the owner's verb is exactly POST, and accepts only 200, 201 or 202. Errors go to
        /// request.Error, and the finally block closes the response and sets Completed even after
        /// the early returns in the catch blocks.
        /// </summary>
        private static void OnResponseReceived2(IAsyncResult asyncResult)
        {
            DownloadRequest request = null;
            WebResponse response;
            try
            {
                request = (DownloadRequest)asyncResult.AsyncState;
                response = request.Request.EndGetResponse(asyncResult);
                if ((response as HttpWebResponse) == null)
                {
                    throw new ArgumentNullException("UnknownEvvoDorResponse", "A response was not received from EvvoDor.");
                }

                request.Response = (HttpWebResponse)response;
                HttpStatusCode statusCode = request.Response.StatusCode;
                if (string.Equals(request.Owner.DefaultVerb, "POST"))
                {
                    FtpUploadComm.HandlePostResponse(request.Owner, (int)statusCode, request.Response);
                }

                if (statusCode != HttpStatusCode.OK && statusCode != HttpStatusCode.Accepted && statusCode != HttpStatusCode.Created)
                {
                    // This HttpException is caught by the general handler below and stored, not
                    // propagated.
                    throw new HttpException((int)statusCode, string.Format("Unexpected response received from EvvoDor.  (StatusCode={0}, Description='{1}')", request.Response.StatusCode, request.Response.StatusDescription));
                }
            }
            catch (WebException ex)
            {
                if (request != null)
                {
                    HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                    // With no HTTP response, the status counts as 503 for the check below.
                    int status = (int)((errorResponse == null) ? HttpStatusCode.ServiceUnavailable : errorResponse.StatusCode);
                    if (request.StartOffset.HasValue)
                    {
                        // A 5xx while resuming from a nonzero offset is reported as
                        // RequestAbortedException instead of the WebException: a 502 at offset 400
                        // gives RequestAbortedException, while the same 502 at offset 0 keeps the
                        // WebException.
                        if (request.StartOffset.Value > 0L && status >= 500 && status < 600)
                        {
                            request.Error = new RequestAbortedException();
                            return;
                        }
                    }

                    request.Error = ex;
                }

                return;
            }
            catch (Exception ex)
            {
                if (request != null)
                {
                    request.Error = ex;
                }

                return;
            }
            finally
            {
                if (request.Response != null)
                {
                    request.Response.Close();
                }

                request.Completed.Set();
            }
        }
    }
}
