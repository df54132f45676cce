/*
 * Groups firmware entries under one product id and stores them as FirmwareEntryHW child elements
 * of a FirmwareEntry element. An entry is added only if no entry with the same hardware and
 * version exists and the new entry validates. Lookup filters by optional hardware id and versions.
 * ReadXml expects the reader on the FirmwareEntry start element and consumes input up to that
 * element's end tag.
 */
namespace Syrovio.Tools.Firmware
{
	using Syrovio.Tools.XML;
	using System.Xml;

    using System.Collections.Generic;
    using System.Linq;
    using System;

	using XmlReader = Syrovio.Tools.XML.XmlReader;
	using XmlWriter = Syrovio.Tools.XML.XmlWriter;

	public class FirmwareProduct
	{
		private List<FirmwareProductEntry> entryList;

		/// <summary>
		/// Set by the constructor or by the Product attribute on read; IsValid rejects an empty
		/// string here.
		/// </summary>
		private string idProduct;

		/// <summary>
		/// Initializes a new instance of the FirmwareProduct class.
		/// </summary>
		/// <param name="productId"></param>
		public FirmwareProduct(string productId)
		{
			this.idProduct = productId;
			this.entryList = new List<FirmwareProductEntry>();
		}

		public string IdProduct
		{
			get
			{
				return this.idProduct;
			}
		}

		/// <summary>
		/// Clears the entries but keeps the product id.
		/// </summary>
		public void Reset()
		{
			this.entryList.Clear();
		}

		/// <summary>
		/// Valid only when the id is not empty and at least one entry is valid, so a product with
		/// no entries is invalid.
		/// </summary>
		public bool IsValid()
		{
			bool isValid = true;
			bool hasFeh = false;

			isValid = isValid && (string.Empty != this.idProduct);
			foreach (FirmwareProductEntry feh in this.entryList)
			{
				hasFeh = hasFeh || feh.IsValid();
			}

			isValid &= hasFeh;
			return isValid;
		}

		public void AddFirmwareFile(string hardwareId, int versionMajor, int versionMinor, string fullFileName)
		{
			List<FirmwareProductEntry> firmwareEntrys = null;
			FirmwareProductEntry feh = null;

			// Uses the same filters as lookup, so an empty hardwareId or a negative version
			// disables that part of the duplicate check; for example, ("",1,0) matches any entry
			// with version 1.0 and is then not added.
			firmwareEntrys = this.GetFirmwareEntries(hardwareId, versionMajor, versionMinor);

			if ((null == firmwareEntrys) || (0 == firmwareEntrys.Count))
			{
				feh = new FirmwareProductEntry(hardwareId, versionMajor, versionMinor, fullFileName);

				if (feh.IsValid())
				{
					this.entryList.Add(feh);
				}
			}
		}

		/// <summary>
		/// A version below 0 or an empty hardware id skips that filter; ("",2,-1) returns every
		/// entry with major version 2. The result is a new list, so changing it leaves entryList
		/// unchanged.
		/// </summary>
		public List<FirmwareProductEntry> GetFirmwareEntries(string parHardware = "", int parVersionMayor = -1, int parVersionMinor = -1)
		{
			var myFileHeaders = this.entryList.Cast<FirmwareProductEntry>()
				.Select(fehAll => fehAll);

			if (-1 < parVersionMayor)
			{
				myFileHeaders = myFileHeaders.Where(fehmay => fehmay.VersionMajor == parVersionMayor);
			}

			if (-1 < parVersionMinor)
			{
				myFileHeaders = myFileHeaders.Where(fehmin => fehmin.VersionMinor == parVersionMinor);
			}

			if (false == string.IsNullOrEmpty(parHardware))
			{
				myFileHeaders = myFileHeaders.Where(fehHW => fehHW.IdHw == parHardware);
			}

			return myFileHeaders.ToList<FirmwareProductEntry>();
		}

		public void WriteXml(XmlWriter writer)
		{
			// Anwendung
			writer.Xml.WriteAttributeString(FirmwareConst.XMLProduct, this.idProduct.ToString());

			foreach (FirmwareProductEntry feh in this.entryList)
			{
				writer.Xml.WriteStartElement(FirmwareConst.XMLFirmwareEntryHW);
				feh.WriteXml(writer);
				writer.Xml.WriteEndElement();
			}
		}
		
		public void ReadXml(XmlReader reader)
		{
			bool fertig = false;

			// Anwendung
			reader.Xml.ReadAttrString(FirmwareConst.XMLProduct, ref this.idProduct, this.idProduct);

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

								if (FirmwareConst.XMLFirmwareEntryHW == nodeName)
								{
									FirmwareProductEntry feh = new FirmwareProductEntry();
									feh.ReadXml(reader);
									this.entryList.Add(feh);
								}
							}
							break;

						case XmlNodeType.EndElement:

							/// ende des knotens 'FirmwareEntry' ?
							if (FirmwareConst.XMLFirmwareEntry == reader.Xml.Name)
							{
								fertig = true;
							}
							break;
					}
				}
			}
		}
	}
}
