/*
 * Represents a luminaire configuration, made of metadata and a collection of ECG descriptions with
 * their features, that is written and read through XmlSerializer and can report whether any part
 * has changed. ProcessTracking walks the metadata, the ECG collection and every ECG item. It wires
 * each part's ChangeDetected to this object's own event and starts, stops or resets that part's
 * tracking; StartTracking, StopTracking and ResetTracking are thin entry points to it. IsDirty
 * asks the same parts for their dirty state, then uses reflection to look inside each feature's
 * properties and lists. Clone makes a deep copy by serializing to an XML string and reading it
 * back.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Common;
    using Common.Helper;
    using Syrovio.Tools.Logging;

    /// <summary>
    /// LuminaireConfiguration class.
    /// </summary>
    [Serializable]
    public class LuminaireConfiguration : ILuminaire
    {
        /// <summary>
        /// Backing fields for Version, IsTempFile and Author. Their setters only assign, with no
        /// change notification and no effect on tracking.
        /// </summary>
        private int version;
        private bool isTempFile;
        private string author;

        /// <summary>
        /// This event is raised when changes are detected in the 
        /// tracking based data. 
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification="Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action ChangeDetected;
                        
        #region Properties

        /// <summary>
        /// Gets or sets the meta data.
        /// </summary>
        /// <value>
        /// The meta data.
        /// </value>
        public LuminaireConfigurationMetaData MetaData
        {
            // May be null. IsDirty and ProcessTracking both skip the metadata when it is.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ECG descriptions.
        /// </summary>
        /// <value>
        /// The ECG descriptions.
        /// </value>
        public ECGDescriptionCollection ECGDescriptions
        {
            // When null, IsDirty reports false unless an earlier check already found a change, and
            // ProcessTracking stops after handling the metadata.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlAttribute()]
        public int Version
        {
            // Serialized as an attribute of the root element, so the value is carried over by
            // Clone.
            get
            {
                return this.version;
            }

            set
            {
                this.version = value;
            }
        }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>
        /// The author.
        /// </value>
        [XmlAttribute()]
        public string Author
        {
            get
            {
                return this.author;
            }

            set
            {
                this.author = value;
            }
        }

        /// <summary>
        /// Gets or sets the last change.
        /// </summary>
        /// <value>
        /// The last change.
        /// </value>
        [XmlAttribute()]
        public string LastChange
        {
            // LastChange, ToolName and ToolID are plain string attributes. Nothing in this class
            // sets or checks them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the tool.
        /// </summary>
        /// <value>
        /// The name of the tool.
        /// </value>
        [XmlAttribute()]
        public string ToolName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tool ID.
        /// </summary>
        /// <value>
        /// The tool ID.
        /// </value>
        [XmlAttribute()]
        public string ToolID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is special mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is special mode; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsSpecialMode
        {
            // XmlIgnore keeps this out of the XML, so a clone always comes back with false here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current instance is the temp file.
        /// </summary>
        /// <value>
        /// <c>true</c> if luminaire configuration is temp file; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsTempFile
        {
            get
            {
                // A true value makes IsDirty report a change no matter what the tracked data
                // holds.
                return this.isTempFile;
            }

            set
            {
                this.isTempFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the temp file.
        /// </summary>
        /// <value>
        /// The name of the temp file.
        /// </value>
        [XmlIgnore]
        public string TempFileName
        {
            // Not serialized, so a clone has null here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is TDCF enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is TDCF enabled; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsTDCFEnabled
        {
            // Not serialized, so a clone has false here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the programming results.
        /// </summary>
        /// <value>
        /// The programming results.
        /// </value>
        [XmlIgnore]
        public LuminaireResults ProgrammingResults
        {
            // Not serialized, so Clone does not copy results and the clone holds null.
            get;
            set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether there is a change in the current configuration.
        /// </summary>
        /// <returns>true if changed, else false</returns>
        public bool IsDirty()
        {
            // Checks run from the cheapest to the most costly and return at the first dirty part.
            // A temp file counts as changed even before any tracking has run.
            if (this.IsTempFile)
            {
                return true;
            }

            // The root metadata's own dirty flag comes first.
            if (this.MetaData != null && this.MetaData.IsDirty)
            {
                return true;
            }

            // Then the dirty flag of the collection object itself, separate from the flags of the
            // items it holds.
            if (this.ECGDescriptions != null && this.ECGDescriptions.IsDirty)
            {
                return true;
            }

            // Without a collection there are no ECG items or features to inspect.
            if (this.ECGDescriptions == null)
            {
                return false;
            }

            // For each ECG item the order is: its metadata, the item itself, then each of its
            // features in turn.
            foreach (ECGDescription ecgItem in this.ECGDescriptions)
            {
                if (ecgItem.MetaData != null && ecgItem.MetaData.IsDirty)
                {
                    return true;
                }

                if (ecgItem.IsDirty)
                {
                    return true;
                }

                foreach (FeatureBase feautureBase in ecgItem.Features)
                {
                    // A feature's own dirty flag is checked before the costly reflection scan of
                    // its properties.
                    if (feautureBase.IsDirty)
                    {
                        return true;
                    }

                    /*************** Start checking innerclass dirty state if avail ***************/
                    PropertyInfo[] props = feautureBase.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

                    // Deferred LINQ filter, evaluated later when Any is called after the loop. It
                    // keeps every public property whose type's direct base is NotificationObject
                    // or one of its ancestors, so types deriving straight from object pass too.
                    // The later as-cast drops values that are not NotificationObject.
                    IEnumerable<PropertyInfo> baseTypeProperties = props.Where(x => x.PropertyType.BaseType.IsAssignableFrom(typeof(NotificationObject)));

                    // Each public property is handled by one of two branches: generic types that
                    // implement IList<T>, or non-generic types two derivation steps below
                    // FeatureBase.
                    foreach (PropertyInfo property in props)
                    {
                        if (property.PropertyType.IsGenericType)
                        {
                            foreach (Type interfaceType in property.PropertyType.GetInterfaces())
                            {
                                // A closed IList<T> among the property type's interfaces marks a
                                // list whose elements are scanned.
                                if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                                {
                                    object propVal = property.GetValue(feautureBase, null);
                                    // A null list is skipped.
                                    if (propVal != null)
                                    {
                                        // Any exception here, including the cast to non-generic
                                        // IList when the list type does not implement it, is
                                        // caught below and logged. That ends the scan of this list
                                        // but not the whole check.
                                        try
                                        {
                                            foreach (object item in (IList)propVal)
                                            {
                                                // Elements whose type is a closed PropertyBase<T>
                                                // are checked through their NotificationObject dirty
                                                // flag. If the as-cast gives null, the element is
                                                // passed over.
                                                if (item.GetType().IsGenericType && item.GetType().GetGenericTypeDefinition() == typeof(PropertyBase<>))
                                                {
                                                    NotificationObject notificationObj = item as NotificationObject;
                                                    if (notificationObj != null && notificationObj.IsDirty)
                                                    {
                                                        return true;
                                                    }
                                                }
                                                else if ((item.GetType().BaseType == typeof(FeatureBase)))
                                                {
                                                    // An element whose direct base type is FeatureBase
                                                    // gets a one-level scan. Its generic list properties
                                                    // are searched for dirty PropertyBase<T> elements,
                                                    // then its NotificationObject-valued properties are
                                                    // checked. Features nested inside it are not
                                                    // followed further.
                                                    PropertyInfo[] classFeatureProperties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

                                                    // Same deferred filter as for the outer feature,
                                                    // applied to the element's own properties and run at
                                                    // the loop further down.
                                                    IEnumerable<PropertyInfo> classBaseTypeProperties = classFeatureProperties.Where(x => x.PropertyType.BaseType.IsAssignableFrom(typeof(NotificationObject)));

                                                    foreach (PropertyInfo classProperty in classFeatureProperties)
                                                    {
                                                        if (classProperty.PropertyType.IsGenericType)
                                                        {
                                                            foreach (Type classInterfaceType in classProperty.PropertyType.GetInterfaces())
                                                            {
                                                                if (classInterfaceType.IsGenericType && classInterfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                                                                {
                                                                    object classPropVal = classProperty.GetValue(item, null);
                                                                    if (classPropVal != null)
                                                                    {
                                                                        // Failures in this inner list scan are swallowed
                                                                        // without logging, unlike the outer scan.
                                                                        try
                                                                        {
                                                                            foreach (object classItem in (IList)classPropVal)
                                                                            {
                                                                                if (classItem.GetType().IsGenericType && classItem.GetType().GetGenericTypeDefinition() == typeof(PropertyBase<>))
                                                                                {
                                                                                    NotificationObject classNotificationObj = classItem as NotificationObject;
                                                                                    if (classNotificationObj != null && classNotificationObj.IsDirty)
                                                                                    {
                                                                                        return true;
                                                                                    }
                                                                                }                                                                                   
                                                                            }                                                                              
                                                                        }
                                                                        catch (Exception)
                                                                        {
                                                                        }                                                                            
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Runs after the element's list properties are
                                                    // scanned, so its directly held NotificationObject
                                                    // values are checked last.
                                                    foreach (PropertyInfo classBaseTypeProperty in classBaseTypeProperties)
                                                    {
                                                        NotificationObject classNotificationObject = classBaseTypeProperty.GetValue(item, null) as NotificationObject;
                                                        if (classNotificationObject != null && classNotificationObject.IsDirty)
                                                        {
                                                            return true;
                                                        }                                                            
                                                    }                                                          
                                                }
                                            }
                                        }
                                        catch (Exception exception)
                                        {
                                            // Logging keeps the check going with the next
                                            // interface and property after a failed list scan.
                                            LogBook.Add(LogType.Error, exception);
                                        }                                            
                                    }
                                }
                            }
                        }
                        else if (property.PropertyType != null && property.PropertyType.BaseType != null && property.PropertyType.BaseType.BaseType != null 
                            && property.PropertyType.BaseType.BaseType == typeof(FeatureBase))
                        {
                            // Matches a property whose type's grandparent is FeatureBase. For
                            // example, with B : A and A : FeatureBase, a property of type B
                            // matches but one of type A does not. A null value is skipped.
                            object obj = property.GetValue(feautureBase, null);
                            if (obj != null)
                            {
                                // IsSubclassOf leaves out properties typed exactly as
                                // NotificationObject, so only strictly derived types are checked
                                // here.
                                var objprops = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.PropertyType.IsSubclassOf(typeof(NotificationObject)));

                                foreach (PropertyInfo subitem in objprops)
                                {
                                    NotificationObject notificationObj = subitem.GetValue(obj, null) as NotificationObject;
                                    if (notificationObj != null && notificationObj.IsDirty)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }                                                        
                    }

                    // Last, the feature's own NotificationObject-valued properties picked by the
                    // deferred filter are read and their dirty flags checked.
                    if (baseTypeProperties.Any())
                    {
                        foreach (PropertyInfo basePropity in baseTypeProperties)
                        {
                            NotificationObject notificationObj = basePropity.GetValue(feautureBase, null) as NotificationObject;
                            if (notificationObj != null && notificationObj.IsDirty)
                            {
                                return true;
                            }
                        }
                    }
                    /*************** End checking innerclass dirty state if avail ***************/
                }
            }

            // Reached only when no part, item, feature or scanned property reports a change.
            return false;
        }

        /// <summary>
        /// Resets the tracking and clears the properties status. 
        /// The method should be called after the message box -> SaveAs or Save option -> message box -> Yes
        /// </summary>
        public void ResetTracking()
        {
            try
            {
                // Exceptions from any part are logged, not rethrown. A failure part way leaves
                // earlier parts reset and later ones untouched.
                this.ProcessTracking(ApplicationConstants.Tracking.Reset);
            }
            catch (Exception exception)
            {
                LogBook.Add(LogType.Error, exception);
            }
        }

        /// <summary>
        /// Starts tracking.
        /// </summary>
        public void StartTracking()
        {
            try
            {
                // Same logging as ResetTracking: a failing part stops the walk, and parts after it
                // are not started.
                this.ProcessTracking(ApplicationConstants.Tracking.Start);
            }
            catch (Exception exception)
            {
                LogBook.Add(LogType.Error, exception);
            }
        }

        /// <summary>
        /// Stops tracking.
        /// </summary>
        public void StopTracking()
        {
            // Stop has no catch, unlike Start and Reset, so any exception from ProcessTracking
            // reaches the caller.
            this.ProcessTracking(ApplicationConstants.Tracking.Stop);
        }

        /// <summary>
        /// Clone an object.
        /// </summary>
        /// <returns>Cloned/ Deep copied object</returns>
        public ILuminaire Clone()
        {
            //PRQA S 3200,3203 1
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, IndentChars = "\t", Encoding = Encoding.GetEncoding("ISO-8859-1") };

            // Mapping the empty prefix to the empty namespace stops the serializer from writing
            // the xsi and xsd namespace declarations on the root element.
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);

            StringBuilder configFile = new StringBuilder();
            // The writer is disposed before the builder is read, so all output is flushed into the
            // string.
            using (var writer = System.Xml.XmlWriter.Create(configFile, settings))
            {
                var serializer = new XmlSerializer(typeof(LuminaireConfiguration));
                serializer.Serialize(writer, this, namespaces);
            }

            // Deserializing builds a fresh object graph. Only members XmlSerializer writes are
            // copied: XmlIgnore properties return to defaults, ChangeDetected has no subscribers,
            // and ProcessTracking has not been run on the copy.
            XmlSerializer ser = new XmlSerializer(typeof(LuminaireConfiguration));
            using (var reader = new StringReader(configFile.ToString()))
            {
                return (ILuminaire)ser.Deserialize(reader);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Event is triggered when the changes are detected.
        /// </summary>
        private void Data_ChangeDetected()
        {
            // Checks for subscribers first, since invoking a null event delegate would throw.
            if (this.ChangeDetected != null)
            {
                this.ChangeDetected();
            }
        }

        /// <summary>
        /// Determines whether the data is changed or not.
        /// </summary>
        /// <param name="propBaseTypes">The prop base types.</param>
        /// <param name="featureBase">The feature base.</param>
        /// <returns>True if feature data value is changed.</returns>
        private bool IsDataChanged(IEnumerable<PropertyInfo> propBaseTypes, FeatureBase featureBase)
        {
            // Returns true at the first property whose value is a dirty NotificationObject. An
            // empty sequence, or values that are null or not NotificationObject, give false.
            if (propBaseTypes.Any())
            {
                foreach (PropertyInfo basePropity in propBaseTypes)
                {
                    NotificationObject notificationObj = basePropity.GetValue(featureBase, null) as NotificationObject;
                    if (notificationObj != null && notificationObj.IsDirty)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Processes the tracking.
        /// </summary>
        /// <param name="track">The track.</param>
        private void ProcessTracking(ApplicationConstants.Tracking track)
        {
            if (this.MetaData != null)
            {
                // Each source is unsubscribed and then subscribed again. However often Start, Stop
                // or Reset runs, this handler stays attached at most once per source. The
                // subscription is kept even after Stop.
                this.MetaData.ChangeDetected -= this.Data_ChangeDetected;
                this.MetaData.ChangeDetected += this.Data_ChangeDetected;

                // The tracking value picks the action. Any other value only refreshes the
                // subscription.
                if (track == ApplicationConstants.Tracking.Start)
                {
                    this.MetaData.StartTracking();
                }
                else if (track == ApplicationConstants.Tracking.Stop)
                {
                    this.MetaData.StopTracking();
                }
                else if (track == ApplicationConstants.Tracking.Reset)
                {
                    this.MetaData.Reset();
                }
            }

            // The collection gets its own subscription and tracking call, apart from the items it
            // holds.
            if (this.ECGDescriptions != null)
            {
                this.ECGDescriptions.ChangeDetected -= this.Data_ChangeDetected;
                this.ECGDescriptions.ChangeDetected += this.Data_ChangeDetected;

                if (track == ApplicationConstants.Tracking.Start)
                {
                    this.ECGDescriptions.StartTracking();
                }
                else if (track == ApplicationConstants.Tracking.Stop)
                {
                    this.ECGDescriptions.StopTracking();
                }
                else if (track == ApplicationConstants.Tracking.Reset)
                {
                    this.ECGDescriptions.Reset();
                }
            }

            // A null collection ends the walk after the metadata step.
            if (this.ECGDescriptions == null)
            {
                return;
            }

            foreach (ECGDescription ecgItem in this.ECGDescriptions)
            {
                // An item's own ChangeDetected is wired only when its MetaData is present. An item
                // with null MetaData is not subscribed here, though it still receives
                // ProcessTracking below.
                if (ecgItem.MetaData != null)
                {
                    ecgItem.ChangeDetected -= this.Data_ChangeDetected;
                    ecgItem.ChangeDetected += this.Data_ChangeDetected;

                    ecgItem.MetaData.ChangeDetected -= this.Data_ChangeDetected;
                    ecgItem.MetaData.ChangeDetected += this.Data_ChangeDetected;

                    if (track == ApplicationConstants.Tracking.Start)
                    {
                        ecgItem.MetaData.StartTracking();
                    }
                    else if (track == ApplicationConstants.Tracking.Stop)
                    {
                        ecgItem.MetaData.StopTracking();
                    }
                    else if (track == ApplicationConstants.Tracking.Reset)
                    {
                        ecgItem.MetaData.Reset();
                    }
                }

                // Each item is then passed the same tracking value to handle its own content.
                ecgItem.ProcessTracking(track);
            }
        }
        #endregion
    }
}
