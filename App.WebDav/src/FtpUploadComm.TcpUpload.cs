/*
 * Builds HTTP-style request text and sends it over the TcpClient held by a DownloadRequest, either
 * directly on its NetworkStream or through SendSecure when the connection is secured.
 * UploadWithRetry wraps SendRequest in a loop bounded by the request's Attempts, reconnecting
 * after a cancelled attempt. SendFile computes a Content-Length that accounts for any resume
 * offset, the multipart form header and the boundary text. It then passes WriteBody to the stream,
 * and WriteBody hands WriteChunkHeader to WriteRequest as its header callback. ParseUrl sets the
 * field name, field value, target URL and boundary on the request, so it must run before anything
 * reads Boundary.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using ElvavelDotNetClient;
using ElvavelSystem;
using ElvavelComm;
using ElvavelCrypto;

namespace App.WebDav
{
	/// <summary>
	/// Type: TCPIP Client
	/// </summary>
	internal sealed partial class FtpUploadComm : IComm, IDownloadOptions, IDisposable
	{
		/*********************************************************************/
		#region Progress
		/*********************************************************************/

		// /====================================================================
		/// <summary>
		/// Sends the request and reconnects after a failed attempt
		/// </summary>
		/// <param name="p_oRequest">the request</param>
		/// <param name="p_bRetry">whether a cancelled attempt may be repeated</param>
		/// <param name="p_bNotFound">set by a failed attempt that was answered by the server</param>
		/// <param name="p_iAttempt">the number of the current attempt</param>
		// \====================================================================
		private void UploadWithRetry(DownloadRequest p_oRequest,
			bool p_bRetry,
			out bool p_bNotFound, out uint p_iAttempt)
		{
			// The attempt counter and the not-found flag start from table values, and the loop
			// runs while the counter does not exceed the request's Attempts.
			p_iAttempt = (uint)ConstantTable.Get(3286);
			p_bNotFound = ConstantTable.Get(3290) != 0;
			string sHost, sPath;
			int iPort;
			bool bSSL;
			// Host, path, port and SSL flag are parsed once here and again after every reconnect,
			// so each new TcpClient uses freshly parsed values.
			this.ParseElvavelClient(out sHost, out sPath, out iPort, out bSSL);

			while (p_iAttempt <= p_oRequest.Attempts)
			{
				try
				{
					// Multipart uploads send the path through GetHostPath; other requests send the
					// parsed path unchanged.
					this.SendRequest(p_oRequest, sHost, p_oRequest.UseMultipart ? this.GetHostPath(sPath) : sPath, iPort, bSSL);
				}
				catch (ElvavelCancelledException)
				{
					// Only a cancellation advances the counter, so the loop repeats only for
					// cancelled attempts.
					p_iAttempt += (uint)ConstantTable.Get(3294);

					// A cancellation is turned into a protocol exception when retrying is disabled
					// or the counter has passed Attempts, so the caller never sees the
					// cancellation itself.
					if (!p_bRetry || p_iAttempt > p_oRequest.Attempts)
					{
						throw new ElvavelProtocolException(ElvavelResourceManager.GetClientText(StringTable.Get(61144)), null);
					}

					// The error is cleared and the old client closed before a new one is opened,
					// so the next attempt starts with no stale error or connection.
					p_oRequest.Error = null;
					p_oRequest.Client.Close();
					this.ParseElvavelClient(out sHost, out sPath, out iPort, out bSSL);
					p_oRequest.Client = this.GetTcpClient(sHost, iPort);
				}
				catch (Exception ex)
				{
					// Only a jammed exception whose result equals the table value is absorbed: the
					// not-found flag is set, the client is replaced and the loop ends without
					// rethrowing.
					if (ElvavelGlobals.GetJammedException(ex) != null)
					{
						if (ElvavelGlobals.GetJammedResult(ElvavelGlobals.GetMessage(ex)) == ConstantTable.Get(3298))
						{
							p_bNotFound = ConstantTable.Get(3302) != 0;
							p_oRequest.Client.Close();
							this.ParseElvavelClient(out sHost, out sPath, out iPort, out bSSL);
							p_oRequest.Client = this.GetTcpClient(sHost, iPort);
							break;
						}
					}

					// Any other failure is stored on the request and rethrown with `throw;`, which
					// keeps the original stack trace.
					p_oRequest.Error = ex;
					throw;
				}

				// A send that completes leaves the loop at once.
				break;
			}
		}

		#endregion

		/*********************************************************************/
		#region SendRequest
		/*********************************************************************/

		// /====================================================================
		/// <summary>
		/// SendRequest
		/// </summary>
		/// <param name="p_oRequest">the request</param>
		/// <param name="p_sHost">the host to connect to</param>
		/// <param name="p_sPath">the resource on which to request something</param>
		/// <param name="p_iPort">the port, 0 if none is given</param>
		/// <param name="p_bSSL">whether the connection is secured</param>
		// \====================================================================
		private void SendRequest(DownloadRequest p_oRequest, string p_sHost, string p_sPath, int p_iPort, bool p_bSSL)
		{
			StringBuilder oClientRequest = new StringBuilder();
			string sRequestLine = StringTable.Get(61758);
			string sVersion;

			// The version string depends on whether ProtocolVersion2 matches HTTP 1.1 according to
			// IsVersion.
			if (!ElvavelGlobals.IsVersion(this.ProtocolVersion2, HttpVersion.Version11))
			{
				sVersion = StringTable.Get(59110);
			}
			else
			{
				sVersion = StringTable.Get(59117);
			}

			oClientRequest.AppendLine(string.Format(sRequestLine, p_sPath, sVersion));
			// The port suffix is added only when the port is non-zero, so a port of 0 gives a host
			// line with no port.
			oClientRequest.AppendLine(string.Format(StringTable.Get(59161), StringTable.Get(59184), p_sHost, p_iPort == 0 ? string.Empty : TextFormatter.Concat(StringTable.Get(57285), p_iPort.ToString())));
			oClientRequest.AppendLine(string.Format(StringTable.Get(59124), StringTable.Get(59193), this.Host));
			oClientRequest.AppendLine(StringTable.Get(59302));

			if (!string.IsNullOrEmpty(this.ExtraHeader))
			{
				oClientRequest.AppendLine(string.Format(StringTable.Get(59124), StringTable.Get(60908), this.ExtraHeader));
			}

			// The empty line ends the header block.
			oClientRequest.AppendLine();
			// Encoding.ASCII replaces any non-ASCII character in the path or headers with '?'.
			byte[] baWriteBuffer = Encoding.ASCII.GetBytes(oClientRequest.ToString());

			// Secured connections hand the buffer and SendBytes to SendSecure; plain connections
			// write to the client stream inside a using block.
			if (p_bSSL)
			{
				this.SendSecure(p_oRequest, p_sHost, baWriteBuffer, new SendBufferHandler(this.SendBytes));
				return;
			}

			using (NetworkStream oNetworkStream = p_oRequest.Client.GetStream())
			{
				this.SendBytes(p_oRequest, oNetworkStream, baWriteBuffer);
			}
		}

		// /====================================================================
		/// <summary>
		/// SendBytes
		/// </summary>
		/// <param name="p_oConnection">the connection</param>
		/// <param name="p_oStreamWriter">the current Stream</param>
		/// <param name="p_baWriteBuffer">the content of the request</param>
		// \====================================================================
		private void SendBytes(ClientConnection p_oConnection, Stream p_oStreamWriter, byte[] p_baWriteBuffer)
		{
			List<string> oCertificateHash;
			byte[] baValidateData;
			// The request is recovered from the connection. WriteRequest receives no header
			// callback here, and its certificate and validation outputs are discarded.
			DownloadRequest oRequest = ElvavelGlobals.GetDownloadRequest(p_oConnection);
			this.WriteRequest(oRequest, p_oStreamWriter, p_baWriteBuffer, null, out oCertificateHash, out baValidateData);
		}

		// /====================================================================
		/// <summary>
		/// SendFile
		/// </summary>
		/// <param name="p_oRequest">the request</param>
		/// <param name="p_sHost">the host to connect to</param>
		/// <param name="p_iPort">the port, 0 if none is given</param>
		/// <param name="p_sPath">the resource on which to request something</param>
		/// <param name="p_bSSL">whether the connection is secured</param>
		// \====================================================================
		private void SendFile(DownloadRequest p_oRequest, string p_sHost, int p_iPort, string p_sPath, bool p_bSSL)
		{
			// Every exception in this method is stored on the request's Error and never thrown, so
			// callers have to check Error afterwards.
			try
			{
				// Resuming is reset here, and it changes below only when a Range line is added.
				p_oRequest.Resuming = ConstantTable.Get(3306) != 0;
				string sPath = p_sPath;
				int iIndex;

				if (p_oRequest.UseMultipart)
				{
					// For multipart uploads, the path is cut at the first occurrence of a table
					// character when that index is above the table threshold.
					if ((iIndex = sPath.IndexOf((char)ConstantTable.Get(3310))) > ConstantTable.Get(3314))
					{
						sPath = sPath.Substring(ConstantTable.Get(3318), iIndex);
					}

					// ParseUrl has to run before AppendFormHeader and before the boundary is
					// written, because it creates Boundary.
					this.ParseUrl(p_oRequest);
				}

				string sVerb = p_oRequest.UseMultipart ? StringTable.Get(58192) : this.DefaultVerb;

				if (ElvavelGlobals.Matches(sVerb, StringTable.Get(61137)))
				{
					if (ElvavelGlobals.Matches(sVerb, StringTable.Get(58192)))
					{
						sVerb = StringTable.Get(58192);
					}
				}

				// The length starts as the bytes still to send; for example, TotalBytes 1000 with
				// ResumeOffset 400 gives 600.
				long lContentLength = p_oRequest.TotalBytes;

				if (p_oRequest.ResumeOffset.HasValue)
				{
					lContentLength -= p_oRequest.ResumeOffset.Value;
				}

				StringBuilder oClientRequest = new StringBuilder();
				StringBuilder oFormHeader = new StringBuilder();

				if (p_oRequest.UseMultipart)
				{
					this.AppendFormHeader(p_oRequest, oFormHeader);
					// For multipart, the ASCII byte length of the form header is added, because
					// that header travels in the same buffer as the request headers.
					lContentLength += Encoding.ASCII.GetBytes(oFormHeader.ToString()).Length;

					var encoding = Encoding.ASCII;
					string[] sHeaderLines = new string[ConstantTable.Get(3322)];

					sHeaderLines[ConstantTable.Get(3326)] = Environment.NewLine;
					sHeaderLines[ConstantTable.Get(3330)] = StringTable.Get(61315);
					sHeaderLines[ConstantTable.Get(3334)] = p_oRequest.Boundary;
					sHeaderLines[ConstantTable.Get(3338)] = StringTable.Get(61315);
					sHeaderLines[ConstantTable.Get(3342)] = Environment.NewLine;

					// The boundary text counted here is built exactly as WriteChunkHeader writes
					// it. The two builds must stay identical, or Content-Length will not match the
					// bytes sent.
					lContentLength += encoding.GetBytes(string.Concat(sHeaderLines)).Length;
				}

				oClientRequest.AppendLine(string.Format(StringTable.Get(61793), sVerb, sPath, ElvavelGlobals.IsVersion(this.ProtocolVersion2, HttpVersion.Version11) ? StringTable.Get(59117) : StringTable.Get(59110)));
				oClientRequest.AppendLine(string.Format(StringTable.Get(59161), StringTable.Get(59184), p_sHost, p_iPort == 0 ? string.Empty : TextFormatter.Concat(StringTable.Get(57285), p_iPort.ToString())));

				if (p_oRequest.UseMultipart)
				{
					// A boundary-bearing header line is added only for multipart requests.
					oClientRequest.AppendLine(string.Format(StringTable.Get(61826), StringTable.Get(58660), p_oRequest.Boundary));
				}

				oClientRequest.AppendLine(string.Format(StringTable.Get(59124), StringTable.Get(59273), lContentLength));
				oClientRequest.AppendLine(string.Format(StringTable.Get(59124), StringTable.Get(59193), this.Host));
				oClientRequest.AppendLine(StringTable.Get(59302));

				if (!string.IsNullOrEmpty(this.ExtraHeader))
				{
					oClientRequest.AppendLine(string.Format(StringTable.Get(59124), StringTable.Get(60908), this.ExtraHeader));
				}

				// A Range line is sent only for non-multipart uploads whose resume offset exceeds
				// the table threshold. It carries the offset, TotalBytes minus a table value, and
				// TotalBytes, and it sets Resuming.
				if (!p_oRequest.UseMultipart && p_oRequest.ResumeOffset.HasValue)
				{
					if (p_oRequest.ResumeOffset.Value > ConstantTable.Get(3346))
					{
						oClientRequest.AppendLine(TextFormatter.Concat(StringTable.Get(58800), string.Format(StringTable.Get(61903), p_oRequest.ResumeOffset.Value, p_oRequest.TotalBytes - ConstantTable.Get(3350), p_oRequest.TotalBytes)));
						p_oRequest.Resuming = ConstantTable.Get(3354) != 0;
					}
				}

				// The form header is appended after the blank line, so it is the first part of the
				// body.
				oClientRequest.AppendLine();

				if (p_oRequest.UseMultipart)
				{
					oClientRequest.Append(oFormHeader.ToString());
				}

				byte[] baWriteBuffer = Encoding.ASCII.GetBytes(oClientRequest.ToString());

				// WriteBody, rather than SendBytes, is the callback here, so the body and boundary
				// are written after the header buffer.
				if (p_bSSL)
				{
					this.SendSecure(p_oRequest, p_sHost, baWriteBuffer, new SendBufferHandler(this.WriteBody));
				}
				else
				{
					using (NetworkStream oNetworkStream = p_oRequest.Client.GetStream())
					{
						this.WriteBody(p_oRequest, oNetworkStream, baWriteBuffer);
					}
				}
			}
			catch (Exception ex)
			{
				p_oRequest.Error = ex;
			}
		}

		// /====================================================================
		/// <summary>
		/// WriteBody
		/// </summary>
		/// <param name="p_oConnection">the connection</param>
		/// <param name="p_oStreamWriter">the current Stream</param>
		/// <param name="p_baWriteBuffer">the content of the request</param>
		// \====================================================================
		private void WriteBody(ClientConnection p_oConnection, Stream p_oStreamWriter, byte[] p_baWriteBuffer)
		{
			List<string> oCertificateHash;
			byte[] baValidateData;
			DownloadRequest oRequest = ElvavelGlobals.GetDownloadRequest(p_oConnection);
			// WriteChunkHeader is passed to WriteRequest as the header handler for this upload.
			this.WriteRequest(oRequest, p_oStreamWriter, p_baWriteBuffer, new WriteHeaderHandler(WriteChunkHeader), out oCertificateHash, out baValidateData);
		}

		/// <summary>
		/// Writes the boundary text that SendFile counted into Content-Length. Nothing is written
		/// when the connection yields no request.
		/// </summary>
		private static void WriteChunkHeader(ClientConnection p_oConnection, Stream p_oStreamWriter)
		{
			DownloadRequest oRequest = ElvavelGlobals.GetDownloadRequest(p_oConnection);

			if (oRequest != null)
			{
				var encoding = Encoding.ASCII;
				string[] sHeaderLines = new string[ConstantTable.Get(3358)];

				sHeaderLines[ConstantTable.Get(3362)] = Environment.NewLine;
				sHeaderLines[ConstantTable.Get(3366)] = StringTable.Get(61315);
				sHeaderLines[ConstantTable.Get(3370)] = oRequest.Boundary;
				sHeaderLines[ConstantTable.Get(3374)] = StringTable.Get(61315);
				sHeaderLines[ConstantTable.Get(3378)] = Environment.NewLine;

				byte[] baWriteBuffer = encoding.GetBytes(string.Concat(sHeaderLines));
				WriteBuffer(oRequest, p_oStreamWriter, baWriteBuffer);
			}
		}

		#endregion

		/*********************************************************************/
		#region ReadData
		/*********************************************************************/

		private static void CheckOverwrite(DownloadRequest p_oRequest, bool p_bNotFound, UploadOverwritePolicy p_eUploadOverwritePolicy, out long r_lDownloadedBytes)
		{
			// The returned byte count defaults to a table value and is replaced only when a
			// previous upload with this verb can be resumed.
			r_lDownloadedBytes = ConstantTable.Get(3382);

			if (!p_bNotFound)
			{
				// When the not-found flag is clear and the policy equals the table value, the
				// upload stops with a crypto exception.
				if ((int)p_eUploadOverwritePolicy == ConstantTable.Get(3386))
				{
					throw new ElvavelCryptoException(ElvavelResourceManager.GetClientText(StringTable.Get(61355)));
				}

				// A byte count above TotalBytes is ignored and keeps the default; for example,
				// TotalBytes 500 with DownloadedBytes 600 keeps the default.
				if (ElvavelGlobals.IsIn(p_oRequest.CurrentVerb, p_oRequest.UploadVerbs) && p_oRequest.DownloadedBytes <= p_oRequest.TotalBytes)
				{
					r_lDownloadedBytes = p_oRequest.DownloadedBytes;

					// Equal counts mean the file is fully uploaded, so the upload is completed at
					// once using the local directory and file name.
					if (p_oRequest.DownloadedBytes == p_oRequest.TotalBytes)
					{
						string sFullPath = Path.Combine(p_oRequest.LocalDirectory, p_oRequest.LocalFileName);
						CompleteUpload(p_oRequest, sFullPath, null);
					}
				}
			}
		}

		/// <summary>
		/// Fills in the multipart field and target from this.Url. `new Uri` throws
		/// UriFormatException when Url is relative or malformed.
		/// </summary>
		private void ParseUrl(DownloadRequest p_oRequest)
		{
			p_oRequest.FieldName = StringTable.Get(61942);
			p_oRequest.FieldValue = string.Empty;

			Uri oUri = new Uri(this.Url);
			// The query is trimmed with LeadingTrimChars at the start and TrailingTrimChars at the
			// end.
			string sQuery = oUri.Query.TrimStart(LeadingTrimChars).TrimEnd(TrailingTrimChars);

			if (!string.IsNullOrEmpty(sQuery))
			{
				// The base URL is cut at the last occurrence of the query, then trimmed and
				// normalized into TargetUrl. Without a query, TargetUrl is not set here.
				string sBaseUrl = this.Url.Substring(ConstantTable.Get(3390), this.Url.LastIndexOf(sQuery)).TrimEnd(LeadingTrimChars);
				p_oRequest.TargetUrl = ElvavelGlobals.ToUri(this.NormalizeUrl(sBaseUrl));

				int iIndex = sQuery.IndexOf((char)ConstantTable.Get(3394));
				// The query splits at the first table character into the field name and value;
				// when that index is not above the threshold, the default name and an empty value
				// are used.
				p_oRequest.FieldName = iIndex > ConstantTable.Get(3398) ? sQuery.Substring(ConstantTable.Get(3402), iIndex) : StringTable.Get(61942);
				p_oRequest.FieldValue = iIndex > ConstantTable.Get(3406) ? sQuery.Substring(iIndex + ConstantTable.Get(3410)) : string.Empty;
			}

			// Each call makes a new Guid-based boundary, so ParseUrl must not run again between
			// building the headers and writing the body.
			p_oRequest.Boundary = Guid.NewGuid().ToString(StringTable.Get(61953));
		}

		#endregion
	}
}
