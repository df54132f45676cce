namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// Class FeatureCollectionWithValues
    /// </summary>
    public class FeatureCollectionWithValues<TFeatureName,TPropertyTitle,TValue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureCollectionWithValues"/> class.
        /// </summary>
        public FeatureCollectionWithValues()
        {
        }

        /// <summary>
        /// Over Loaded Constructor
        /// </summary>
        public FeatureCollectionWithValues(TFeatureName featureName, TPropertyTitle propertyName, TValue value) 
        {
            // Generic triple of feature name, property name and value. Unlike the other Common
            // data types it carries no Serializable attribute, and the constructor stores its
            // arguments without checking them.
            this.Value = value;
            this.FeatureName = featureName;
            this.PropertyName = propertyName;
        }
        #region PROPERTIES
        /// <summary>
        /// Gets or sets the name of the feature.
        /// </summary>
        /// <value>The name of the feature.</value>
        public TFeatureName FeatureName { get; set; }

        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public TPropertyTitle PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public TValue Value { get; set; }
        #endregion PROPERTIES
    }

    /// <summary>
    /// Class to record SubdeviceFeaturename with their corresponding subdevice name
    /// </summary>
    public class SubdeviceFeatureNameMapping<TSubdeviceName, TFeatureName, TFeatureOrder, TFeatureVM>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SubdeviceFeatureNameMapping()
        { }

        /// <summary>
        /// Over Loaded Constructor
        /// </summary>
        public SubdeviceFeatureNameMapping(TSubdeviceName subname,TFeatureName featurname,TFeatureOrder featureOrder,TFeatureVM featureVM)
        {
            // Links a feature to its subdevice, its order and its view model. Nothing here checks
            // that FeatureOrder is unique, so code that sorts or looks up by it must handle
            // duplicates.
            this.SubdeviceName = subname;
            this.FeatureName = featurname;
            this.FeatureOrder = featureOrder;
            this.FeatureVM = featureVM;
        }
        /// <summary>
        /// Gets or sets the subdevice name
        /// </summary>
        public TSubdeviceName SubdeviceName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the feature name
        /// </summary>
        public TFeatureName FeatureName
        {
            get;
            set;
        }

        /// <summary>
        /// Set / get Feature order
        /// </summary>
        public TFeatureOrder FeatureOrder
        {
            // Sorting by FeatureOrder needs a type argument that can be compared. The choice is
            // left entirely to the caller.
            get;
            set;
        }

        /// <summary>
        /// Set / get Feature VM
        /// </summary>
        public TFeatureVM FeatureVM
        {
            // When TFeatureVM is a class, this holds a reference to the view model, so the view
            // model stays alive as long as the mapping does.
            get;
            set;
        }
    }

}
