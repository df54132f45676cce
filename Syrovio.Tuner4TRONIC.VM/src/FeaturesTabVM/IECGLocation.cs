namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using System;
    using System.Collections.ObjectModel;
    using Tuner4TRONIC.DataModel;

    /// <summary>
    /// Defines the <see cref="IECGLocation" />.
    /// </summary>
    public interface IECGLocation
    {
        /// <summary>
        /// Gets a value indicating whether Is4DimType.
        /// </summary>
        bool Is4DimType { get; }

        /// <summary>
        /// Gets the LocationList.
        /// </summary>
        ObservableCollection<LocationParameters> LocationList { get; }

        /// <summary>
        /// Gets the Midnightshift.
        /// </summary>
        int Midnightshift { get; }

        /// <summary>
        /// Gets the SelectedLatitude.
        /// </summary>
        double SelectedLatitude { get; }

        /// <summary>
        /// Gets the SelectedLongitude.
        /// </summary>
        double SelectedLongitude { get; }

        /// <summary>
        /// Gets or sets the SelectedOffset.
        /// </summary>
        double SelectedOffset { get; set; }

        /// <summary>
        /// Gets the SelectedTimeZone.
        /// </summary>
        string SelectedTimeZone { get; }

        /// <summary>
        /// The GetSelectedLocation.
        /// </summary>
        /// <param name="latitude">The latitude<see cref="double"/>.</param>
        /// <param name="longitude">The longitude<see cref="double"/>.</param>
        /// <param name="offset">The offset<see cref="double"/>.</param>
        /// <returns>The <see cref="LocationParameters"/>.</returns>
        LocationParameters GetSelectedLocation(double latitude, double longitude, double offset);

        /// <summary>
        /// The RefeshLocationInfo.
        /// </summary>
        /// <param name="selectedLocation">The selectedLocation<see cref="LocationParameters"/>.</param>
        void RefeshLocationInfo(LocationParameters selectedLocation);

        /// <summary>
        /// The RefeshLocationInfo.
        /// </summary>
        /// <param name="selectedLocation">The selectedLocation<see cref="LocationParameters"/>.</param>
        /// <param name="guid">The guid<see cref="Guid"/>.</param>
        void RefeshLocationInfo(LocationParameters selectedLocation, Guid guid);
    }
}
