#pragma warning disable CA1001

namespace Syrovio.Tuner4TRONIC.BL
{
    using DataModel;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Management;
    using System.Threading;
    using System.Windows;
    using Resourcestrings = Resources.Properties.Resources;

    /// <summary>
    ///     Creates luminaire and program settings reports. Used for getting selected program settings.
    /// </summary>
    public partial class ProgrammingEngine
    {
        /// <summary>
        ///     Modifies the Program Settings Report data based on current selections
        /// </summary>
        /// <param name="listoffeaturesummary">List of Feature Summary</param>
        private Dictionary<dynamic, Dictionary<dynamic, dynamic>> GetDataFromDataModel( List<FeatureSummary> listoffeaturesummary )
        {
            // Builds one inner dictionary per feature. Keys have spaces turned into underscores,
            // and values are the set value when modified, otherwise the default.
            var _FeatureSummary = new Dictionary<dynamic, Dictionary<dynamic, dynamic>>();
            // Stores the list in the field, so later members of this instance read the summary
            // from this call.
            this.ListofReportSummary = listoffeaturesummary;
            for( int iFeature = 0; iFeature < this.ListofReportSummary.Count; iFeature++ )
            {
                dynamic iFeaturename = this.ListofReportSummary[iFeature].Name;
                // Name is bound at run time, so Replace needs a string here. Features whose names
                // differ only by space versus underscore collide on the Add below and throw.
                iFeaturename = iFeaturename.Replace( " ", "_" );
                _FeatureSummary.Add( iFeaturename, new Dictionary<dynamic, dynamic>() );
                for( int iGroup = 0; iGroup < this.ListofReportSummary[iFeature].Groups.Count; iGroup++ )
                {
                    dynamic iGrpname = this.ListofReportSummary[iFeature].Groups[iGroup].Name;
                    iGrpname = iGrpname.Replace( " ", "_" );
                    for( int iProperty = 0; iProperty < this.ListofReportSummary[iFeature].Groups[iGroup].Properties.Count; iProperty++ )
                    {
                        // Titles also get underscores, so the password and short address checks
                        // below compare against the underscored form, such as
                        // "Master_Key_Password".
                        dynamic iPropName = this.ListofReportSummary[iFeature].Groups[iGroup].Properties[iProperty].CurrentLuminairePropInfo.Title;
                        iPropName = iPropName.Replace( " ", "_" );
                        dynamic iPropValue;
                        if( this.ListofReportSummary[iFeature].Groups[iGroup].Properties[iProperty].CurrentLuminairePropInfo.IsModified )
                        {
                            // The feature name is compared in its original spaced form, while the
                            // property name is compared in underscored form.
                            if( ( this.ListofReportSummary[iFeature].Name == Resourcestrings.IDS_OEMCode ) && ( iPropName == "Password" ) )
                            {
                                iPropValue = "****";
                            }
                            else if( ( this.ListofReportSummary[iFeature].Name == "Configuration Lock" ) && ( ( iPropName == "Master_Key_Password" ) || ( iPropName == "Service_Key_Password" ) ) )
                            {
                                iPropValue = "****";
                            }
                            else if( ( this.ListofReportSummary[iFeature].Name == Resourcestrings.IDS_DALISettings ) && ( iPropName == "Short_Address" ) )
                            {
                                // More than one entry in the collection means several devices are
                                // reported, and one shared short address cannot stand for all of
                                // them.
                                if( this.ListofReportSummaryCollection.Count > 1 )
                                {
                                    iPropValue = "Not assigned";
                                }
                                else
                                {
                                    iPropValue = this.ListofReportSummary[iFeature].Groups[iGroup].Properties[iProperty].CurrentLuminairePropInfo.SetValueDisplay;
                                }
                            }
                            else
                            {
                                iPropValue = this.ListofReportSummary[iFeature].Groups[iGroup].Properties[iProperty].CurrentLuminairePropInfo.SetValueDisplay;
                            }
                            // A null or empty string is left out of the report. A null value fails
                            // this test, however, and is stored by the non-string branch below.
                            if( iPropValue is string )
                            {
                                if( !string.IsNullOrEmpty( iPropValue ) )
                                {
                                    // When a feature repeats property names across groups, the
                                    // group joins the key. For example, "Configuration Lock",
                                    // group "G1", property "Master Key Password" becomes
                                    // "Configuration_Lock_G1.Master_Key_Password" instead of
                                    // "Configuration_Lock.Master_Key_Password". Dictionary.Add
                                    // throws if a key still repeats.
                                    if( true == this.DoesFeatureContainDuplicatedPropertyNames( iFeaturename, iGrpname ) )
                                    {
                                        _FeatureSummary[iFeaturename].Add( iFeaturename + "_" + iGrpname + "." + iPropName, iPropValue );
                                    }
                                    else
                                    {
                                        _FeatureSummary[iFeaturename].Add( iFeaturename + "." + iPropName, iPropValue );
                                    }
                                }
                            }
                            else
                            {
                                if( true == this.DoesFeatureContainDuplicatedPropertyNames( iFeaturename, iGrpname ) )
                                {
                                    _FeatureSummary[iFeaturename].Add( iFeaturename + "_" + iGrpname + "." + iPropName, iPropValue );
                                }
                                else
                                {
                                    _FeatureSummary[iFeaturename].Add( iFeaturename + "." + iPropName, iPropValue );
                                }
                            }
                        }
                        else
                        {
                            // Unmodified properties get the same password masking. The short
                            // address has no special case here and shows its default value.
                            if( ( this.ListofReportSummary[iFeature].Name == Resourcestrings.IDS_OEMCode ) && ( iPropName == "Password" ) )
                            {
                                iPropValue = "****";
                            }
                            else if( ( this.ListofReportSummary[iFeature].Name == "Configuration Lock" ) && ( ( iPropName == "Master_Key_Password" ) || ( iPropName == "Service_Key_Password" ) ) )
                            {
                                iPropValue = "****";
                            }
                            else
                            {
                                iPropValue = this.ListofReportSummary[iFeature].Groups[iGroup].Properties[iProperty].CurrentLuminairePropInfo.DefaultValueDisplay;
                            }
                            if( iPropValue is string )
                            {
                                if( !string.IsNullOrEmpty( iPropValue ) )
                                {
                                    if( true == this.DoesFeatureContainDuplicatedPropertyNames( iFeaturename, iGrpname ) )
                                    {
                                        _FeatureSummary[iFeaturename].Add( iFeaturename + "_" + iGrpname + "." + iPropName, iPropValue );
                                    }
                                    else
                                    {
                                        _FeatureSummary[iFeaturename].Add( iFeaturename + "." + iPropName, iPropValue );
                                    }
                                }
                            }
                            else
                            {
                                if( true == this.DoesFeatureContainDuplicatedPropertyNames( iFeaturename, iGrpname ) )
                                {
                                    _FeatureSummary[iFeaturename].Add( iFeaturename + "_" + iGrpname + "." + iPropName, iPropValue );
                                }
                                else
                                {
                                    _FeatureSummary[iFeaturename].Add( iFeaturename + "." + iPropName, iPropValue );
                                }
                            }
                        }
                    }
                }
            }
            // The outer keys are the underscored feature names. The inner keys are the dotted
            // report keys.
            return _FeatureSummary;
        }
    }
}
