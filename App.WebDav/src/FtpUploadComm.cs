/*
 * Moves files between local disk and a remote server. DownloadFile writes bytes that arrived
 * before the call, then the rest of the network stream, to a local file. While writing it feeds an
 * optional hasher and throttled status events, and at the end it checks the length and hash.
 * UploadFile and UploadFileTo both go through UploadFileCore, which holds a per-object lock and
 * sends the file by a packet-payload, HTTP or FTP path. SendRequest builds and writes a
 * DownloadRequest's web request, and QueryRemoteFile fills in its content length and last-modified
 * time, retrying on transient network errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Net;
using System.IO;
using System.Threading;
using ElvavelDotNetClient;

namespace App.WebDav
{
    internal sealed partial class FtpUploadComm : IComm, IDownloadOptions, IDisposable
    {
        /// <summary>
        /// Streams a download into fileName, which is created or truncated with no sharing. Bytes
        /// in incomingHash are written first, then source is read in hashBuffer-sized chunks. A
        /// negative job.ContentLength means the length is unknown, so reading runs to end of stream
        /// and the length check is skipped.
        /// </summary>
        private static void DownloadFile(
            TransferJob job,
            Stream source,
            string fileName,
            byte[] incomingHash,
            byte[] hashBuffer)
        {
            try
            {
                int bytesRead;
                using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // Bytes written since the last status event; it is reset to zero after each
                    // SendStatus so the throttle measures progress per interval.
                    long payloadRemaining = 0;
                    // A zero timer start lets the first isItTimeForAnEvent check see the whole
                    // elapsed time since the epoch.
                    DateTime timerStart = new DateTime(0);
                    long totalRead = 0;

                    if (job.StatusDelegate != null)
                    {
                        if (isItTimeForAnEvent(timerStart, payloadRemaining, fs.Position, job.BytesTransferred))
                        {
                            timerStart = DateTime.Now;
                            SendStatus(job, fileName, fs);
                            payloadRemaining = 0;
                        }
                    }
                    // write the first part of the file we received
                    if (incomingHash != null)
                    {
                        // These bytes count toward totalRead, so a file already fully covered by
                        // them skips the network read below.
                        if (incomingHash.Length > 0)
                        {
                            fs.Write(incomingHash, 0, incomingHash.Length);

                            if (job.ContentHasher != null)
                                job.ContentHasher.TransformBlock(incomingHash, 0, incomingHash.Length, null, 0);

                            payloadRemaining += (uint)incomingHash.Length;
                            totalRead += (uint)incomingHash.Length;
                        }
                    }

                    // The network is read when the length is unknown or zero, or when the initial
                    // bytes fall short of it. Example: ContentLength 1000 with 200 initial bytes
                    // gives 200 < 1000, so the remaining 800 are read.
                    if (job.ContentLength <= 0 || (long)totalRead < job.ContentLength)
                    {
                        // read from net
                        using (var stream = new TimeoutStream(source))
                        {
                            // The c992ebc3d6146f0a7d571ef1f04e3ac51 value is multiplied by 1000
                            // because ReadTimeout takes milliseconds, and zero maps to
                            // Timeout.Infinite. If the value is absent or the stream cannot time
                            // out, the stream keeps its default.
                            if (stream.CanTimeout && job.Comm.c992ebc3d6146f0a7d571ef1f04e3ac51.HasValue)
                            {
                                stream.ReadTimeout = job.Comm.c992ebc3d6146f0a7d571ef1f04e3ac51.Value == 0u
                                    ? Timeout.Infinite
                                    : (int)job.Comm.c992ebc3d6146f0a7d571ef1f04e3ac51.Value * 1000;
                            }
                            // An OverallTimeout is set only for positive values; otherwise the
                            // stream keeps its own default.
                            if (job.Comm.ca0e13b0c8aebf268e4bd1c39f21d0c64 > 0)
                            {
                                stream.OverallTimeout = job.Comm.ca0e13b0c8aebf268e4bd1c39f21d0c64;
                            }
                            using (var br = new BinaryReader(stream))
                            {
                                // Each chunk is written, counted, reported and hashed in that
                                // order, so the hasher sees exactly the bytes on disk.
                                while ((bytesRead = br.Read(hashBuffer, 0, hashBuffer.Length)) > 0)
                                {
                                    fs.Write(hashBuffer, 0, bytesRead);
                                    payloadRemaining += (uint)bytesRead;
                                    totalRead += (uint)bytesRead;
                                    if (job.StatusDelegate != null)
                                    {
                                        if (isItTimeForAnEvent(timerStart, payloadRemaining, fs.Position, job.BytesTransferred))
                                        {
                                            timerStart = DateTime.Now;
                                            SendStatus(job, fileName, fs);
                                            payloadRemaining = 0;
                                        }
                                    }
                                    if (job.ContentHasher != null)
                                    {
                                        job.ContentHasher.TransformBlock(hashBuffer, 0, bytesRead, null, 0);
                                    }
                                    // A single read can overshoot the known length, for example
                                    // 900 bytes when 800 remain. totalRead then exceeds
                                    // ContentLength and the check after the loop throws.
                                    if (job.ContentLength >= 0 && (long)totalRead >= job.ContentLength)
                                        break; // if we know it's end of content
                                }
                            }
                        }
                    }
                    // end of download
                    fs.Flush();
                    // BytesTransferred is read from the stream position after Flush and before
                    // Close, so it reflects all buffered bytes.
                    job.BytesTransferred = fs.Position;
                    fs.Close();

                    // Example: ContentLength 1000 with only 950 bytes received throws here. The
                    // file is left on disk with the partial data.
                    if (job.ContentLength >= 0 && job.ContentLength != (long)totalRead)
                    {
                        throw LengthMismatchErrors.Create(string.Format(LocalizedText.Translate("Error, number of bytes received: {0} do not match content length {1}"), totalRead, job.ContentLength));
                    }

                    if (job.ContentHasher != null)
                    {
                        // A zero-length final block completes the hash so that ContentHasher.Hash
                        // can be read for the comparison.
                        byte[] finalHash = job.ContentHasher.TransformFinalBlock(hashBuffer, 0, 0);
                        if (!HashComparer.AreEqual(new HashAlgorithmType(), job.ContentHasher.Hash, job.ContentHash))
                        {
                            throw HashMismatchErrors.Create(string.Format("Error, hash mismatch: {0} {1}", job.ContentHasher.Hash, job.ContentHash));
                        }
                    }

                }
            }
            catch (IOException ioex)
            {
                // SharingViolationError turns a file-in-use IOException into a
                // DownloadFileInUseException. When it returns null, the original exception is
                // rethrown with its stack intact.
                DownloadFileInUseException e = SharingViolationError(ioex, fileName);
                if (e != null)
                    throw e;
                else
                    throw;
            }
            // This is here incase the file is empty and we never made it in the above if() statements
            if (job.StatusDelegate != null)
                SendStatus(job, fileName, ProgressPhase.Finished);
        }

        /// <summary>
        /// Appends one "key=value" line per tag, with a null value written as empty. Example:
        /// {a:"1", b:null} yields "a=1" and "b=". A null or empty dictionary leaves sb unchanged.
        /// </summary>
        private static void BuildTaggedFile(StringBuilder sb, Dictionary<string, string> tags)
        {
            if (tags == null || tags.Count <= 0)
            {
                return;
            }
            foreach (KeyValuePair<string, string> p in tags)
            {
                sb.AppendLine(String.Format("{0}={1}", p.Key, p.Value ?? String.Empty));
            }
        }

        /// <summary>
        /// filePath is used as the storage folder and fileName as the path inside it; no
        /// destination name is given and putWithNoXml is false.
        /// </summary>
        public void UploadFile(string filePath, string fileName, UploadOverwritePolicy policy, UploadStatusDelegate statusDelegate, object statusUserData, out string uploadLocation)
        {
            UploadFileCore(false, filePath, fileName, null, policy, statusDelegate, statusUserData, out uploadLocation);
        }

        /// <summary>
        /// Same as UploadFile but with putWithNoXml true and an explicit destination file name.
        /// </summary>
        public void UploadFileTo(string fileStoragePath, string localfilePath, string fileName, UploadOverwritePolicy policy, UploadStatusDelegate statusDelegate, object statusUserData, out string uploadLocation)
        {
            UploadFileCore(true, fileStoragePath, localfilePath, fileName, policy, statusDelegate, statusUserData, out uploadLocation);
        }

        /// <summary>
        /// The file is validated and must exist before the lock is taken. TryEnter does not wait,
        /// so a second concurrent upload on the same object fails at once with a concurrency error
        /// instead of blocking.
        /// </summary>
        internal void UploadFileCore(bool putWithNoXml, string fileStoragePath, string localfilePath, string destinationFileName, UploadOverwritePolicy policy, UploadStatusDelegate statusDelegate, object statusUserData, out string uploadLocation)
        {
            // Assigned up front so every return path has a value; it becomes non-null only after
            // an upload finishes without throwing.
            uploadLocation = null;
            // The local file is the storage path combined with the relative name.
            string fileName = Path.Combine(fileStoragePath, localfilePath);
            ValidateAppModel(ApplicationModelType.placement_upload);
            if (IsPacketTypePayload())
            {
                ValidateAppModel(ApplicationModelType.placement_upload2);
            }
            if (!File.Exists(fileName))
                throw new FileNotFoundException(LocalizedText.Translate("Error, file not found."), fileName);
            if (Monitor.TryEnter(ca2d46391dd9b6a8b6a099f08c4a16092))
            {
                try
                {
                    // cdd750217a057b18f3bdb75db5418aa79 is cleared both before the upload and in
                    // the finally block, so it never stays set past one call.
                    cdd750217a057b18f3bdb75db5418aa79 = false;
                    if (IsPacketTypePayload())
                    {
                        UploadWithRetries(putWithNoXml, fileStoragePath, localfilePath, policy, statusDelegate, statusUserData);
                    }
                    else
                    {
                        HttpWebRequest uploadRequest = null;
                        FtpWebRequest uploadFtpRequest = null;
                        WebRequest req = CreateWebRequest();
                        uploadRequest = (req as HttpWebRequest);
                        uploadFtpRequest = (req as FtpWebRequest);
                        // Only HTTP and FTP request types are handled; any other WebRequest
                        // returned by CreateWebRequest is rejected here.
                        if (uploadRequest == null && uploadFtpRequest == null)
                        {
                            throw FileMissingErrors.Create(String.Format(LocalizedText.Translate("Error, agent type {0} is not supported"), c903fa45bcdfeb8a53a5b3bf68f2c7816));
                        }
                        if (uploadRequest != null)
                        {
                            UploadFile_HttpWebRequest(putWithNoXml, fileStoragePath, localfilePath, destinationFileName, policy, statusDelegate, statusUserData, uploadRequest);
                        }
                        else
                        {
                            if (uploadFtpRequest != null)
                            {
                                UploadFileCore(fileStoragePath, localfilePath, policy, statusDelegate, statusUserData, uploadFtpRequest);
                            }
                        }
                    }

                    // The reported location prefers cef73f08bfa207a07e1af393c752d134c and falls
                    // back to c903fa45bcdfeb8a53a5b3bf68f2c7816 when it is null.
                    uploadLocation = cef73f08bfa207a07e1af393c752d134c ?? c903fa45bcdfeb8a53a5b3bf68f2c7816;
                }
                finally
                {
                    cdd750217a057b18f3bdb75db5418aa79 = false;
                    Monitor.Exit(ca2d46391dd9b6a8b6a099f08c4a16092);
                }
            }
            else
            {
                throw ConcurrentAccessErrors.Create(LocalizedText.Translate("Error. multiple uploads on same object is not supported, thread unavailable"));
            }
        }

        /// <summary>
        /// Resets the request's error and response so leftovers from an earlier attempt are not
        /// seen. It builds a fresh HTTP request with a normalized method, then writes it
        /// synchronously for PutWithNoXml requests and asynchronously otherwise.
        /// </summary>
        private void SendRequest(DownloadRequest request)
        {
            request.Error = null;
            request.Request = CreateWebRequest() as HttpWebRequest;
            NormalizeMethod(request.Request);
            request.Response = null;
            if (request.PutWithNoXml)
            {
                WriteRequestSync(request);
            }
            else
            {
                WriteRequestAsync(request);
            }
        }

        /// <summary>
        /// Leaves the method unchanged when it matches either of the two table entries; any other
        /// method is replaced with entry 58192.
        /// </summary>
        private static void NormalizeMethod(HttpWebRequest request)
        {
            if (StringHelper.AreDifferent(request.Method, StringTable.Get(61137)))
            {
                if (StringHelper.AreDifferent(request.Method, StringTable.Get(58192)))
                {
                    request.Method = StringTable.Get(58192);
                }
            }
        }

        /// <summary>
        /// Loops until a response with status OK stores the content length and the UTC
        /// last-modified time, then breaks. retryCount counts transient network failures, and going
        /// past cf0cd86e04cc469877b0d68c5c1348092 throws.
        /// </summary>
        private void QueryRemoteFile(DownloadRequest request, bool notify, out bool retry, out uint retryCount)
        {
            retryCount = 0;
            retry = false;
            while (retryCount <= request.RetryCount)
            {
                HttpWebResponse serverResponse = null;
                try
                {
                    try
                    {
                        HttpWebRequest queryRequest;
                        if (!request.PutWithNoXml)
                        {
                            queryRequest = CreateWebRequest() as HttpWebRequest;
                        }
                        else
                        {
                            // PutWithNoXml requests query the resolved
                            // c903fa45bcdfeb8a53a5b3bf68f2c7816 location instead of the default
                            // request target.
                            queryRequest = CreateWebRequest(ResolveUri(c903fa45bcdfeb8a53a5b3bf68f2c7816)) as HttpWebRequest;
                        }
                        queryRequest.Method = StringTable.Get(61231);
                        // KeepAlive is off so each query attempt uses its own connection.
                        queryRequest.KeepAlive = false;
                        serverResponse = queryRequest.GetResponse() as HttpWebResponse;
                        if (notify)
                        {
                            OnServerResponse(this, (int)serverResponse.StatusCode, serverResponse);
                        }
                        if (serverResponse.StatusCode != HttpStatusCode.OK)
                        {
                            throw HttpStatusErrors.Create((int)serverResponse.StatusCode, String.Format(LocalizedText.Translate("Error ({0}): {1}"), serverResponse.StatusCode, serverResponse.StatusDescription));
                        }
                        request.ContentLength = serverResponse.ContentLength;
                        request.LastModifiedUtc = serverResponse.LastModified.ToUniversalTime();
                        break;
                    }
                    catch (TransientNetworkException)
                    {
                        retryCount = retryCount + 1;
                        if (retryCount > cf0cd86e04cc469877b0d68c5c1348092)
                        {
                            throw RetryExhaustedErrors.Create(LocalizedText.Translate(StringTable.Get(61144)), null);
                        }
                    }
                    catch (WebException webEx)
                    {
                        serverResponse = webEx.Response as HttpWebResponse;
                        if (serverResponse != null)
                        {
                            // Only a Moved status sets retry; the method then returns and leaves
                            // the retry to the caller. Any other WebException becomes an error
                            // carrying the HTTP status code, or the WebExceptionStatus when there
                            // is no response.
                            retry = serverResponse.StatusCode == HttpStatusCode.Moved;
                        }
                        if (!retry)
                        {
                            int status = serverResponse == null ? (int)webEx.Status : (int)serverResponse.StatusCode;
                            throw HttpStatusErrors.Create(status, String.Format(LocalizedText.Translate("Error ({0}): {1}"), status, webEx.Message));
                        }
                        break;
                    }
                }
                finally
                {
                    // The response is closed on every path, including an error response taken from
                    // a WebException.
                    if (serverResponse != null)
                    {
                        serverResponse.Close();
                    }
                }
            }
        }
    }
}
