/*
 * Holds an in-memory catalogue of firmware products, each with entries keyed by hardware id and
 * major and minor version, and stores it as XML under an Updater root element. Write2File creates
 * the target directory, then writes the root with version and date attributes and one
 * FirmwareEntry element per product, optionally encrypted and compressed. ReadFromFile clears the
 * list, scans for the Updater element and hands each FirmwareEntry element to
 * FirmwareProduct.ReadXml. Lookups find the product first, then filter its entries by hardware and
 * version. A separate region reads and writes the same FirmwareEntry elements through the
 * XmlFileSyrovio container classes.
 */
namespace Syrovio.Tools.Firmware
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Xml;
	using System.IO;

	using Syrovio.Tools.XML;
	using Syrovio.Tools.Logging;

	using System.Data;
	using System.Xml.Serialization;

	using XmlReader = Syrovio.Tools.XML.XmlReader;
	using XmlWriter = Syrovio.Tools.XML.XmlWriter;

	public class FirmwareData
	{
		/// <summary>
		/// AddFirmwareFile reuses an existing product for an id, and GetProduct returns null
		/// whenever zero or several products share an id.
		/// </summary>
		private List<FirmwareProduct> firmwareEntryList = new List<FirmwareProduct>();

		/// <summary>
		/// Written as the root Version attribute and overwritten by the value read in ReadXml_v2.
		/// </summary>
		private int fileVersion = 2;

		/// <summary>
		/// Reset by Clear and parsed from the Date attribute on read; writing stamps the current
		/// time instead of this field.
		/// </summary>
		private DateTime fileDate = DateTime.Now;

		/// <summary>
		/// Initializes a new instance of the FirmwareData class. 
		/// </summary>
		public FirmwareData()
		{
			this.Clear();
		}

		public void Clear()
		{
			this.firmwareEntryList.Clear();
			this.fileDate = DateTime.Now;
		}

		/// <summary>
		/// Creates the product on its first file, so the two calls ("P1","HW1",1,0,f) and
		/// ("P1","HW2",1,0,g) give one product with two entries, while repeating the first call
		/// adds nothing.
		/// </summary>
		public void AddFirmwareFile(string productId, string hardwareId, int versionMajor, int versionMinor, string fullFileName)
		{
			FirmwareProduct firmwareProdukt = null;
			firmwareProdukt = this.GetProduct(productId);
			if (null == firmwareProdukt)
			{
				firmwareProdukt = new FirmwareProduct(productId);
				this.firmwareEntryList.Add(firmwareProdukt);
			}
			firmwareProdukt.AddFirmwareFile(hardwareId, versionMajor, versionMinor, fullFileName);
		}

		/// <summary>
		/// An empty catalogue counts as valid; otherwise the loop stops at the first invalid
		/// product and returns false.
		/// </summary>
		public bool IsValid()
		{
			bool isValid = true;

			foreach (FirmwareProduct fp in firmwareEntryList)
			{
				isValid = fp.IsValid();
				if (false == isValid)
				{
					break;
				}
			}
			return isValid;
		}

		public void ReadFromFile(string fileName)
		{
			try
			{
				// Clearing first means a read that fails partway leaves only the products parsed
				// so far.
				this.Clear();
				this.ReadFromFile_v2(fileName);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		/// <summary>
		/// Returns no status; an error while creating the directory ends the call without writing,
		/// and write errors are logged inside Write2File_v2.
		/// </summary>
		public void Write2File(string filename, bool parCrypt)
		{
			try
			{
				// For a bare file name GetDirectoryName returns an empty string, so no
				// directory is created and the file is written relative to the current
				// directory.
				string path = Path.GetDirectoryName(filename);
				if ((false == string.IsNullOrEmpty(path)) && (false == Directory.Exists(path)))
				{
					Directory.CreateDirectory(path);
				}

				this.Write2File_v2(filename, parCrypt);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Counts matches before taking the first, so ids "A","A" in the list make GetProduct("A")
		/// return null, the same as an unknown id.
		/// </summary>
		public FirmwareProduct GetProduct(string parProduct)
		{
			FirmwareProduct firmware = null;
			var myProducts = (from fe in firmwareEntryList.Cast<FirmwareProduct>() where fe.IdProduct == parProduct select fe);

			if (1 == myProducts.Count())
			{
				firmware = (from fehAll in myProducts select fehAll).ElementAt(0);
			}
			return firmware;
		}

		/// <summary>
		/// A null product yields an empty list; the default arguments disable the hardware and
		/// version filters.
		/// </summary>
		public List<FirmwareProductEntry> GetFirmwareEntries(FirmwareProduct parProduct, string parHardware = "", int parVersionMayor = -1, int parVersionMinor = -1)
		{
			List<FirmwareProductEntry> myFirmwareEntrys = new List<FirmwareProductEntry>();

			if (null != parProduct)
			{
				myFirmwareEntrys = parProduct.GetFirmwareEntries(parHardware, parVersionMayor, parVersionMinor);
			}
	
			return myFirmwareEntrys;
		}

		/// <summary>
		/// Same as the overload above, but resolves the product by id via GetProduct first.
		/// </summary>
		public List<FirmwareProductEntry> GetFirmwareEntries(string parProduct, string parHardware = "", int parVersionMayor = -1, int parVersionMinor = -1)
		{
			List<FirmwareProductEntry> myFirmwareEntrys = new List<FirmwareProductEntry>();
			FirmwareProduct myFirmwareProduct = null;

			myFirmwareProduct = this.GetProduct(parProduct);
			if (null != myFirmwareProduct)
			{
				myFirmwareEntrys = myFirmwareProduct.GetFirmwareEntries(parHardware, parVersionMayor, parVersionMinor);
			}

			return myFirmwareEntrys;
		}

		/// <summary>
		/// With parCrypt false the XML is written plainly; with true it is encrypted and compressed
		/// using the firmware password.
		/// </summary>
		private void Write2File_v2(string filename, bool parCrypt)
		{
			XmlWriter writer = new XmlWriter();
			XmlMode mode = XmlMode.None;

			if (true == parCrypt)
			{
				mode = XmlMode.Crypt | XmlMode.Compress;
			}
			try
			{
				writer.Open(filename, mode, FirmwareConst.TKeyFirmware, Encoding.UTF8);
				writer.Xml.WriteStartDocument();
				writer.Xml.WriteStartElement(FirmwareConst.XMLUpdater);
				// Must run directly after WriteStartElement, because the root attributes written
				// there have to come before any child element.
				this.WriteXml_v2(writer);
				writer.Xml.WriteEndElement();
				writer.Xml.WriteEndDocument();
				writer.Xml.Close();
			}
			catch (Exception exp)
			{
				// Closes the writer only if it is still open, so the file is released before the
				// error is logged.
				if ((null != writer) && (null != writer.Xml) && (System.Xml.WriteState.Closed != writer.Xml.WriteState))
				{
					writer.Xml.Close();
				}
				LogBook.Add(LogType.FILE, exp);
			}
		}

		/// <summary>
		/// A missing file leaves the catalogue empty without an error; an exception on a single
		/// node is logged and scanning goes on with the next node.
		/// </summary>
		private void ReadFromFile_v2(string fileName)
		{
			try
			{
				this.Clear();
				XmlReader reader = new XmlReader();
				XmlMode mode = XmlMode.Crypt | XmlMode.Compress;
				if (true == File.Exists(fileName))
				{
					reader.Open(fileName, mode, FirmwareConst.TKeyFirmware);
					while (reader.Xml.Read())
					{
						try
						{
							switch (reader.Xml.NodeType)
							{
								case XmlNodeType.Element:
									// Only the Updater element starts parsing; ReadXml_v2 then
									// consumes the reader up to its end tag.
									if (FirmwareConst.XMLUpdater == reader.Xml.Name)
									{
										this.ReadXml_v2(reader);
									}
									break;

								case XmlNodeType.EndElement:
									break;
							}
						}
						catch (Exception exp)
						{
							LogBook.Add(LogType.FILE, exp);
						}
					}
					reader.Xml.Close();
				}
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}
		
		/// <summary>
		/// Speichert die Container in eine xml Datei.
		/// </summary>
		/// <param name="writer">XML-Writer.</param>
		private void WriteXml_v2(XmlWriter writer)
		{
			// Anwendung
			writer.Xml.WriteAttributeString(FirmwareConst.XMLVersion, this.fileVersion.ToString());
			// Records the time of writing, not the stored fileDate.
			writer.Xml.WriteAttributeString(FirmwareConst.XMLDate, DateTime.Now.ToString());

			foreach (FirmwareProduct fprod in firmwareEntryList)
			{
				writer.Xml.WriteStartElement(FirmwareConst.XMLFirmwareEntry);
				fprod.WriteXml(writer);
				writer.Xml.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Lädt die Container aus der angegebenen xml Datei.
		/// </summary>
		/// <param name="reader">XML-Reader.</param>
		private void ReadXml_v2(XmlReader reader)
		{
			// Attributes are read while the reader still sits on the Updater start element, before
			// the loop moves it forward.
			string tmp = string.Empty;
			bool fertig = false;

			this.Clear();
			// Anwendung
			reader.Xml.ReadAttrInt(FirmwareConst.XMLVersion, ref this.fileVersion, 0);
			reader.Xml.ReadAttrString(FirmwareConst.XMLDate, ref tmp, tmp);
			try
			{
				// If the date is missing or unparsable, fileDate keeps the time set by Clear.
				this.fileDate = DateTime.Parse(tmp);
			}
			catch
			{
			}
			// Ends at the Updater end tag or at the end of the stream, whichever comes first.
			while (!fertig)
			{
				fertig = !reader.Xml.Read();
				if (true != fertig)
				{
					switch (reader.Xml.NodeType)
					{
						case XmlNodeType.Element:
							{
								string nodeName = reader.Xml.Name;

								if (FirmwareConst.XMLFirmwareEntry == nodeName)
								{
									// The empty id is replaced by the Product attribute inside
									// ReadXml, which then reads up to its own FirmwareEntry end
									// tag so this loop resumes after it.
									FirmwareProduct newFirmware = new FirmwareProduct(string.Empty);
									newFirmware.ReadXml(reader);
									firmwareEntryList.Add(newFirmware);
								}
							}
							break;

						case XmlNodeType.EndElement:

							/// ende des knotens 'XMLUpdater' ?
							if (FirmwareConst.XMLUpdater == reader.Xml.Name)
							{
								fertig = true;
							}
							break;
					}
				}
			}
		}

		#region Backward Compatibility

		/// <summary>
		/// Registers the firmware reader for the Firmware item, version 1, before ReadFile
		/// processes the file.
		/// </summary>
		private bool ReadFromFile_XmlFileSyrovio(string fileName, bool parCrypt)
		{
			bool result = false;
			
			try
			{
				XmlMode mode = XmlMode.None;
				if (true == parCrypt)
				{
					mode = XmlMode.Crypt | XmlMode.Compress;
				}
				XmlFileSyrovioRead file = new XmlFileSyrovioRead();

				file.AddItem(new XmlFileSyrovioReadItem(this.ReadFirmware_XmlFileSyrovio_v1, null, FirmwareConst.XMLFirmware, 1));
				file.Password = FirmwareConst.TKeyFirmware;
				file.Mode = mode;
				file.ReadFile(fileName);
			}
			catch(Exception exp)
			{
				result = false;
				LogBook.Add(LogType.FILE, exp);
			}
			return result;
		}

		private void Write2File_XmlFileSyrovio(string parFileName, bool parCrypt)
		{
			try
			{
				XmlMode mode = XmlMode.None;
				if (true == parCrypt)
				{
					mode = XmlMode.Crypt | XmlMode.Compress;
				}

				XmlFileSyrovioWrite file = new XmlFileSyrovioWrite
				{
					Mode = mode,
					Password = FirmwareConst.TKeyFirmware,
				};

				// The item name and version here match those registered on the read side, so a
				// file written here is read back by ReadFirmware_XmlFileSyrovio_v1.
				file.AddItem(new XmlFileSyrovioWriteItem(this.WriteFirmware_XmlFileSyrovio_v1, null, FirmwareConst.XMLFirmware, 1));
				file.WriteFile(parFileName);
			}
			catch (Exception exp)
			{
				LogBook.Add(LogType.FILE, exp);
			}
		}

		/// <summary>
		/// Collects FirmwareEntry elements until the stream ends or IsItemEnd reports the
		/// XmlFileItem end; a null item reads nothing.
		/// </summary>
		private void ReadFirmware_XmlFileSyrovio_v1(XmlReader reader, XmlFileSyrovioReadItem parItemRead)
		{
			bool end = false;
			try
			{
				if (null != parItemRead)
				{
					while (false == end)
					{
						end = !reader.Xml.Read();
						if (false == end)
						{
							try
							{
								switch (reader.Xml.NodeType)
								{
									case XmlNodeType.Element:
										{
											string name = reader.Xml.Name;

											if (FirmwareConst.XMLFirmwareEntry == name)
											{
												FirmwareProduct newFirmware = new FirmwareProduct(string.Empty);
												newFirmware.ReadXml(reader);
												firmwareEntryList.Add(newFirmware);
											}
										}
										break;
								}
								end |= reader.IsItemEnd("XmlFileItem");
							}
							catch
							{
							}
						}
					}
				}
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		/// <summary>
		/// Writes the same FirmwareEntry elements as WriteXml_v2, but without the root version and
		/// date attributes.
		/// </summary>
		private void WriteFirmware_XmlFileSyrovio_v1(XmlWriter writer, XmlFileSyrovioWriteItem parInfo)
		{
			try
			{
				foreach (FirmwareProduct fprod in firmwareEntryList)
				{
					writer.Xml.WriteStartElement(FirmwareConst.XMLFirmwareEntry);
					fprod.WriteXml(writer);
					writer.Xml.WriteEndElement();
				}
			}
			catch
			{
			}
		}
		#endregion
	}
}
