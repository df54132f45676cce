/*
 * Builds time zone and location lists by walking XML files node by node with XmlDocument, instead
 * of through the serializers the other accessors use. TimeZoneDataAccess reads one Zone and Image
 * pair from each child of a top-level TimeZones element. LocationDataAccess reads a name, an
 * image, coordinates and an encoded offset from each child of a top-level Locations element. It
 * decodes the offset into hours with GetConvertedOffset, formats it as a UTC label with
 * GetUTCFromOffset, and inserts a fixed Customized entry after the first location. Both return
 * null when a child cannot be read.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Globalization;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
namespace Syrovio.Tuner4TRONIC.DAL.XMLDataAccess
{
    public sealed class TimeZoneDataAccess : XMLDataAccessBase<TimeZones>
    {
        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                throw new InvalidOperationException();
            }
        }
        #endregion

        #region Methods: Serialization

        public override TimeZones Open ( string fileName, ref String[] extractedFiles)
        {
            // The existence check and doc.Load sit outside the try, so a missing file or malformed
            // XML throws to the caller, while bad content later yields null.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(fileName + "Does not exists");
            }
            XmlDocument doc = new XmlDocument();
            doc.Load ( fileName );
            try
            {
                TimeZones TimeZonesList = new TimeZones
                {
                    TimeZonesList = new System.Collections.Generic.List<TimeZoneParameters>()
                };
                // Only top-level nodes are searched, so TimeZones must be the root element; an XML
                // declaration or comments at that level fail the name test.
                foreach (XmlNode node in doc.ChildNodes)
                {
                    if (node.Name.Equals("TimeZones")     && node.ChildNodes.Count > 0)
                    {
                        foreach (XmlNode timeZoneNode in node.ChildNodes)
                        {

                            // Text and comment children have null Attributes and are skipped. An
                            // element lacking Zone or Image makes the indexer return null, and the
                            // resulting NullReferenceException makes the whole result null.
                            if (timeZoneNode.Attributes != null)
                            {
                                TimeZoneParameters timezoneParams = new TimeZoneParameters
                                {
                                    TimeZoneName = timeZoneNode.Attributes["Zone"].Value,

                                    TimeZoneImage = timeZoneNode.Attributes["Image"].Value
                                };
                                TimeZonesList.TimeZonesList.Add(timezoneParams);
                            }
                        }
                    }
                }

                return TimeZonesList;
            }
            catch
            {
                // Any failure discards the entries already collected.
                return null;
            }
        }

        public override TimeZones Open(string fileName, bool isFileEncrypted, ref string[] extractedFiles)
        {
            throw new System.NotImplementedException();
        }

        public override bool Save(TimeZones serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new System.NotImplementedException();
        }

        public override bool Save(TimeZones serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new System.NotImplementedException();
        }
        #endregion
    }

    public sealed class LocationDataAccess : XMLDataAccessBase<Location>
    {
        #region Properties

        public override FileFormats FileFormat
        {
            get
            {
                throw new InvalidOperationException();
            }
        }
        #endregion

        #region Methods: Serialization

        public override Location Open ( string fileName, ref String[] extractedFiles)
        {
            // As with time zones, a missing file or unparsable XML throws here instead of
            // returning null.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(fileName + "Does not exists");
            }
            XmlDocument doc = new XmlDocument();
            doc.Load ( fileName );
            try
            {
                Location LocationList = new Location
                {
                    Locations = new System.Collections.Generic.List<LocationParameters>()
                };
                foreach (XmlNode node in doc.ChildNodes)
                {
                    // Only a root element named Locations that has children is read.
                    if (node.Name.Equals("Locations")&& node.ChildNodes.Count>0)
                    {
                        // i counts every child node, including skipped ones, so Index follows
                        // child position rather than list position.
                        int i = 0;
                        foreach (XmlNode locationssNode in node.ChildNodes)
                        {

                            if (locationssNode.Attributes != null)
                            {
                                // The Customized entry goes in just before the child at position
                                // 1, so it becomes the second list item. Its Index is list.Count -
                                // 1, which is 0 when one location precedes it. If that child has
                                // no attributes, no Customized entry is added.
                                if (i == 1)
                                    AddCustomizedItemToLocation(LocationList.Locations);
                                
                                // Latitude and Longitude are parsed as integers and cast to their
                                // types. The min and max bounds are fixed here, not read from the
                                // file. A missing attribute or a non-numeric value makes the
                                // method return null.
                                LocationParameters locationParams = new LocationParameters
                                {
                                    Index = i,

                                    LocationName = locationssNode.Attributes["Name"].Value,

                                    LocationImage = locationssNode.Attributes["Image"].Value,

                                    Latitude = (Latitude)Convert.ToInt32(locationssNode.Attributes["Latitude"].Value),

                                    LatitudeMinValue = -65,

                                    LatitudeMaxValue = 65,

                                    Longitude = (Longitude)Convert.ToInt32(locationssNode.Attributes["Longitude"].Value),

                                    LongitudeMinValue = -180,

                                   LongitudeMaxValue = 180
                                };

                                double offsetValue = Convert.ToDouble(locationssNode.Attributes["Offset"].Value);
                                offsetValue = GetConvertedOffset(offsetValue);
                                string utc = GetUTCFromOffset(offsetValue);
                                locationParams.Timezone = new UTCTimeZone(utc, offsetValue);
                                
                                LocationList.Locations.Add(locationParams);
                            }
                            i++;
                        }
                    }
                }

                return LocationList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Adds a placeholder location at zero latitude, longitude and UTC offset; a null list is
        /// ignored.
        /// </summary>
        private void AddCustomizedItemToLocation(System.Collections.Generic.List<LocationParameters> list)
        {
            if (list == null)
                return;
            LocationParameters timezoneParams = new LocationParameters
            {
                Index = list.Count - 1,

                LocationName = "Customized",

                LocationImage = "gmt_0p.jpg",

                Latitude = (Latitude)0,

                LatitudeMinValue = -65,

                LatitudeMaxValue = 65,

                Longitude = (Longitude)0,

                LongitudeMinValue = -180,

                LongitudeMaxValue = 180,

                Timezone = new UTCTimeZone("UTC+00:00", 0)
            };

            list.Add(timezoneParams);
        }

        /// <summary>
        /// Convert the stored indices back to the corresponding offset values
        /// </summary>
        private double GetConvertedOffset(double value)
        {
            // Values up to 64 are divided by 4, and larger ones are first moved down by 128. For
            // example, 22 gives 22 / 4 = 5.5, 108 gives (108 - 128) / 4 = -5, and 64 gives 16.
            if (value <= 64)
            {
                value = value / 4;
            }
            else if (value > 64)
            {
                value = (value - 128) / 4;
            }
            return value;
        }

        /// <summary>
        /// Get the utc value wrt to the offset value from xml and since the negative value is converted to different
        /// indices. The value is again converted to negative value
        /// </summary>
        private string GetUTCFromOffset(double offset)
        {
            string utc = "UTC+00:00";
            try
            {
                string minutesText = "0";
                // Splits the invariant-culture text at the decimal point: 5.5 gives "5" and "5",
                // and -3.75 gives "-3" and "75".
                string[] SplitList = offset.ToString(CultureInfo.InvariantCulture).Split('.');
                string hoursText = Convert.ToInt32(SplitList[0]).ToString();
                // The sign is dropped from the hour text and restored by the prefix chosen below.
                if (Convert.ToDouble(SplitList[0]) < 0)
                    hoursText = (-Convert.ToInt32(SplitList[0])).ToString();
                // The fraction is padded to two digits and scaled from hundredths of an hour to
                // minutes. "5" becomes 50, and 50 * 60 / 100 = 30; "75" gives 45. So 5.5 yields
                // "UTC+05:30" and -3.75 yields "UTC-03:45".
                if (SplitList.Count() == 2)
                    minutesText = (Convert.ToInt32(SplitList[1].PadRight(2, '0')) * 60 / 100).ToString();

                // With no fraction, minutes stay "0" and are padded right to "00", giving for
                // example "UTC+05:00".
                string hoursAndMinutes = string.Format("{0}:{1}", hoursText.PadLeft(2, '0'), minutesText.PadRight(2, '0'));

                // For -0.5 the hour text "-0" parses to zero and prints as "00", so the minus sign
                // comes only from this test: "UTC-00:30".
                if (offset >= 0)
                {
                    utc = "UTC+" + hoursAndMinutes;
                }
                else if (offset < 0)
                {
                    utc = "UTC-" + hoursAndMinutes;
                }
            }
            catch (Exception ex) { LogBook.Add(LogType.Error, ex); }
            // If parsing fails, the error is logged and the default "UTC+00:00" is returned.
            return utc;
        }

        public override Location Open(string fileName, bool isFileEncrypted, ref string[] extractedFiles)
        {
            throw new System.NotImplementedException("Not Supported for location data access.");
        }

        public override bool Save(Location serializedObject, string fileName, params string[] filesToBeZipped)
        {
            throw new System.NotImplementedException("Not Supported for location data access.");
        }

        public override bool Save(Location serializedObject, string fileName, bool encryptFile, params string[] filesToBeZipped)
        {
            throw new System.NotImplementedException("Not Supported for location data access.");
        }

        #endregion
    }
}
