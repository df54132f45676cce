/*
 * Prepares outgoing transfers for FtpUploadComm: it logs a request, cleans names, sends a local
 * file's bytes into a request stream, builds configured System.Net.WebRequest objects and arms
 * abort-on-timeout waits. CreateRequest reads the instance settings (credentials, proxy type and
 * proxy fields, certificates, c96c423055eae2f26754752b5816da85b,
 * c992ebc3d6146f0a7d571ef1f04e3ac51). The same two timeout fields are read again through
 * request.Owner or connection.Owner by the static helpers. WriteFileToStream resumes from
 * StartOffset, and AppendRequestLog reports the same offset. The Register* methods hand a
 * ClientConnection to thread-pool callbacks, which set its Status and then abort its request.
 */
namespace App.WebDav {
	internal sealed partial class FtpUploadComm : ElvavelDotNetClient.IComm, IDownloadOptions, System.IDisposable {
		/// <summary>
		/// Writes two blocks: the request's method, base URL and body with its length, then the
		/// file part. Besides logging, it may set request.SizeWarning, so callers can read that
		/// flag once this returns.
		/// </summary>
		private static void AppendRequestLog(DownloadRequest request, System.Text.StringBuilder log) {
			log.AppendLine(TextFormatter.Concat(StringTable.GetString(61315), request.Method));
			log.AppendLine(MessageFormatter.Concat(StringTable.GetString(61956), request.BaseUrl, StringTable.GetString(62033)));
			log.AppendLine(StringTable.GetString(62036));
			log.AppendLine(TextFormatter.Concat(StringTable.GetString(62085), request.Body.Length.ToString()));
			log.AppendLine();
			log.AppendLine(request.Body);
			log.AppendLine(TextFormatter.Concat(StringTable.GetString(61315), request.Method));
			// A name that IsRelativeUrl accepts is logged through RemoteName, falling back to Name
			// when RemoteName is null. Any other name is logged percent-escaped with
			// Uri.EscapeDataString.
			if (IsRelativeUrl(request.Name)) {
				string format = StringTable.GetString(62118);
				string remoteName = request.RemoteName;
				if (remoteName == null) {
					remoteName = request.Name;
				}
				log.AppendLine(MessageFormatter.Concat(format, remoteName, StringTable.GetString(62033)));
			} else {
				log.AppendLine(TextFormatter.Concat(StringTable.GetString(62229), System.Uri.EscapeDataString(request.Name)));
			}
			log.AppendLine(StringTable.GetString(62354));
			// The logged length is what remains after the resume point: TotalLength 1000 with
			// StartOffset 400 gives 600. With no offset, a constant is subtracted instead.
			log.AppendLine(TextFormatter.Concat(StringTable.GetString(62085), (request.TotalLength - ((request.StartOffset != null) ? request.StartOffset.Value : ConstantTable.GetInt(3414))).ToString()));
			if (request.StartOffset != null) {
				// A range line is added only when the offset passes the threshold. It is formatted
				// from the offset, TotalLength minus a constant, and TotalLength.
				if (request.StartOffset.Value > ConstantTable.GetInt(3418)) {
					log.AppendLine(TextFormatter.Concat(StringTable.GetString(58800), string.Format(StringTable.GetString(61903), request.StartOffset.Value, request.TotalLength - ConstantTable.GetInt(3422), request.TotalLength)));
					request.SizeWarning = (ConstantTable.GetInt(3426) != 0);
				}
			}
			log.AppendLine();
		}

		private static string CleanName(string name) {
			// The Contains check only skips the Replace call when nothing matches; the result is
			// the same either way. Trailing characters are then trimmed using a set built from the
			// constant table.
			string result = name.Contains(StringTable.GetString(62431)) ? name.Replace(StringTable.GetString(62431), StringTable.GetString(62452)) : name;
			char[] trimChars = CharArrays.Create(ConstantTable.GetInt(3430));
			trimChars[ConstantTable.GetInt(3434)] = (char)ConstantTable.GetInt(3438);
			return result.TrimEnd(trimChars);
		}

		/// <summary>
		/// Opens LocalFolder combined with Name and copies it in buffer-sized chunks through a
		/// TimeoutStream, then writes any non-empty trailer. IOExceptions that
		/// GetFileInUseException recognises are rethrown as DownloadFileInUseException; all others
		/// propagate unchanged.
		/// </summary>
		private static void WriteFileToStream(DownloadRequest request, System.IO.Stream stream, byte[] trailer) {
			string path = System.IO.Path.Combine(request.LocalFolder, request.Name);
			try {
				using (System.IO.FileStream file = new System.IO.FileStream(path, (System.IO.FileMode)ConstantTable.GetInt(3442), (System.IO.FileAccess)ConstantTable.GetInt(3446), (System.IO.FileShare)ConstantTable.GetInt(3450), ConstantTable.GetInt(3454))) {
					if (request.StartOffset != null) {
						// Seeking lets a resumed transfer skip bytes already sent, matching the
						// remaining length that AppendRequestLog reports.
						if (request.StartOffset.Value > ConstantTable.GetInt(3458)) {
							file.Seek(request.StartOffset.Value, (System.IO.SeekOrigin)ConstantTable.GetInt(3462));
						}
					}
					int read = ConstantTable.GetInt(3466);
					byte[] buffer = ByteArrays.Create(ConstantTable.GetInt(3470));
					long sinceReport = ConstantTable.GetInt(3474);
					System.DateTime lastReport = new System.DateTime(ConstantTable.GetInt(3478));
					try {
						using (TimeoutStream output = new TimeoutStream(stream)) {
							output.LeaveOpen = (ConstantTable.GetInt(3482) != 0);
							if (output.CanTimeout && request.Owner.c992ebc3d6146f0a7d571ef1f04e3ac51 != null) {
								// The write timeout is set only when the stream supports timeouts,
								// the owner has a value, and the request does not buffer writes. A
								// value of 0 maps to its own constant; any other value is
								// multiplied, so 5 yields 5 times the multiplier.
								if (request.Request == null || !request.Request.AllowWriteStreamBuffering) {
									output.WriteTimeout = ((request.Owner.c992ebc3d6146f0a7d571ef1f04e3ac51.Value == 0u) ? ConstantTable.GetInt(3490) : (((int)request.Owner.c992ebc3d6146f0a7d571ef1f04e3ac51.Value) * ConstantTable.GetInt(3486)));
								}
							}
							// Limit is copied only when the owner's value exceeds the threshold
							// constant.
							if (request.Owner.ca0e13b0c8aebf268e4bd1c39f21d0c64 > ConstantTable.GetInt(3494)) {
								output.Limit = request.Owner.ca0e13b0c8aebf268e4bd1c39f21d0c64;
							}
							while ((read = file.Read(buffer, ConstantTable.GetInt(3506), ConstantTable.GetInt(3510))) > ConstantTable.GetInt(3514)) {
								output.Write(buffer, ConstantTable.GetInt(3498), read);
								sinceReport += read;
								if (request.Progress != null) {
									// Progress is throttled by ShouldReportProgress from the last
									// report time and the bytes sent since then. Flushing first
									// makes each report match what has been pushed downstream, and
									// sinceReport restarts the count.
									if (ShouldReportProgress(lastReport, sinceReport, file.Position, request.TotalLength)) {
										output.Flush();
										lastReport = System.DateTime.Now;
										ReportProgress(request, path, file);
										sinceReport = ConstantTable.GetInt(3502);
									}
								}
							}
							if (trailer != null && ((int)ArrayLength.Of(trailer) > ConstantTable.GetInt(3518))) {
								output.Write(trailer, ConstantTable.GetInt(3522), (int)ArrayLength.Of(trailer));
							}
							output.Flush();
							if (request.Progress != null) {
								// A final report with NullFileStream.Value follows the last flush,
								// so progress is reported at completion even if throttling skipped
								// the final chunk.
								ReportProgress(request, path, NullFileStream.Value);
							}
						}
						// The underlying stream is closed here only when no Target is set.
						if (request.Target == null) {
							stream.Close();
						}
					} catch (System.Exception ex) {
						System.Net.WebException webException = WebExceptionCast.TryCast(ex);
						// Only a WebException with one specific status is absorbed. Even then, a
						// stored request.Error is thrown in its place; every other exception is
						// rethrown unchanged.
						if (webException == null || (int)webException.Status != ConstantTable.GetInt(3526)) {
							throw;
						}
						if (request.Error != null) {
							throw request.Error;
						}
					}
				}
			} catch (System.IO.IOException ioException) {
				ElvavelDotNetClient.DownloadFileInUseException inUseException = GetFileInUseException(ioException, path);
				if (inUseException != null) {
					throw inUseException;
				}
				throw;
			}
		}

		private System.Net.WebRequest CreateRequest() {
			// The url overload falls back to c.ef73f08bfa207a07e1af393c752d134c or Url only when
			// its argument is null.
			return this.CreateRequest(NullString.Value);
		}

		private System.Net.WebRequest CreateRequest(string url) {
			string address = url;
			if (url == null) {
				address = (this.cef73f08bfa207a07e1af393c752d134c ?? this.Url);
			}
			string requestUrl = address;
			// A matching prefix is swapped for another before WebRequest.Create picks the request
			// type from the URL.
			if (requestUrl.StartsWith(StringTable.GetString(59701))) {
				requestUrl = TextFormatter.Concat(StringTable.GetString(58282), requestUrl.Substring(StringTable.GetString(59701).Length));
			}
			System.Net.WebRequest request = System.Net.WebRequest.Create(requestUrl);
			// Explicit credentials take priority over the c96024e56a12ab091bd334ca790e80ee8
			// default-credentials flag. PreAuthenticate and default credentials are applied only
			// to requests that HttpRequestTest accepts.
			if (this.credentials != null) {
				request.Credentials = this.credentials;
				if (HttpRequestTest.TryCast(request) != null) {
					request.PreAuthenticate = (ConstantTable.GetInt(3530) != 0);
				}
			} else {
				if (this.c96024e56a12ab091bd334ca790e80ee8) {
					if (HttpRequestTest.TryCast(request) != null) {
						request.UseDefaultCredentials = (ConstantTable.GetInt(3534) != 0);
						request.PreAuthenticate = (ConstantTable.GetInt(3538) != 0);
					}
				}
			}
			System.Net.IWebProxy proxy;
			// Proxy types other than System and one other constant disable proxying with
			// NullProxy.Value. The remaining types keep the request's proxy, which may be replaced
			// by a WebProxy built from c5fdfb7b22d6c3f4a04fd3b997921c8bb.
			if (this.c172fe7081921b3d9ad1f643810041aa4 != ElvavelDotNetClient.ProxyType.System && (int)this.c172fe7081921b3d9ad1f643810041aa4 != ConstantTable.GetInt(3542)) {
				request.Proxy = NullProxy.Value;
			} else {
				proxy = request.Proxy;
				if ((int)this.c172fe7081921b3d9ad1f643810041aa4 == ConstantTable.GetInt(3546) && !string.IsNullOrEmpty(this.c5fdfb7b22d6c3f4a04fd3b997921c8bb)) {
					proxy = new System.Net.WebProxy(new System.Uri(this.c5fdfb7b22d6c3f4a04fd3b997921c8bb), this.c269daa382ae38bacb4c1cca3480e59fe, this.c981665b62192529426c931e7d3cbd555);
					request.Proxy = proxy;
				}
				if (proxy != null) {
					if (this.ca51cc2288c9d2ea1492c397293b8bb83 != null) {
						proxy.Credentials = this.ca51cc2288c9d2ea1492c397293b8bb83;
						request.PreAuthenticate = (ConstantTable.GetInt(3550) != 0);
					} else {
						// Without explicit proxy credentials, the flag applies default
						// credentials: through UseDefaultCredentials on a WebProxy, or through
						// DefaultNetworkCredentials on any other proxy.
						if (this.c48c7f8f826392308c4c75170db47d398) {
							if (WebProxyTest.TryCast(proxy) != null) {
								WebProxyCast.Cast(proxy).UseDefaultCredentials = (ConstantTable.GetInt(3554) != 0);
							} else {
								proxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
							}
							request.PreAuthenticate = (ConstantTable.GetInt(3558) != 0);
						}
					}
				}
			}
			System.Security.Cryptography.X509Certificates.X509Certificate2Collection certificates = this.GetClientCertificates();
			if (certificates != null) {
				if (HttpRequestTest.TryCast(request) != null) {
					HttpRequestCast.Cast(request).ClientCertificates.AddRange(certificates);
				} else {
					if (WebRequestFactory.TryCast(request) != null) {
						FtpRequestCast.Cast(request).ClientCertificates.AddRange(certificates);
					}
				}
			}
			// Timeout and ReadWriteTimeout use the same zero-or-multiply mapping as the write
			// timeout in WriteFileToStream.
			if (this.c96c423055eae2f26754752b5816da85b != null) {
				request.Timeout = ((this.c96c423055eae2f26754752b5816da85b.Value == 0u) ? ConstantTable.GetInt(3566) : (((int)this.c96c423055eae2f26754752b5816da85b.Value) * ConstantTable.GetInt(3562)));
			}
			if (WebRequestFactory.TryCast(request) != null) {
				if (this.c992ebc3d6146f0a7d571ef1f04e3ac51 != null) {
					FtpRequestCast.Cast(request).ReadWriteTimeout = ((this.c992ebc3d6146f0a7d571ef1f04e3ac51.Value == 0u) ? ConstantTable.GetInt(3574) : (((int)this.c992ebc3d6146f0a7d571ef1f04e3ac51.Value) * ConstantTable.GetInt(3570)));
				}
			}
			if (HttpRequestTest.TryCast(request) != null) {
				HttpRequestCast.Cast(request).Accept = StringTable.GetString(59154);
				HttpRequestCast.Cast(request).AllowAutoRedirect = (ConstantTable.GetInt(3578) != 0);
				if (!string.IsNullOrEmpty(this.ExtraHeader)) {
					HttpRequestCast.Cast(request).Referer = this.ExtraHeader;
				}
			}
			return request;
		}

		private static void RegisterTimeout(ClientConnection connection, System.IAsyncResult asyncResult) {
			if (connection.Owner.c96c423055eae2f26754752b5816da85b != null) {
				if (connection.Owner.c96c423055eae2f26754752b5816da85b.Value > ((uint)ConstantTable.GetInt(3582))) {
					// The wait is armed only for values above the threshold. Its interval is the
					// value times a constant, and OnTimeout receives the connection as its state.
					System.Threading.ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new System.Threading.WaitOrTimerCallback(OnTimeout), connection, ((int)connection.Owner.c96c423055eae2f26754752b5816da85b.Value) * ConstantTable.GetInt(3586), (ConstantTable.GetInt(3590) != 0));
				}
			}
		}

		private static void OnTimeout(object state, bool timedOut) {
			if (ConnectionTest.TryCast(state) != null) {
				// Only an expired wait acts; a signalled handle leaves the request alone. Status
				// is assigned before Abort, so it is already set when the abort surfaces.
				if (timedOut) {
					ClientConnection connection = ConnectionCast.Cast(state);
					if (RequestTest.TryCast(connection.Request) != null) {
						connection.Status = (ClientConnection.RequestStatus)ConstantTable.GetInt(3594);
						RequestCast.Cast(connection.Request).Abort();
					}
				}
			}
		}

		/// <summary>
		/// Mirrors RegisterTimeout but uses c992ebc3d6146f0a7d571ef1f04e3ac51 and
		/// OnReadWriteTimeout, whose Status comes from its own constant entry.
		/// </summary>
		private static void RegisterReadWriteTimeout(ClientConnection connection, System.IAsyncResult asyncResult) {
			if (connection.Owner.c992ebc3d6146f0a7d571ef1f04e3ac51 != null) {
				if (connection.Owner.c992ebc3d6146f0a7d571ef1f04e3ac51.Value > ((uint)ConstantTable.GetInt(3598))) {
					System.Threading.ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new System.Threading.WaitOrTimerCallback(OnReadWriteTimeout), connection, ((int)connection.Owner.c992ebc3d6146f0a7d571ef1f04e3ac51.Value) * ConstantTable.GetInt(3602), (ConstantTable.GetInt(3606) != 0));
				}
			}
		}

		private static void OnReadWriteTimeout(object state, bool timedOut) {
			if (ConnectionTest.TryCast(state) != null) {
				if (timedOut) {
					ClientConnection connection = ConnectionCast.Cast(state);
					if (RequestTest.TryCast(connection.Request) != null) {
						connection.Status = (ClientConnection.RequestStatus)ConstantTable.GetInt(3610);
						RequestCast.Cast(connection.Request).Abort();
					}
				}
			}
		}
	}
}
