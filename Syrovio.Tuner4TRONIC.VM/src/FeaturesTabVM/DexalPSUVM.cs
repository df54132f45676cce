/*
 * Presents a single feature flag and one on/off setting of a FeatureDexalPSU model as bindable
 * view-model state for the features tab. The constructor binds the model once, BindDataModelToUI
 * copies model values into fields, the property setters write UI changes back into the model, and
 * RefreshUI re-raises change notifications so bindings re-read the getters. Toggling Selected also
 * broadcasts a four-part message through a DuplexCommunicator unless the base class reports
 * IsBusy. All displayed state depends on the inherited IsCurrentECGSelectedForProgramming flag.
 */
using System;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Resources.Properties;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.ProductionSettings;
using Syrovio.Tools;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public class DexalPSUVM : BaseFeatureVM
    {
        #region private model obj/private members
        private FeatureDexalPSU featureDexalPSU;
        private bool available = true;
        private bool selected;
        private DuplexCommunicator duplexCommunicatortoBroadcast;
        private Guid guid;

        private bool dexalPowerSupplyUnit;
      
        private DuplexCommunicator duplexCommunicator;

        #endregion //private model obj

        #region Constructor/destructor
        /// <summary>
        /// With a null model the view-model is only marked unavailable and returns, so no
        /// communicator, guid or bound values are set up.
        /// </summary>
        public DexalPSUVM(FeatureDexalPSU featureDexalPSU, Guid guid)
        {
            if (featureDexalPSU == null)
            {
                this.Available = false;
                return;
            }
            this.featureDexalPSU = featureDexalPSU;
            // This empty-named communicator is the one the Selected setter broadcasts through.
            duplexCommunicatortoBroadcast = new DuplexCommunicator(guid, string.Empty);
            duplexCommunicator = new DuplexCommunicator(guid, "DimToDarkVM");
            this.Available = true;
            this.guid = guid;
            BindDataModelToUI();
            if (this.featureDexalPSU.Programming)
            {
                selected = true;
            }
            else
            {
                selected = false;
            }

            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.CheckBoxIcon);
        }

        #endregion

        #region public properties
        public override bool Available
        {
            get
            {
                return available;
            }
            set
            {
                available = value;
            }
        }

        /// <summary>
        /// A view-model without a model counts as enabled; otherwise the feature must be flagged
        /// for programming and the current ECG selected.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return (this.featureDexalPSU == null) || (this.featureDexalPSU.Programming && IsCurrentECGSelectedForProgramming);
            }
        }

        public override String FeatureTabLabel
        {
            get
            {
                return Resources.Properties.Resources.IDS_DexalPSU;
            }
        }

        public override string FeatureName
        {
            get
            {
                return "DEXALPSUVM";
            }
        }

        public override string Title
        {
            get
            {
                return Resources.Properties.Resources.IDS_DexalPowerSupplyUnit;
            }
        }

        public override bool Selected
        {
            // The stored flag is masked by the ECG selection, so this reads false while the
            // current ECG is not selected even if the model says Programming.
            get
            {
                return (IsCurrentECGSelectedForProgramming && selected);
            }
            set
            {
                featureDexalPSU.Programming = value;
                selected = value;
                // The broadcast is skipped while the base reports busy, so model writes made
                // during that time reach no other receiver.
                if (!IsBusy)
                {
                    string source = "Selected";
                    string name = this.featureDexalPSU.PgmName;
                    string vmName = "DEXALPSUVM";
                    string valueToBeBroadcasted = value.ToString();
                    // The message is ordered as source tag, program name, view-model name, then
                    // the new value as "True" or "False".
                    string[] msgToBroadcast = { source, name, vmName, valueToBeBroadcasted };

                    string[] lstReceiver = { guid.ToString() };
                    duplexCommunicatortoBroadcast.OnChanged(this.selected, MsgToBroadcast(msgToBroadcast, lstReceiver));
                }
                RaisePropertyChanged(() => this.CheckBoxIcon);
                RaisePropertyChanged(() => this.Selected);
                // GetLatest only runs RefreshUI, which re-raises Selected and Enabled after the
                // model change.
                GetLatest();
            }
        }

        public bool DexalPowerSupplyUnit
        {
            get
            {
                return dexalPowerSupplyUnit;
            }
            set
            {
                dexalPowerSupplyUnit = value;
                // The model stores the flag as an integer, so true is written as 1 and false as 0.
                featureDexalPSU.DexalPowerSupplyUnit.Value = Convert.ToInt32(dexalPowerSupplyUnit);
                RaisePropertyChanged(() => this.DexalPowerSupplyUnit);
            }
        }

        #endregion /* Properities ends */

        #region public methods
        public override void GetLatest()
        {

            RefreshUI();
        }

        public override void BindDataModelToUI()
        {
            selected = featureDexalPSU.Programming;
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.CheckBoxIcon);
            if (featureDexalPSU.DexalPowerSupplyUnit != null)
            {
                // Any nonzero model value reads as true; a stored 2 shows as checked and is
                // written back as 1 if the user toggles it.
                dexalPowerSupplyUnit = featureDexalPSU.DexalPowerSupplyUnit.Value == 0 ? false : true;
                RaisePropertyChanged(() => this.DexalPowerSupplyUnit);
            }
            RefreshUI();
        }

        internal override bool CanShowResetWarning()
        {
            return this.featureDexalPSU.CanResetToDefault();
        }

        /// <summary>
        /// Rebinds only when the model reports that a reset took place, and returns true in both
        /// cases.
        /// </summary>
        internal sealed override bool ResettoDefaultValue()
        {
            if (this.featureDexalPSU != null && this.featureDexalPSU.ResetDefault())
            {
                BindDataModelToUI();
            }
            return true;
        }

        internal override void RefreshUI()
        {
            RaisePropertyChanged(() => this.Selected);
            RaisePropertyChanged(() => this.Enabled);
            RaisePropertyChanged(() => this.DexalPowerSupplyUnit);
          
        }

        #endregion
    }
}
