/*
 * Exposes one ECG device description to data binding. The metadata-based properties read through
 * EcgDescription.MetaData and fall back to an empty string, false or zero when the description or
 * its metadata is null. DeviceTypeName and Generation split a single metadata string at its last
 * opening parenthesis, and GTIN_NAED picks which number to show by interface type. Besides
 * EcgDescription, only PreferredImage and IsVisible hold state of their own, and only these two
 * call RaisePropertyChanged.
 */
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.VM
{
    public class ECGCollectionBindingVM : BaseVM
    {
        private bool isVisible;
        /// <summary>
        /// Starts as the common preferred-ECG icon; the setter replaces it and calls
        /// RaisePropertyChanged.
        /// </summary>
        private string preferredImage = ResourceHandler.GetCommonImagePath("PreferredECGIcon.png");
       

        public string PreferredImage
        {
            get
            {
                return this.preferredImage;
            }
            set
            {
                this.preferredImage = value;
                RaisePropertyChanged(() => this.PreferredImage);
            }
        }

        public string PreferredDefaultImage
        {
            get
            {
                return  ResourceHandler.GetCommonImagePath("Tindex.png");               
            }
        }

        public string PreferredDeleteImage
        {
            get
            {
               return ResourceHandler.GetCommonImagePath("Delete.png");
            }
        }

        /// <summary>
        /// Plain auto-property: setting it raises no change notification from this class, so
        /// bindings on the derived properties below are not told when the description is swapped.
        /// </summary>
        public ECGDescription EcgDescription { set; get; }

        public string DeviceTypeName
        {
            get
            {
                if (EcgDescription != null && EcgDescription.MetaData != null)
                {                    
                    // Cuts the name before its last '(' and keeps any space in front of it, so
                    // "ABC (G2)" gives brace 4 and returns "ABC ". A '(' at index 0, or no '(' at
                    // all, returns the whole name.
                    int  brace = EcgDescription.MetaData.DeviceTypeName.LastIndexOf('(');
                    if (brace > 0)
                        return EcgDescription.MetaData.DeviceTypeName.Substring(0, brace);
                    else
                        return EcgDescription.MetaData.DeviceTypeName;                    
                }
                return string.Empty;
            }
        }

        public string Generation
        {
            get
            {
                if (EcgDescription != null && EcgDescription.MetaData != null)
                {                    
                     int brace = EcgDescription.MetaData.DeviceTypeName.LastIndexOf('(');
                    if (brace > 0)
                    {
                        // Looks for ')' after the last '(' and returns the text between the two.
                        // For "ABC (G2)", brace is 4 and brace2 is 7, so Substring(5, 2) yields
                        // "G2". Without a closing parenthesis the result is empty.
                        int brace2 = EcgDescription.MetaData.DeviceTypeName.IndexOf(')',brace);
                        if (brace2 > 0)
                            return EcgDescription.MetaData.DeviceTypeName.Substring(brace+1, brace2- brace-1);
                    }                       
                }
                return string.Empty;
            }
        }

        public string BasicCode
        {
            get
            {
                if (EcgDescription != null && EcgDescription.MetaData != null)
                {
                    return EcgDescription.MetaData.BasicCode;
                }
                return string.Empty;
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                // RaisePropertyChanged is called on every assignment, even when the value is
                // unchanged.
                RaisePropertyChanged(() => this.IsVisible);
            }
        }

        public bool IsEngineeringSample
        {
            get
            {
                // Like the other properties this one falls back, returning false when
                // EcgDescription or MetaData is null. A firmware major version of zero marks an
                // engineering sample.
                if (EcgDescription != null && EcgDescription.MetaData != null && EcgDescription.MetaData.FW_Major == 0)
                    return true;
                else
                    return false;
            }
        }

        public string GTIN_NAED
        {
            get
            {
                if ((EcgDescription != null && EcgDescription.MetaData != null && EcgDescription.MetaData.InterfaceTypes != null))
                {
                    // D4i devices show their ModelID and all others show their GTIN, each
                    // converted to text.
                    if (EcgDescription.MetaData.InterfaceTypes.Contains(Tuner4TRONIC.Common.ApplicationConstants.ProgInterfaceType.D4i))
                        return EcgDescription.MetaData.ModelID.ToString();
                    else
                        return EcgDescription.MetaData.GTIN.ToString();
                }
                return string.Empty;
            }
        }

        public byte FW_Major
        {
            get
            {
                if (EcgDescription != null && EcgDescription.MetaData != null)
                {
                    return EcgDescription.MetaData.FW_Major;
                }
                // Missing metadata reads as 0 here, while IsEngineeringSample reports false in the
                // same case, so a zero from this property alone does not mean an engineering
                // sample.
                return 0;
            }
        }
    }
}
