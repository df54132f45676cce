/*
 * Decodes raw vendor information bytes read from the slave into named values, using the property
 * layout of the luminaire info entry whose name matches a type format.
 * ParseContentBasedOnTypeFormat walks that layout's properties in order and keeps a running byte
 * offset. For each property it calls GetRequiredValue to read either a multi-byte value or a bit
 * field, then applies any scaling. A separate helper resets a property's active-reference list
 * and, for the LuminaireInfo-3 layout, hands the year and week of manufacture properties to the
 * ECG description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.MPC;

namespace Syrovio.Tuner4TRONIC.BL
{
	public static partial class Bank1
	{
		/// <summary>
		/// Fetches byte by byte the number of bytes to be read from the slave
		/// </summary>
		private static object GetRequiredValue(int startingByteIndex, int byteCount, int startingBitIndex, int bitCount, string typeField, byte[] vendorInformation)
		{
			object obj = 0;

			// A byte count of zero marks a bit field, which is read as bitCount bits from the
			// single byte at startingByteIndex, starting at startingBitIndex.
			if (byteCount > 0)
			{
				var reversedBytes = new Byte[byteCount];
				int index = 0;

				for (int i = startingByteIndex; i < (startingByteIndex + byteCount); i++)
				{
					// Indices past the end of the vendor data are skipped, which leaves the
					// trailing slots as zero; after the reversal those zeros become the low-order
					// bytes, so the bytes read keep their places as the field's leading bytes.
					if (i < vendorInformation.Length)
					{
						reversedBytes[index] = vendorInformation[i];
						index++;
					}
				}

				// Reversing puts the first vendor byte last before conversion; for example, bytes
				// {0x12, 0x34} at indices 3 and 4 are passed on as {0x34, 0x12}.
				Array.Reverse(reversedBytes);

				obj = Binary.ConvertBytesToValue(reversedBytes, (Byte)byteCount, typeField);
			}
			else
			{
				obj = Binary.ConvertBitsToByte(vendorInformation[startingByteIndex], startingBitIndex, bitCount);
			}

			return obj;
		}
		private static Dictionary<string, object> ParseContentBasedOnTypeFormat(byte[] vendorInformation, string typeFormat)
		{

			try
			{
				// Returns null when no layout has this name; a layout with an empty property list
				// gives an empty dictionary.
				var luminaireDataModel = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == typeFormat);
				if (luminaireDataModel != null)
				{
					Dictionary<string, object> dictVendorInfoCategoryWiseData = new Dictionary<string, object>();
					var lstMPCProperty = luminaireDataModel.PropertyList;

					if (lstMPCProperty != null && lstMPCProperty.Count() > 0)
					{
						// The offset comes from the sizes of earlier properties, not from their
						// ByteField values, and it only advances when the byte address changes. A
						// bit field counts as one byte. For example, A (byte 0, 2 bytes), B and C
						// (both byte 2, bit fields) and D (byte 3) are read at offsets 0, 2, 2 and
						// 3.
						int actualLuminaireNameStartIndex = 0;
						dynamic outputValue;
						MPCProperty prevMPCProperty = lstMPCProperty[0]; //take first property
						foreach (var item in lstMPCProperty)
						{
							if (prevMPCProperty.Allocation.MemAddress.ByteField != item.Allocation.MemAddress.ByteField)
							{
								//index of alloc byte field
								if (prevMPCProperty.Allocation.Size.ByteCount == 0)
								{
									actualLuminaireNameStartIndex += 1;
								}
								else
								{
									actualLuminaireNameStartIndex += prevMPCProperty.Allocation.Size.ByteCount;
								}
							}

							if (item.Format.Scale != null)
							{
								outputValue = GetRequiredValue(actualLuminaireNameStartIndex, item.Allocation.Size.ByteCount, item.Allocation.MemAddress.BitField, item.Allocation.Size.BitCount, item.Format.Scale.TypeField, vendorInformation);
								// When the raw value's text equals the Off marker, scaling is
								// skipped and the raw value is stored.
								if (outputValue.ToString() != item.Format.Scale.Off)
								{
									outputValue = outputValue * item.Format.Scale.Multiplier + item.Format.Scale.Offset;
								}
							}
							else
							{
								outputValue = GetRequiredValue(actualLuminaireNameStartIndex, item.Allocation.Size.ByteCount, item.Allocation.MemAddress.BitField, item.Allocation.Size.BitCount, item.Format.HexBytes.TypeField, vendorInformation);
							}

							// A duplicate PgmName makes Add throw. Like an index past the data in
							// a bit-field read, the catch turns this into a null result for the
							// whole parse.
							dictVendorInfoCategoryWiseData.Add(item.PgmName, outputValue);

							prevMPCProperty = item;
						}
					}

					return dictVendorInfoCategoryWiseData;
				}
			}
			catch
			{
				return null;
			}

			return null;
		}

		private static List<ActiveRef> UpdateLuminaireInfoActiveReferenceData(ECGDescription ecgInstance, MPCProperty mpcPropertyToBeUpdated)
		{
			// The property's list is replaced with an empty one on every call. That empty list is
			// returned unless the property is flagged ActiveRef and the LuminaireInfo-3 layout
			// exists.
			mpcPropertyToBeUpdated.Format.ListOfActiveRef = new List<ActiveRef>();

			var luminaireDataModel = DataModelHelper.Instance.LuminaireInfoXML.ListOfLuminaireInfoData.FirstOrDefault(x => x.PgmName == "LuminaireInfo-3");
			if (luminaireDataModel != null && mpcPropertyToBeUpdated.Format.ActiveRef)
			{
				var lstMPCProperty = luminaireDataModel.PropertyList.Where(x => (x.PgmName == "LuminaireInfo-3:LuminaireYearOfManufacture" || x.PgmName == "LuminaireInfo-3:LuminaireWeekOfManufacture")).ToList();
				return ecgInstance.UpdateActiveRefDataForTheMCPProperty(lstMPCProperty);
			}
			return mpcPropertyToBeUpdated.Format.ListOfActiveRef;
		}
	}
}
