namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// FeatureCollection is a collection that list allow features that corresponds to the capabilities of the DUT
    /// </summary>
    public class FeaturesCollection : IList<FeatureBase>
    {
        /// <summary>
        /// Underlying list of features.
        /// </summary>
        private readonly IList<FeatureBase> list = new List<FeatureBase>();

        #region <IList FeatureBase> Members

        /// <summary>
        /// Number of features.
        /// </summary>
        public int Count
        {
            get { return this.list.Count; }
        }

        /// <summary>
        /// True is feature collection is read-only 
        /// </summary>
        public bool IsReadOnly
        {
            get { return this.list.IsReadOnly; }
        }

        /// <summary>
        /// Indexer features in the collection 
        /// </summary>
        /// <param name="index">Index value of the element. to be accessed</param>
        /// <returns>A feature object</returns>
        public FeatureBase this[int index]
        {
            get
            {
                return this.list[index];
            }

            set
            {
                this.list[index] = value;
            }
        }

        /// <summary>
        /// Add a feature object as element in the collection.
        /// </summary>
        /// <param name="item">A feature object.</param>
        public void Add(FeatureBase item)
        {
            this.list.Add(item);
        }

        /// <summary>
        /// Add a feature object as element in the collection.
        /// </summary>
        /// <param name="featureType">A featureType.</param>
        /// <param name="subDeviceProgramName">A subDeviceProgramName.</param>
        /// <returns> An instance of new Feature Base object. </returns>
        public FeatureBase AddFeature(Type featureType, String subDeviceProgramName)
        {
            return this.AddFeature(featureType, null, subDeviceProgramName);
        }

        /// <summary>
        /// Add a feature object as element in the collection.
        /// </summary>
        /// <param name="featureType">A feature to be added to the list</param>
        /// <param name="featuredependency1">The device to construct the new FeatureBase object on</param>
        /// <param name="featuredependency2">The device to construct the new FeatureBase object on</param>
        /// <param name="subDeviceProgramName">A subDeviceProgramName.</param>
        /// <returns>An instance of new feature object.</returns>
        public FeatureBase AddFeature(Type featureType, object featuredependency1, object featuredependency2, String subDeviceProgramName)
        {
            // Uniqueness here is by exact runtime type only, so a subclass and its base can
            // coexist, and no program name is compared, unlike the three-argument overload.
            if (!this.list.Where(x => x.GetType() == featureType).Any())
            {
                FeatureBase newFeature = null;
                // The four branches cover every null combination, so newFeature is only left null
                // if a branch is reordered or removed.
                if (featuredependency1 == null && featuredependency2 == null)
                {
                    newFeature = (FeatureBase)Activator.CreateInstance(featureType);
                }
                else if (featuredependency1 != null && featuredependency2 == null)
                {
                    // With exactly one dependency given, construction is delegated to the
                    // single-dependency overload, which runs its own duplicate check keyed on type
                    // and program name.
                    return this.AddFeature(featureType, featuredependency1, subDeviceProgramName);
                }
                else if (featuredependency1 == null && featuredependency2 != null)
                {
                    return this.AddFeature(featureType, featuredependency2, subDeviceProgramName);
                }
                else if (featuredependency1 != null && featuredependency2 != null)
                {
                    // The two-argument constructor is looked up by reflection on the runtime types
                    // of both dependencies, so the feature type must declare a matching public
                    // constructor or CreateInstance throws.
                    newFeature = (FeatureBase)Activator.CreateInstance(featureType, featuredependency1, featuredependency2);
                }

                // Without a program name, the feature keeps whatever SubDevicePgmName its
                // constructor set.
                if (subDeviceProgramName != null && newFeature != null)
                {
                    newFeature.SubDevicePgmName = subDeviceProgramName;
                }

                this.Add(newFeature);
                return newFeature;
            }
            else
            {
                // On a duplicate, the existing instance is returned unchanged: the program name
                // and dependencies passed in are not applied to it.
                return this.list.Where(x => x.GetType() == featureType).FirstOrDefault();
            }
        }

        /// <summary>
        /// Add a feature object as element in the collection.
        /// </summary>
        /// <param name="featureType">A feature to be added to the list</param>
        /// <param name="dependency">The device to construct the new FeatureBase object on</param>
        /// <param name="subDeviceProgramName">A subDeviceProgramName</param>
        /// <returns> An instance of new Feature Base object. </returns>
        public FeatureBase AddFeature(Type featureType, object dependency, String subDeviceProgramName)
        {
            // The existing entry must match both the type and PgmName, so the same feature type
            // may be added once per sub-device program name; a null name only matches a feature
            // whose PgmName is null.
            if (!this.list.Where(x => x.GetType() == featureType && x.PgmName == subDeviceProgramName).Any())
            {
                FeatureBase newFeature;

                if (dependency == null)
                {
                    newFeature = (FeatureBase)Activator.CreateInstance(featureType);
                }
                else
                {
                    // The dependency is passed as the single constructor argument, so the feature
                    // type needs a public one-parameter constructor that accepts the dependency's
                    // runtime type.
                    newFeature = (FeatureBase)Activator.CreateInstance(featureType, dependency);
                }

                if (subDeviceProgramName != null)
                {
                    newFeature.SubDevicePgmName = subDeviceProgramName;
                }

                this.Add(newFeature);
                return newFeature;
            }
            else
            {
                // This lookup uses the same type and program name match as the check above, so it
                // returns the feature of the requested sub-device.
                return this.list.Where(x => x.GetType() == featureType && x.PgmName == subDeviceProgramName).FirstOrDefault();
            }
        }

        /// <summary>
        /// Clear the collection.
        /// </summary>
        public void Clear()
        {
            this.list.Clear();
        }

        /// <summary>
        /// Is the collection containing the current element
        /// </summary>
        /// <param name="item">Feature item</param>
        /// <returns>True or False</returns>
        public bool Contains(FeatureBase item)
        {
            return this.list.Contains(item);
        }

        /// <summary>
        /// Copy element of the collection in an array
        /// First element of the indexation is set to 0.
        /// </summary>
        /// <param name="array">array of Feature where element are copied</param>
        /// <param name="arrayIndex">index where the copy begin </param>
        public void CopyTo(FeatureBase[] array, int arrayIndex)
        {
            this.list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Return the Enumeration from the list
        /// </summary>
        /// <returns>
        /// Enumation from the list
        /// </returns>
        public IEnumerator<FeatureBase> GetEnumerator()
        {
            // Enumeration is sorted by FeatureOrder, while the indexer, IndexOf, Insert and CopyTo
            // use insertion order, so an index from IndexOf need not match the position seen in a
            // foreach. OrderBy is stable, so features with equal FeatureOrder keep their insertion
            // order.
            var ordered = this.list.OrderBy(x => x.FeatureOrder);
            return ordered.GetEnumerator();
        }

        /// <summary>
        /// Returns a particular feature from the features collection
        /// </summary>
        /// <param name="featureType">feature type</param>
        /// <returns>particular feature</returns>
        public FeatureBase GetFeature(Type featureType)
        {
            return this.list.Where(x => x.GetType() == featureType).FirstOrDefault();
        }

        /// <summary>
        /// Return an iterator
        /// </summary>
        /// <returns>
        ///  Iterator
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator delegates here so that both enumeration paths return the
            // same FeatureOrder sorting.
            return this.GetEnumerator();
        }

        /// <summary>
        /// Get the index of an feature base object from the list
        /// </summary>
        /// <param name="item"> Feature item</param>
        /// <returns>Index where element present</returns>
        public int IndexOf(FeatureBase item)
        {
            return this.list.IndexOf(item);
        }

        /// <summary>
        /// Insert an element in the collection at a particular index
        /// </summary>
        /// <param name="index">Index where new element must be inserted</param>
        /// <param name="item">FeatureBase item</param>
        public void Insert(int index, FeatureBase item)
        {
            this.list.Insert(index, item);
        }

        /// <summary>
        /// Remove a particular element of the list.
        /// </summary>
        /// <param name="item">The element to be removed</param>
        /// <returns>
        /// Return if the element present in collection has been removed or not
        /// </returns>
        public bool Remove(FeatureBase item)
        {
            return this.list.Remove(item);
        }

        /// <summary>
        /// Remove an element from the collection according to its index.
        /// </summary>
        /// <param name="index">Index value where element to be removed</param>
        public void RemoveAt(int index)
        {
            this.list.RemoveAt(index);
        }

        #endregion

        /// <summary>
        /// Gets the summary of the features collection.
        /// </summary>
        /// <returns> Summary of the features. </returns>
        public IEnumerable<FeatureSummary> ToSummary()
        {
            // A single FeatureTDCF, FeatureAstroDim3Dim or FeatureOperatingCurrent can yield two
            // summary entries, one per FeatureType. For example, an operating-current feature that
            // supports soft switch-off yields an OperatingCurrent entry and then a SoftSwitchOff
            // entry.
            foreach (FeatureBase feature in this.OrderBy(x => x.FeatureOrder))
            {
                // Both combined features produce one summary per sub-type, so they are handled
                // before the single-summary branches below.
                if (feature is FeatureTDCF || feature is FeatureAstroDim3Dim)
                {
                    if (feature is FeatureTDCF)//// TD CF)
                    {
                        if (feature.DisplayInSummary && feature.IsFeatureDisplayedInUI)
                        {
                            yield return feature.ToSummary(FeatureBase.FeatureType.TD);
                        }

                        if (feature.DisplayInSummary && feature.IsFeatureDisplayedInUI)
                        {
                            yield return feature.ToSummary(FeatureBase.FeatureType.CF);
                        }
                    }
                    else if (feature is FeatureAstroDim3Dim) //// Astro StepDIM3 LANVIDOR
                    {
                        // Each Astro sub-type is listed only when its own tab is enabled for
                        // editing, so either entry can appear without the other.
                        if (feature.DisplayInSummary && ((FeatureAstroDim3Dim)feature).IsFeatureTabEnabledForEditing(FeatureBase.FeatureType.Astro3DIM))
                        {
                            yield return feature.ToSummary(FeatureBase.FeatureType.Astro3DIM);
                        }

                        if (feature.DisplayInSummary && ((FeatureAstroDim3Dim)feature).IsFeatureTabEnabledForEditing(FeatureBase.FeatureType.StepDIM))
                        {
                            yield return feature.ToSummary(FeatureBase.FeatureType.StepDIM);
                        }
                    }
                }
                else if (feature is FeatureOperatingCurrent)
                {
                    if (feature.DisplayInSummary && ((FeatureOperatingCurrent)feature).IsFeatureDisplayedInUI)
                    {
                        yield return feature.ToSummary(FeatureBase.FeatureType.OperatingCurrent);
                    }

                    // Soft switch-off is gated on support, not on UI display, so it can be listed
                    // even when the operating current entry itself is hidden.
                    if (feature.DisplayInSummary && ((FeatureOperatingCurrent)feature).SoftSwitchOffSupported)
                    {
                        yield return feature.ToSummary(FeatureBase.FeatureType.SoftSwitchOff);
                    }
                }
                else if (feature is FeatureTunableWhiteAdvanced)//// check for tunable white advance first 
                {
                    if (feature.DisplayInSummary && ((FeatureTunableWhiteAdvanced)feature).IsFeatureDisplayedInUI)
                    {
                        yield return feature.ToSummary();
                    }
                }
                else if (feature is FeatureTunableWhite)//// check for tunable white
                {
                    if (feature.DisplayInSummary && ((FeatureTunableWhite)feature).IsFeatureDisplayedInUI)
                    {
                        yield return feature.ToSummary();
                    }
                }
                else if (feature is FeatureDimtoWarm)
                {
                    if (feature.DisplayInSummary && ((FeatureDimtoWarm)feature).IsFeatureDisplayedInUI)
                    {
                        yield return feature.ToSummary();
                    }
                }
                else
                {
                    // All other features need only DisplayInSummary, with no UI-display check.
                    if (feature.DisplayInSummary)
                    {
                        yield return feature.ToSummary();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the compare file of the summary of the features.
        /// </summary>
        /// <returns> Summary. </returns>
        public IEnumerable<FeatureSummary> ToCompare()
        {
            // The compare list ignores the UI-display and tab-enabled checks that the summary
            // uses, so features hidden from the user still take part in comparison.
            foreach (FeatureBase feature in this.OrderBy(x => x.FeatureOrder))
            {
                if (feature is FeatureTDCF || feature is FeatureAstroDim3Dim)
                {
                    if (feature is FeatureTDCF) //// TD CF)
                    {
                        // Both TD and CF entries are always emitted for comparison, regardless of
                        // DisplayInSummary.
                        yield return feature.ToSummary(FeatureBase.FeatureType.TD);
                        yield return feature.ToSummary(FeatureBase.FeatureType.CF);
                    }
                    else if (feature is FeatureAstroDim3Dim) //// Astro StepDIM3 LANVIDOR
                    {
                        yield return feature.ToSummary(FeatureBase.FeatureType.Astro3DIM);
                        yield return feature.ToSummary(FeatureBase.FeatureType.StepDIM);
                    }
                }
                else if (!(feature is FeatureOEM || feature is FeatureConfigurationLock))
                {
                    if (feature is FeatureOperatingCurrent)
                    {
                        if (feature.DisplayInSummary)
                        {
                            yield return feature.ToSummary(FeatureBase.FeatureType.OperatingCurrent);
                        }

                        if (feature.DisplayInSummary && ((FeatureOperatingCurrent)feature).SoftSwitchOffSupported)
                        {
                            yield return feature.ToSummary(FeatureBase.FeatureType.SoftSwitchOff);
                        }
                    }
                    else if (feature is FeatureTunableWhiteAdvanced)//// check for tunable white advance first 
                    {
                        if (feature.DisplayInSummary)
                        {
                            yield return feature.ToSummary();
                        }
                    }
                    else if (feature is FeatureTunableWhite)//// check for tunable white
                    {
                        if (feature.DisplayInSummary)
                        {
                            yield return feature.ToSummary();
                        }
                    }
                    else
                    {
                        // The remaining features are compared even when DisplayInSummary is false.
                        yield return feature.ToSummary();
                    }
                }
            }
        }
    }
}
