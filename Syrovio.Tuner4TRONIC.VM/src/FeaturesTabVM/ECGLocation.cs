/*
 * Keeps the geographic location (latitude, longitude, UTC offset, time zone text) for an
 * astro-dimming feature and wraps either a FeatureAstroDim3Dim or a FeatureAstroDim4Dim object.
 * The constructor loads the known locations from LocationDataBL into a static dictionary under
 * this instance's guid, which LocationList then reads. The latitude and longitude setters raise
 * property-changed and also forward the new value through a DuplexCommunicator addressed to guid +
 * "LocationVM". GetSelectedLocation turns raw coordinates into an entry of that list, and
 * RefeshLocationInfo copies an entry back into the view model fields. Its guid overload also
 * writes the entry into the wrapped feature object and notifies an "AstroDimVM" catcher as well.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class ECGLocation : BaseVM, IECGLocation
    {
        /// <summary>
        /// Written by the SelectedLocation setter and also directly by both RefeshLocationInfo
        /// overloads, which do not raise a change for SelectedLocation.
        /// </summary>
        private LocationParameters selectedLocation;
        /// <summary>
        /// Per instance, so the value reflects the device type this instance was constructed
        /// with.
        /// </summary>
        private bool is4DimType;
        /// <summary>
        /// At most one of these two is set, chosen by the runtime type of the object given to the
        /// constructor; RefeshLocationInfo(LocationParameters, Guid) writes into whichever one is
        /// non-null.
        /// </summary>
        private FeatureAstroDim3Dim objfeatureAstroDim3Dim;
        private FeatureAstroDim4Dim objfeatureAstroDim4Dim;
        private double selectedLongitude;
        private double selectedLongitudeMin;
        private double selectedLongitudeMax;
        private double selectedLatitude;
        private double selectedLatitudeMin;
        private double selectedLatitudeMax;
        private double selectedOffset;
        private string selectedTimeZone;
        private string parentName;
        /// <summary>
        /// Created once per instance from the constructor's guid and the name "ECGLocation"; every
        /// outgoing message of this class goes through it.
        /// </summary>
        private DuplexCommunicator duplexCommunicator;
        public ECGLocation(object featureAstroDim, string parentName, Guid guid)
        {
            this.guid = guid;
            if (duplexCommunicator == null)
            {
                duplexCommunicator = new DuplexCommunicator(guid, "ECGLocation");
            }
            if (featureAstroDim is FeatureAstroDim4Dim)
            {
                objfeatureAstroDim4Dim = (FeatureAstroDim4Dim)featureAstroDim;
                if (locationList == null) 
                {
                    locationList = new Dictionary<Guid, ObservableCollection<LocationParameters>>();
                }
                // The dictionary is static, so the guid must be unique among live instances:
                // Dictionary.Add throws ArgumentException if the key already exists. If
                // GetLocationList returns null, null is stored under this guid.
                locationList.Add(guid, GetLocationList(LocationDataBL.Instance.Open()));
                is4DimType = true;
            }
            if (featureAstroDim is FeatureAstroDim3Dim)
            {
                objfeatureAstroDim3Dim = (FeatureAstroDim3Dim)featureAstroDim;
                if (locationList == null) 
                {
                    locationList = new Dictionary<Guid, ObservableCollection<LocationParameters>>();
                }
                locationList.Add(guid, GetLocationList(LocationDataBL.Instance.Open()));
                is4DimType = false;
            }
            // ParentName is assigned here because MsgDetails puts it into every message sent
            // later.
            ParentName = parentName;
            RaisePropertyChanged(() => LocationList);
        }
        public LocationParameters SelectedLocation
        {
            get { return selectedLocation; }
            set
            {
                selectedLocation = value;
                RaisePropertyChanged(() => SelectedLocation);
            }
        }
        public bool Is4DimType
        { get { return is4DimType; } }

        /// <summary>
        /// Shared by all instances, with one list per guid. Entries are added in the constructor
        /// and never removed in this class.
        /// </summary>
        private static Dictionary<Guid, ObservableCollection<LocationParameters>> locationList;
        private Guid guid;

        public ObservableCollection<LocationParameters> LocationList
        {
            get
            {
                // For a guid with no entry, a new empty collection is returned on each read and is
                // not stored, so items added to it are lost. A stored null is returned as null.
                if (locationList.ContainsKey(guid))
                {
                    return locationList[guid];
                }
                return new ObservableCollection<LocationParameters>();
            }
        }
        /// <summary>
        /// Recomputed on every read from the current offset, latitude and longitude. A change is
        /// raised only from the SelectedOffset setter and from RefeshLocationInfo, not from the
        /// latitude or longitude setters.
        /// </summary>
        public int Midnightshift
        { get { return LocationDataBL.Instance.CalculateMidnightShift(SelectedOffset, SelectedLatitude, SelectedLongitude); } }

        public string ParentName
        {
            get { return parentName; }
            set
            {
                parentName = value;
            }
        }

        public double SelectedLatitude
        {
            get
            {
                return selectedLatitude;
            }
            set
            {
                selectedLatitude = value;
                RaisePropertyChanged(() => SelectedLatitude);
                // The message carries the new latitude as its value, the property name as its
                // label, and targets the catcher named guid + "LocationVM".
                string[] propertyName = { "SelectedLatitude" };
                string[] _catcher = { guid.ToString() + "LocationVM" };
                duplexCommunicator.OnChanged(selectedLatitude, MsgDetails(propertyName, _catcher));
            }
        }
        public double SelectedLatitudeMinValue
        {
            get { return selectedLatitudeMin; }
            set
            {
                selectedLatitudeMin = value;
                RaisePropertyChanged(() => SelectedLatitudeMinValue);
            }
        }
        public double SelectedLatitudeMaxValue
        {
            get { return selectedLatitudeMax; }
            set
            {
                selectedLatitudeMax = value;
                RaisePropertyChanged(() => SelectedLatitudeMaxValue);
            }
        }
        public double SelectedLongitude
        {
            set
            {
                selectedLongitude = value;
                RaisePropertyChanged(() => SelectedLongitude);
                // Same message shape as SelectedLatitude, but it carries the longitude.
                string[] propertyName = { "SelectedLongitude" };
                string[] _catcher = { guid.ToString() + "LocationVM" };
                duplexCommunicator.OnChanged(selectedLongitude, MsgDetails(propertyName, _catcher));
            }
            get
            {
                return selectedLongitude;
            }
        }
        public double SelectedLongitudeMinValue
        {
            get { return selectedLongitudeMin; }
            set
            {
                selectedLongitudeMin = value;
                RaisePropertyChanged(() => SelectedLongitudeMinValue);
            }
        }
        public double SelectedLongitudeMaxValue
        {
            get
            {
                return selectedLongitudeMax;
            }
            set
            {
                selectedLongitudeMax = value;
                RaisePropertyChanged(() => SelectedLongitudeMaxValue);
            }
        }
        /// <summary>
        /// Unlike latitude and longitude, the offset is not sent through the communicator. It
        /// raises Midnightshift as well because that value depends on it.
        /// </summary>
        public double SelectedOffset
        {
            get
            {
                return selectedOffset;
            }
            set
            {
                selectedOffset = value;
                RaisePropertyChanged(() => SelectedOffset);
                RaisePropertyChanged(() => Midnightshift);
            }
        }
        public string SelectedTimeZone
        {
            get
            {
                return selectedTimeZone;
            }
            set
            {
                selectedTimeZone = value;
                RaisePropertyChanged(() => SelectedTimeZone);
            }
        }
        /// <summary>
        /// Builds a probe location from the arguments and looks for a matching entry. A 4-dim
        /// device needs an exact CoordinatesEquals match, while a 3-dim device accepts
        /// AnyNearestCoordinates. Returns null only when LocationList is null.
        /// </summary>
        public LocationParameters GetSelectedLocation(double latitude, double longitude, double offset)
        {
            if (LocationList != null)
            {
                var location = new LocationParameters();
                location.Latitude = (Latitude)latitude;
                location.Longitude = (Longitude)longitude;
                // The time zone is built from the offset alone: the UTC label comes from
                // GetUTCFromOffset(offset) and the offset itself is stored with it.
                location.Timezone = new UTCTimeZone(location.GetUTCFromOffset(offset), offset);
                if (is4DimType)
                {
                    if (LocationList.Any(x => x.CoordinatesEquals(location)))
                    {
                        // When several entries match, the first one in list order wins.
                        return LocationList.Where(x => x.CoordinatesEquals(location)).FirstOrDefault();
                    }
                    else
                    {
                        // With no match, the list's own "Customized" entry is overwritten in place
                        // and returned. For example, latitude 48.1, longitude 11.5 and offset 1
                        // give that entry those coordinates, a time zone built from offset 1, and
                        // the image from GetImageNameFromOffset(1). A later call with no match
                        // overwrites it again. The list is expected to contain an entry with that
                        // name.
                        var item = LocationList.Where(x => x.LocationName.Equals("Customized")).FirstOrDefault();

                        item.Latitude = location.Latitude;
                        item.Longitude = location.Longitude;
                        item.Timezone = location.Timezone;
                        item.LocationImage = location.GetImageNameFromOffset(offset);
                        return item;
                    }
                }
                else
                {
                    // The 3-dim branch follows the same steps, but matching uses the
                    // nearest-coordinate test instead of exact equality.
                    if (LocationList.Any(x => x.AnyNearestCoordinates(location)))
                    {
                        return LocationList.Where(x => x.AnyNearestCoordinates(location)).FirstOrDefault();
                    }
                    else
                    {
                        var item = LocationList.Where(x => x.LocationName.Equals("Customized")).FirstOrDefault();

                        item.Latitude = location.Latitude;
                        item.Longitude = location.Longitude;
                        item.Timezone = location.Timezone;
                        item.LocationImage = location.GetImageNameFromOffset(offset);
                        return item;
                    }
                }
            }
            return null; 
        }

        /// <summary>
        /// Writes the backing fields directly, so the setters' own per-property messages are not
        /// sent. Bindings are refreshed by the RaisePropertyChanged calls, and one
        /// "RefeshLocationInfo" message carrying this instance goes to the guid + "LocationVM"
        /// catcher. A null argument does nothing.
        /// </summary>
        public void RefeshLocationInfo(LocationParameters selectedLocation)
        {
            if (selectedLocation != null)
            {
                this.selectedLocation = selectedLocation;
                // Latitude and longitude are taken as their DisplayValue. The min and max bounds
                // come from the entry itself.
                selectedLatitude = selectedLocation.Latitude.DisplayValue;
                selectedLatitudeMin = selectedLocation.LatitudeMinValue;
                selectedLatitudeMax = selectedLocation.LatitudeMaxValue;
                selectedLongitude = selectedLocation.Longitude.DisplayValue;
                selectedLongitudeMin = selectedLocation.LongitudeMinValue;
                selectedLongitudeMax = selectedLocation.LongitudeMaxValue;
                selectedOffset = selectedLocation.Timezone.Offset;
                selectedTimeZone = selectedLocation.Timezone.DisplayUTC;
                RaisePropertyChanged(() => SelectedLatitude);
                RaisePropertyChanged(() => SelectedLongitude);
                RaisePropertyChanged(() => SelectedTimeZone);
                RaisePropertyChanged(() => SelectedOffset);
                RaisePropertyChanged(() => SelectedLatitudeMaxValue);
                RaisePropertyChanged(() => SelectedLatitudeMinValue);
                RaisePropertyChanged(() => SelectedLongitudeMaxValue);
                RaisePropertyChanged(() => SelectedLongitudeMinValue);
                RaisePropertyChanged(() => Midnightshift);

                string[] propertyName = { "RefeshLocationInfo" };
                string[] _catcher = { guid.ToString() + "LocationVM" };
                duplexCommunicator.OnChanged(this, MsgDetails(propertyName, _catcher));
            }
        }
        /// <summary>
        /// The guid parameter hides the field, so the catcher names in the message are built from
        /// the caller's guid, not this instance's. This overload also pushes the location into the
        /// wrapped feature object.
        /// </summary>
        public void RefeshLocationInfo(LocationParameters selectedLocation, Guid guid)
        {
            if (selectedLocation != null)
            {
                this.selectedLocation = selectedLocation;
                selectedLatitude = selectedLocation.Latitude.DisplayValue;
                selectedLatitudeMin = selectedLocation.LatitudeMinValue;
                selectedLatitudeMax = selectedLocation.LatitudeMaxValue;
                selectedLongitude = selectedLocation.Longitude.DisplayValue;
                selectedLongitudeMin = selectedLocation.LongitudeMinValue;
                selectedLongitudeMax = selectedLocation.LongitudeMaxValue;
                selectedOffset = selectedLocation.Timezone.Offset;
                selectedTimeZone = selectedLocation.Timezone.DisplayUTC;
                RaisePropertyChanged(() => SelectedLatitude);
                RaisePropertyChanged(() => SelectedLongitude);
                RaisePropertyChanged(() => SelectedTimeZone);
                RaisePropertyChanged(() => SelectedOffset);
                RaisePropertyChanged(() => SelectedLatitudeMaxValue);
                RaisePropertyChanged(() => SelectedLatitudeMinValue);
                RaisePropertyChanged(() => SelectedLongitudeMaxValue);
                RaisePropertyChanged(() => SelectedLongitudeMinValue);
                RaisePropertyChanged(() => Midnightshift);
                // If both feature objects were set, only the 3-dim one would be written, because
                // of the else-if.
                if(objfeatureAstroDim3Dim != null)
                {
                    objfeatureAstroDim3Dim.Latitude.Value = selectedLocation.Latitude.DisplayValue;
                    objfeatureAstroDim3Dim.Longitude.Value = selectedLocation.Longitude.DisplayValue;
                    objfeatureAstroDim3Dim.UTCTimeShift.Value = (double)selectedLocation.Timezone.Offset;
                    // Midnightshift is read after the fields above were updated, so it is computed
                    // from the new offset, latitude and longitude.
                    objfeatureAstroDim3Dim.MidnightShift = Midnightshift;
                    objfeatureAstroDim3Dim.LocationName = selectedLocation.LocationName;
                }
                else if(objfeatureAstroDim4Dim != null)
                {
                    objfeatureAstroDim4Dim.Latitude.Value = selectedLocation.Latitude.DisplayValue;
                    objfeatureAstroDim4Dim.Longitude.Value = selectedLocation.Longitude.DisplayValue;
                    objfeatureAstroDim4Dim.UTCTimeShift.Value = (double)selectedLocation.Timezone.Offset;
                    objfeatureAstroDim4Dim.MidnightShift = Midnightshift;
                    objfeatureAstroDim4Dim.LocationName = selectedLocation.LocationName;
                }
                string[] propertyName = { "RefeshLocationInfo" };
                // Two catchers are addressed here, so both the astro-dim view model and the
                // location view model for the given guid receive the message.
                string[] _catcher = { guid.ToString() + "AstroDimVM", guid.ToString() + "LocationVM" };
                duplexCommunicator.OnChanged(this, MsgDetails(propertyName, _catcher));
            }
        }

        /// <summary>
        /// Copies the location entries into a new observable collection in their original order.
        /// Returns null when the data or its Locations list is null, and the constructor stores
        /// that null as-is.
        /// </summary>
        private ObservableCollection<LocationParameters> GetLocationList(Location objLocationData)
        {
            ObservableCollection<LocationParameters> temp = null;
            if (objLocationData != null)
            {
                if (objLocationData.Locations != null)
                {
                    temp = new ObservableCollection<LocationParameters>();
                    foreach (LocationParameters item in objLocationData.Locations)
                    {
                        temp.Add(item);
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// Every message names ParentName as its source, then the changed property names, then the
        /// catchers that should react.
        /// </summary>
        private FeatureEventArgs MsgDetails(string[] propertyName, string[] catcherName)
        {
            return new FeatureEventArgs(ParentName, propertyName, catcherName);
        }
    }
}
