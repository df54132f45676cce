/*
 * Uploads a local file to an FTP or FTPS server, either writing it whole or first asking the
 * server about any existing copy. Unless the policy is OverwriteAll, SIZE and MDTM queries fill
 * the shared DownloadRequest's size and lastmod. Those values decide whether to refuse, skip,
 * resume or restart the upload. Missing parent directories are created before sending. The async
 * callbacks report their outcome through item.exception and item.aiodone, and errors leave the
 * class as cancellation, IOException or HttpException.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Web;
using ElvavelDotNetClient;

namespace App.WebDav {
  #region FtpUploadComm
  sealed partial class FtpUploadComm : IComm, IDownloadOptions, IDisposable {

    #region UploadFileCore
    /// <summary>
    /// Resume example: a remote size of 400 and a local length of 1000 with equal timestamps give
    /// startpos 400, seekpos 400 and item.size 600.
    /// </summary>
    private void UploadFileCore(string path, string dest, UploadOverwritePolicy policy, UploadStatusDelegate callback, object userobj, FtpWebRequest azrqst) {
      // missing starts true, so the OverwriteAll path skips all queries but still makes sure
      // remote directories exist.
      bool tls = Url.StartsWith("ftps", StringComparison.OrdinalIgnoreCase), missing = true;

      using (var item = new DownloadRequest(this, path, dest, callback, userobj, (object)azrqst)) {
        try {
          long startpos = 0;
          if (policy != UploadOverwritePolicy.OverwriteAll) {
            // get description
            FtpWebRequest req;
            req = CreateRequest() as FtpWebRequest;
            req.Method = "SIZE";
            req.KeepAlive = false;
            req.EnableSsl = tls;
            // Fills item.size from the reply, or sets missing when the server answers 550 file
            // unavailable.
            QueryRemoteFileInfo(item, req, out missing);

            if (!missing) {
              if (policy == UploadOverwritePolicy.CreateOnly) throw new IOException("File already exists on this path");
              req = CreateRequest() as FtpWebRequest;
              req.Method = "MDTM";
              req.KeepAlive = false;
              req.EnableSsl = tls;
              // The MDTM reply sets item.lastmod in UTC, so it can be compared with item.localmod.
              QueryRemoteFileInfo(item, req, out missing);
              // Only an exact timestamp match allows skipping or resuming; a different timestamp,
              // or a larger remote file, restarts from offset zero.
              if (item.lastmod == item.localmod) {
                if (item.size == item.length) {
                  // An identical remote copy needs no transfer, so the request is finalized and
                  // the method returns early.
                  FinalizeUpload(item, Path.Combine(item.path, item.dest), null);
                  return;
                }
                if (item.size < item.length)
                  startpos = item.size;
              }
            }
          }

          if (missing) EnsureRemoteDirectories(item, tls);
          if (startpos > 0) item.seekpos = startpos;
          // item.size no longer holds the remote size; from here it is the byte count still to
          // send.
          item.size = item.length - startpos;
          UploadInternal(item);
          // UploadInternal reports failure through item.exception; a WebException is converted by
          // WebserviceException before being thrown.
          if (item.exception != null) 
            throw (item.exception is WebException ? WebserviceException(item, (WebException)item.exception) : item.exception);
        } catch (Exception exc) {
          if (exc is OperationCanceledException || exc is IOException) {
            var ftpexc = exc as FtpStatusException;
            if (ftpexc != null) {
              int code = ftpexc.StatusCode;
              // CantOpenData is 425 and ConnectionClosed is 426, so only these data-connection
              // failures are marked Retryable before the rethrow.
              if (code >= (int)FtpStatusCode.CantOpenData && code <= (int)FtpStatusCode.ConnectionClosed)
                ftpexc.Retryable = true;
            }
            throw;
          }
          throw new HttpException("FTP communication failed.", exc);
        }
      }
    }
    #endregion
    #region QueryRemoteFileInfo
    /// <summary>
    /// Writes the result of one SIZE or MDTM request into item; callerror is set only for a 550
    /// reply, which callers treat as a missing file.
    /// </summary>
    private void QueryRemoteFileInfo(DownloadRequest item, FtpWebRequest req, out bool callerror) {
      callerror = false;
      FtpWebResponse resp = null;

      try {
        resp = (FtpWebResponse)req.GetResponse();

        // Any reply other than 213 FileStatus counts as failure even though the request completed.
        if (resp.StatusCode != FtpStatusCode.FileStatus)
          throw new FtpStatusException((int)resp.StatusCode, "");
        switch (req.Method) {
          case "SIZE":
            item.size = resp.ContentLength;
            break;
          case "MDTM":
            item.lastmod = resp.LastModified.ToUniversalTime();
            break;
        }
      } catch (WebException exc) {
        resp = (exc.Response as FtpWebResponse);
        // A file-unavailable reply is reported to the caller through callerror instead of an exception;
        // every other failure becomes an FtpStatusException carrying the server status, or the
        // WebException status when there is no response.
        if (resp != null) callerror = (resp.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable);
        if (!callerror) throw new FtpStatusException((int)(resp != null ? resp.StatusCode : (FtpStatusCode)exc.Status), "", exc);
      } finally {
        // Both the normal response and the one taken from the WebException are disposed here.
        if (resp != null) ((IDisposable)resp).Dispose();
      }
    }
    #endregion
    #region EnsureRemoteDirectories
    private void EnsureRemoteDirectories(DownloadRequest item, bool tls) {
      // check if the directory exists
      char[] sep = new char[] { '/', '\\' };
      var uri = new Uri(Url);
      string path = Path.GetDirectoryName(uri.AbsolutePath);
      // GetDirectoryName may use backslashes, so trimming and replacing give a relative
      // forward-slash path; a file at the root leaves it empty.
      if (!String.IsNullOrEmpty(path)) path = path.Trim(sep).Replace('\\', '/');
      if (String.IsNullOrEmpty(path)) return;// Means its the root

      bool success = false;
      // Any failure of the listing, including network errors, just leads to the creation loop
      // below.
      try {
        var req = CreateRequest(uri.GetLeftPart(UriPartial.Authority) + "/" + path + "/") as FtpWebRequest;
        req.Method = "LIST";
        req.KeepAlive = false;
        req.EnableSsl = tls;
        using (var resp = (FtpWebResponse)req.GetResponse()) {
          using (var s = new StreamReader(resp.GetResponseStream(), Encoding.ASCII)) s.ReadToEnd();
          resp.Close();
          success = true;
        }
      } catch { }
      if (success) return;

      // if not, create it
      string[] dirs = path.Split(sep);
      string cur = uri.GetLeftPart(UriPartial.Authority);
      // Segments are created from the root down, because a child directory cannot be made before
      // its parent.
      foreach (var dir in dirs) {
        cur = (cur + "/" + dir);
        var req = CreateRequest(cur) as FtpWebRequest;
        req.Method = "MKD";
        req.KeepAlive = false;
        req.EnableSsl = tls;

        var resp = default(FtpWebResponse);
        try {
          using (resp = (FtpWebResponse)req.GetResponse()) {
            if (resp.StatusCode != FtpStatusCode.FileActionOK && resp.StatusCode != FtpStatusCode.PathnameCreated)
              throw new FtpStatusException((int)resp.StatusCode, "");
            resp.Close();
          }
        } catch (WebException exc) {
          resp = (exc.Response as FtpWebResponse);
          // A 553 filename-not-allowed reply is tolerated and the loop moves on to the next
          // segment; every other error aborts.
          if (resp == null || resp.StatusCode != FtpStatusCode.ActionNotTakenFilenameNotAllowed)
            throw new FtpStatusException((int)(resp != null ? resp.StatusCode : (FtpStatusCode)exc.Status), "", exc);
        }
      }
    }
    #endregion

    #region Async callbacks
    /// <summary>
    /// Runs once the request stream is open: FillBuffer writes the data and the response is
    /// requested asynchronously. On failure the exception is stored and aiodone is set so the
    /// waiting side wakes.
    /// </summary>
    private static void OnRequestStreamReady(IAsyncResult result) {
      DownloadRequest item = null;
      var ns = default(Stream);
      try {
        item = (DownloadRequest)result.AsyncState;
        var req = (FtpWebRequest)item.wr;
        ns = req.EndGetRequestStream(result);
        FillBuffer(item, ns, null);

        IAsyncResult aresult = req.BeginGetResponse(new AsyncCallback(OnResponseReceived), item);
        SetAIOResult(item, aresult);
      } catch (Exception exc) {
        if (item != null) {
          item.exception = exc;
          item.aiodone.Set();
        }
      }
    }

    /// <summary>
    /// Statuses from 200 CommandOK up to, but not including, 503 BadCommandSequence count as
    /// success, so 226 passes and 550 throws. The outcome stays in item.exception, and aiodone is
    /// set in finally.
    /// </summary>
    private static void OnResponseReceived(IAsyncResult result) {
      DownloadRequest item = null;
      try {
        item = (DownloadRequest)result.AsyncState;
        var req = (FtpWebRequest)item.wr;
        var resp = req.EndGetResponse(result);
        if ((resp as FtpWebResponse) == null) throw new InvalidOperationException("Invalid web response");
        item.webresponse = (FtpWebResponse)resp;

        int status = (int)item.webresponse.StatusCode;
        if (status < (int)FtpStatusCode.CommandOK || status >= (int)FtpStatusCode.BadCommandSequence)
          throw new FtpStatusException(status, String.Format("EndPut: FTP error: {0} {1}", item.webresponse.StatusCode, item.webresponse.StatusDescription));
      } catch (Exception exc) {
        if (item != null) item.exception = exc;
      } finally {
        if (item.webresponse != null) item.webresponse.Close();
        item.aiodone.Set();
      }
    }
    #endregion

    #region UploadWithRetries
    /// <summary>
    /// Each WebException left in item.exception, up to item.Attempts times, closes the source,
    /// reopens it through GetDirname and GetLocalSource, and sends again. After that count it
    /// throws IOException.
    /// </summary>
    private void UploadWithRetries(bool isfile, string path, string dest, UploadOverwritePolicy policy, UploadStatusDelegate catchcallback, object userobj) {
      string fname, dir;
      int len;
      bool insts;
      bool missing = false;
      long startpos = 0;
      uint counter = 0;
      GetDirname(out fname, out dir, out len, out insts);

      try {
        using (var item = new DownloadRequest(this, isfile, path, dest, catchcallback, userobj, GetLocalSource(fname, len))) {
          if (policy != UploadOverwritePolicy.OverwriteAll) {
            // The remote lookup is done per file when uploading a file or when DefaultVerb is
            // non-empty.
            bool byfile = isfile || !DefaultVerb.Equals("");
            UploadWithRetry(item, byfile, out missing, out counter);
            CheckOverwrite(item, missing, policy, out startpos);
            // A startpos equal to item.length means the remote copy is already complete, so
            // nothing is sent.
            if (startpos == item.length) return;
          }
          if (startpos > 0) item.seekpos = startpos;

          SendFile(item, fname, len, dir, insts);
          while (item.exception is WebException) {
            counter++;
            if (counter <= item.Attempts) {
              // careless retry
              item.exception = null;
              item.source.Close();
              GetDirname(out fname, out dir, out len, out insts);
              item.source = GetLocalSource(fname, len);
              SendFile(item, fname, len, dir, insts);
            } else {
              throw new IOException("", null);
            }
          }// while
          if (item.exception is IOException) {
            item.exception = null;
            SendFile(item, fname, len, dir, insts);
          }
          // An IOException is rethrown unchanged; any other remaining error is wrapped in an
          // IOException.
          if (item.exception != null) {
            if (item.exception is IOException) throw (IOException)item.exception;
            throw new IOException("FTP communication failed.", item.exception);
          }
        }
      } catch (Exception exc) {
        // Cancellation and IO errors pass through unchanged, as in UploadFileCore; everything else
        // becomes an HttpException.
        if (exc is OperationCanceledException || exc is IOException) throw;
        throw new HttpException("FTP communication failed.", exc);
      }
    }
    #endregion
  }// FtpUploadComm
  #endregion
}
