/*
 * Holds one firmware image with its hardware id, version, comment and date, and keeps size and an
 * additive byte checksum in step with the byte buffer. An entry is filled either from a binary
 * file by the four-argument constructor, or from XML by ReadXml. ReadXml reads the attributes,
 * then decodes the BinHex "Firmware" element and drops the data if its recomputed size or checksum
 * differ from the attributes. WriteXml emits the same attributes and element, and Buffer2File
 * writes the raw bytes back to disk.
 */
using System;
using System.IO;
using System.Xml;
using Syrovio.Tools;
using Syrovio.Tools.XML;

#pragma warning disable 1591			// disable warnings on missing comments

namespace Syrovio.Tools.Firmware
{
	public class FirmwareProductEntry
	{
		private string fileNameBin;
		private string idHw;
		private int size;
		private byte[] buffer;

		private string comment;
		private int versionMajor;
		private int versionMinor;
		private UInt32 checksum;
		/// <summary>
		/// Record date: Reset sets the current time, a successful file load sets the file's last
		/// write time, and ReadXml sets the Date attribute when it parses.
		/// </summary>
		private DateTime dt = DateTime.Today;

		#region Constructor

		//:::::::::::::::::::::::::::::::::::::::::::
		public FirmwareProductEntry()
		{
			Reset();
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		public FirmwareProductEntry(string parHardwareId, int parVersionMajor, int parVersionMinor, string parFullFileName)
		{
			versionMajor = parVersionMajor;
			versionMinor = parVersionMinor;
			idHw = parHardwareId;
			// Keeps the extension only if the load below fails, because a successful
			// BufferFromFile overwrites this with the name without extension.
			fileNameBin = Path.GetFileName(parFullFileName);
			BufferFromFile(parFullFileName);
		}
		#endregion

		//***	public properties			***///

		#region public properties

		public string IdHw
		{
			get
			{
				return idHw;
			}
		}

		public byte[] FirmwareBinaryData
		{
			get
			{
				return buffer;
			}
		}

		public UInt32 Checksum
		{
			get
			{
				return checksum;
			}
		}

		public Int32 Size
		{
			get
			{
				return size;
			}
		}

		public string Comment
		{
			get
			{
				return comment;
			}
		}

		public string Version
		{
			get
			{
				// The minor part is padded to two digits: major 2 and minor 5 give "2.05", while
				// minor 123 gives "2.123".
				return versionMajor.ToString() + "." + versionMinor.ToString("00");
			}
		}

		public Int32 VersionMinor
		{
			get
			{
				return versionMinor;
			}
		}

		public Int32 VersionMajor
		{
			get
			{
				return versionMajor;
			}
		}

		#endregion

		//***	public Metods			***///

		#region public methods

		//:::::::::::::::::::::::::::::::::::::::::::
		public void Buffer2File(string fileName)
		{
			try
			{
				string dir = Path.GetDirectoryName(fileName);
				if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}

				// CreateNew throws if the file already exists. That exception, like any other
				// here, is swallowed, so the call returns silently without writing.
				BinaryWriter writer = new BinaryWriter(new FileStream(fileName, FileMode.CreateNew, FileAccess.Write, FileShare.Write));
				writer.Write(buffer);
				writer.Flush();
				writer.Close();
			}
			catch { }
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		public void Reset()
		{
			fileNameBin = String.Empty;
			checksum = 0;
			size = 0;
			buffer = null;
			idHw = String.Empty;
			dt = DateTime.Now;
			comment = String.Empty;
			versionMajor = 0;
			versionMinor = 0;
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		/// <summary>
		/// Is this a validly filled instance
		/// </summary>
		public bool IsValid()
		{
			// An image of only zero bytes sums to checksum 0 and so counts as invalid, as does
			// version 0.00.
			return ((buffer != null) && (buffer.Length != 0) && (size != 0) && (checksum != 0) && (idHw != String.Empty) && ((versionMajor != 0) || (versionMinor != 0)));
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		public void WriteXml(Syrovio.Tools.XML.XmlWriter writer)
		{
			// Attributes are written before the Firmware child is started, so the caller must
			// already have opened the enclosing element.
			writer.Xml.WriteAttributeString("Checksum", Checksum.ToString());
			writer.Xml.WriteAttributeString("Size", Size.ToString());
			writer.Xml.WriteAttributeString("Hardware", IdHw.ToString());
			writer.Xml.WriteAttributeString("Date", dt.ToString());
			writer.Xml.WriteAttributeString("NameBinary", fileNameBin);
			writer.Xml.WriteAttributeString("VersionMajor", versionMajor.ToString());
			writer.Xml.WriteAttributeString("VersionMinor", versionMinor.ToString());
			writer.Xml.WriteAttributeString("Comment", comment);
			writer.Xml.WriteStartElement("Firmware");
			if (buffer != null)
			{
				// BinHex writes two hex characters per byte, and this is the form ReadBinaryData
				// decodes.
				writer.Xml.WriteBinHex(buffer, 0, buffer.Length);
			}
			writer.Xml.WriteEndElement();
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		public void ReadXml(Syrovio.Tools.XML.XmlReader reader)
		{
			bool loopAgain = false;
			string dtStrg = string.Empty;

			// Each read passes the current field as its default, so a missing attribute keeps the
			// value already held.
			this.checksum = reader.Xml.ReadAttrUInt("Checksum", this.checksum);
			reader.Xml.ReadAttrInt("Size", ref this.size, this.size);
			reader.Xml.ReadAttrString("Hardware", ref this.idHw, this.idHw);
			reader.Xml.ReadAttrString("Date", ref dtStrg, dtStrg);
			reader.Xml.ReadAttrInt("VersionMinor", ref this.versionMinor, this.versionMinor);
			reader.Xml.ReadAttrInt("VersionMajor", ref this.versionMajor, this.versionMajor);
			reader.Xml.ReadAttrString("Comment", ref this.comment, this.comment);
			try
			{
				// An empty or unparsable Date leaves dt unchanged.
				dt = DateTime.Parse(dtStrg);
			}
			catch { }
			reader.Xml.ReadAttrString("NameBinary", ref this.fileNameBin, this.fileNameBin);

			// Reads nodes until the stream ends or the closing FirmwareEntryHW tag is reached, and
			// decodes the data at each Firmware start element.
			while (!loopAgain)
			{
				loopAgain = !reader.Xml.Read();
				if (loopAgain)
				{
					continue;
				}
				switch (reader.Xml.NodeType)
				{
					case XmlNodeType.Element:
						switch (reader.Xml.Name)
						{
							case "Firmware":
								ReadBinaryData(reader);
								break;
						}
						break;
					case XmlNodeType.EndElement:
						switch (reader.Xml.Name)
						{
							case "FirmwareEntryHW":
								loopAgain = true;
								break;
						}
						break;
				}
			}
			if ((reader.Xml.Name == "Firmware") && (reader.Xml.NodeType != XmlNodeType.EndElement))
			{
				ReadBinaryData(reader);
			}
		}

		#endregion

		//***	private methodes 		***///

		#region private methodes

		//:::::::::::::::::::::::::::::::::::::::::::
		private void ReadBinaryData(Syrovio.Tools.XML.XmlReader reader)
		{
			// Saved first because SetBufferData below overwrites size and checksum with values
			// computed from the decoded bytes.
			UInt32 expectedChecksum = this.checksum;
			int expectedSize = this.size;
			byte[] chunk = new byte[4096];
			using (MemoryStream data = new MemoryStream())
			{
				int read;
				// Reads no more than the declared size, in pieces of up to 4096 bytes. For
				// example, a size of 10000 reads 4096, 4096 and then 1808 bytes, and the loop
				// stops early if ReadBinHex returns 0.
				while ((data.Length < expectedSize) && ((read = reader.Xml.ReadBinHex(chunk, 0, (int)Math.Min(chunk.Length, expectedSize - data.Length))) > 0))
				{
					data.Write(chunk, 0, read);
				}
				this.buffer = data.ToArray();
			}
			SetBufferData();
			// Truncated or altered data changes the recomputed size or sum, so the buffer is
			// cleared and size and checksum become 0.
			if ((this.size != expectedSize) || (this.checksum != expectedChecksum))
			{
				ResetBufferData();
			}
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		private void ResetBufferData()
		{
			buffer = null;
			SetBufferData();
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		private void SetBufferData()
		{
			// A null buffer yields size 0 and checksum 0.
			checksum = 0;
			size = 0;
			if (buffer != null)
			{
				size = buffer.Length;
				checksum = CalcChecksum();
			}
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		private UInt32 CalcChecksum()
		{
			// Unsigned sum of all bytes, independent of byte order: bytes 0x01 and 0xFF give 256.
			Int32 byteCount;
			UInt32 checksum = 0;

			for (byteCount = 0; byteCount < buffer.Length; byteCount++)
			{
				checksum += buffer[byteCount];
			}
			return checksum;
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		private void BufferFromData(byte[] parData)
		{
			try
			{
				buffer = parData;
				SetBufferData();
			}
			catch { }
		}

		//:::::::::::::::::::::::::::::::::::::::::::
		private void BufferFromFile(string fileName)
		{
			BinaryReader reader;

			try
			{
				FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				reader = new BinaryReader(file);
				// An empty file leaves buffer, size and checksum as they were.
				if (file.Length != 0)
				{
					ResetBufferData();
					buffer = new byte[file.Length];
					if (buffer != null)
					{
						// A short read clears the buffer instead of keeping partial data.
						if (reader.Read(buffer, 0, (Int32)file.Length) != file.Length)
						{
							ResetBufferData();
						}
						else
						{
							SetBufferData();
							dt = File.GetLastWriteTime(fileName);
							fileNameBin = Path.GetFileNameWithoutExtension(fileName);
						}
					}
				}
				reader.Close();
			}
			catch
			{
				// A missing or unreadable file leaves the buffer null and size and checksum 0.
				ResetBufferData();
			}
		}
		#endregion
		//***	eof		***///
	}
}
