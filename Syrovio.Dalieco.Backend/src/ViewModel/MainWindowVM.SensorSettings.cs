using System;
using System.CodeDom;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Schema;
using Syrovio.Dalieco.Backend.Model;
using Syrovio.Dalieco.Backend.Properties;
using Syrovio.Dalieco.Protocol;
using Syrovio.Dali;
using Syrovio.MasterRemoteControl;
using Syrovio.Port;
using Syrovio.Tools;
using Syrovio.Tools.History;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;

namespace Syrovio.Dalieco.Backend.ViewModel
{
    /// <summary>
    /// Hauptanwendungsfenster MVVM-ViewModel.
    /// </summary>
    public partial class MainWindowVM : BaseViewModel
    {
        #region Public properties geometry.

        /// <summary>
        /// Diese Eigenschaft reflektiert den Wert der Geometry. Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Werte kleiner dem Minimum sind nicht erlaubt.
        /// </summary>
        public byte Geometry
        {
            // An invalid entity reads as the minimum, so the view always gets a number in range.
            get { return HGeometry.IsValid ? HGeometry.Value : GeometryMinimum; }
            set
            {
                // Values below GeometryMinimum and values equal to the current one record nothing,
                // so no empty undo steps appear.
                if (value != Geometry && value >= GeometryMinimum)
                {
                    // GeometryMinimum and HGeometry.Min are the same source only when the getters
                    // agree; the value is clamped up to HGeometry.Min as well. Example: Min 3 and
                    // value 1 stores 3.
                    var newValue = new Entity<byte>(HGeometry.Min, HGeometry.Max, value < HGeometry.Min ? HGeometry.Min : value, HGeometry.Ignore);
                    historyManager.RecordAction(new SetPropertyAction(this, "HGeometry", newValue));
                    RaisePropertyChanged("Geometry"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
                }
            }
        }
        #endregion

        #region Public properties fade.

        /// <summary>
        /// Diese Eigenschaft reflektiert den Wert, ob zwischen */Fade/Standby (1) und */Fade/Standby (2) überblendet werden soll. Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. 
        /// </summary>
        public bool FadeBetweenStates
        {
            get { return HFadeBetweenStates; }
            set
            {
                historyManager.RecordAction(new SetPropertyAction(this, "HFadeBetweenStates", value));
                RaisePropertyChanged("FadeBetweenStates"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }
        #endregion

        #region Public properties pir inhibit time.

        /// <summary>
        /// Diese Eigenschaft reflektiert den Wert der Zeiteinheiten, zwischen Start des Nachlaufs und 
        /// Wiedereinschalten des Lichts durch eine Aktivität, wie zum Beispiel ein PIR-Melder-N. Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Werte kleiner dem Minimum und größer dem Maximum sind nicht erlaubt.
        /// </summary>
        public byte PirInhibitTime
        {
            // Invalid values fall back to the minimum, which is also the default used for the
            // display.
            get { return HPirInhibitTime.IsValid ? HPirInhibitTime.Value : PirInhibitTimeMinimum; }
            set
            {
                // Range checking is left to Entity; the ignore flag is dropped here, unlike in
                // Geometry, where it is kept.
                var newValue = new Entity<byte>(HPirInhibitTime.Min, HPirInhibitTime.Max, value, null);
                historyManager.RecordAction(new SetPropertyAction(this, "HPirInhibitTime", newValue));
                RaisePropertyChanged("PirInhibitTime"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }

        /// <summary>
        /// ReadOnly:
        /// Diese Eigenschaft reflektiert den Minimalwert der Timer-Einheiten zwischen Ablauf des */Standby-Timers
        /// und einsetzen des Nachlaufs (d.h. des Dimmens mit langsamer Rate).
        /// </summary>
        public byte PirInhibitTimeMinimum
        {
            get { return HPirInhibitTime.Min; }
        }

        /// <summary>
        /// ReadOnly:
        /// Diese Eigenschaft reflektiert den Maximalwert der Timer-Einheiten zwischen Ablauf des */Standby-Timers
        /// und einsetzen des Nachlaufs (d.h. des Dimmens mit langsamer Rate).
        /// </summary>
        public byte PirInhibitTimeMaximum
        {
            get { return HPirInhibitTime.Max; }
        }
        #endregion

        #region Public properties burning time in hours for compensation.

        /// <summary>
        /// Diese Eigenschaft reflektiert den Wert in Stunden der Brenndauer bei Konstantlichtregelung mit Kompensationswert > 0. 
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Werte kleiner dem Minimum und größer dem Maximum sind nicht erlaubt.
        /// </summary>
        public byte CLBurningHours
        {
            get { return HCLBurningHours.IsValid ? HCLBurningHours.Value : CLBurningHoursMinimum; }
            set
            {
                historyManager.RecordAction(new SetPropertyAction(this, "HCLBurningHours", new Entity<byte>(HCLBurningHours.Min, HCLBurningHours.Max, value, null)));
                RaisePropertyChanged("CLBurningHours"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }

        /// <summary>
        /// ReadOnly:
        /// Diese Eigenschaft reflektiert den minimalen Wert in Stunden der Brenndauer bei Konstantlichtregelung mit Kompensationswert > 0. 
        /// </summary>
        public byte CLBurningHoursMinimum
        {
            get { return HCLBurningHours.Min; }
        }

        /// <summary>
        /// ReadOnly:
        /// Diese Eigenschaft reflektiert den maximalen Wert in Stunden der Brenndauer bei Konstantlichtregelung mit Kompensationswert > 0. 
        /// </summary>
        public byte CLBurningHoursMaximum
        {
            get { return HCLBurningHours.Max; }
        }

        /// <summary>
        /// ReadOnly:
        /// Diese Eigenschaft beschreibt, ob die Eingabe der Brenndauer bei Konstantlichtregelung mit Kompensationswert erlaubt ist 
        /// oder nicht ( kommt vom maximalen Kompensationswert Slider).
        /// </summary>
        public bool IsEnabledCLBurningHours
        {
            // Burning hours may be entered only when compensation is active and the regulation is
            // not automatic.
            get { return !IsAutomaticMode && AutoCompensationActive; }
        }

        #endregion

        #region Public properties current mode.

        /// <summary>
        /// Dieses Feld reflektiert den Modus der aktuellen Konfiguration (UNSET,EMERGENCY oder DALI-Gerät). 
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Der Setter ändert den Wert nicht.
        /// </summary>
        public DaliEcoConfigurationV1.Modes CurrentMode
        {
            get { return HMode; }
            set
            {    // Der Setter logt einen Fehler, falls er genutzt wird. Der Setter muss
                // angeboten werden, damit die Techniker später nicht auf eine geänderte API stoßen.
                LogBook.Add(LogCategory.Application, LogType.Error, "Setter of CurrentMode must note be called");
            }
        }
        #endregion

        #region Public properties hbe ballast mode enabled.

        /// <summary>
        /// Dieses Feld gibt an, ob die Einbrennfunktion bei DALI-Systemen und Emergency-Betrieb aktiviert werden soll.
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Ungültige Werte lösen Exceptions aus.
        /// </summary>
        public bool BurnInActive
        {
            get { return HIsBurnInActive; }
            set
            {
                historyManager.RecordAction(new SetPropertyAction(this, "HIsBurnInActive", value));
                RaisePropertyChanged("BurnInActive"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }
        #endregion

        #region Public properties HMC enable.

        /// <summary>
        /// Dieses Feld gibt an, ob die Helligkeitsmessung bei Konstantlichtsystemen aktiviert werden soll.
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Ungültige Werte lösen Exceptions aus.
        /// Bei DALI-Systemen kann dieser Feld gesetzt werden, angeschlossen werden aber nur 15 W CL Konverter.
        /// </summary>
        public bool AutoCompensationActive
        {
            get { return HAutoCompensationActive; }

            set
            {
                // Turning compensation on also forces the linear dimming curve on in the same undo
                // step. Turning it off leaves the curve unchanged, which is why LinearDimmingCurve
                // is raised only when value is true.
                var historyAction = new MultiAction();
                historyAction.Add(new SetPropertyAction(this, "HAutoCompensationActive", value));
                if (value)
                {
                    historyAction.Add(new SetPropertyAction(this, "HLinearDimmingCurve", true));
                }
                historyManager.RecordAction(historyAction);
                RaisePropertyChanged("AutoCompensationActive");
                if (value)
                {
                    RaisePropertyChanged("LinearDimmingCurve");
                }
                // IsEnabledCLBurningHours depends on this flag, so the burning hours input is
                // refreshed here.
                RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle"); RaisePropertyChanged("IsEnabledCLBurningHours");
            }
        }
        #endregion

        #region Public properties oem mode active.
        /// <summary>
        /// Dieses Feld gibt an, ob der OEM-Modus aktiviert werden soll.
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Ungültige Werte lösen Exceptions aus.
        /// Bei aktivem OEM-Modus wird für das Fading der Default-Wert genutzt.
        /// Der Nutzer kann im OEM-Modus nur Tastensperren aktivieren.
        /// </summary>
        public bool OemModeActive
        {
            get { return HOemModeActive.OemMode; }
            set
            {

                // The history entry is built before anything is recorded. The entry's KeyLocks
                // stays unset when the OEM model cannot be found; only an error is logged in that
                // case.
                var historyLogEntry = new OemModeData();
                historyLogEntry.OemMode = value;
                // keyLocks caches the user's own key locks before OEM mode takes over. It is
                // filled only when empty, so switching OEM on twice in a row keeps the first
                // snapshot instead of overwriting it with the OEM set.
                if (keyLocks == null)
                {
                    keyLocks = HResetRemoteControlKeyLocks;
                }
                // Switching OEM off hands the cached locks back to the history entry and clears
                // the cache. The next switch to OEM will then take a fresh snapshot from
                // HResetRemoteControlKeyLocks.
                if (!value)
                {
                    // Restore key locks content
                    historyLogEntry.KeyLocks = keyLocks;
                    keyLocks = null;
                }
                else if (dataModels != null)
                {
                    // In OEM mode the key locks come from the separately loaded OEM key lock
                    // model. A missing dataModels or a missing OemModeKeylockXml entry only logs
                    // an error, and OEM mode is still recorded.
                    if (dataModels.ContainsKey(OemModeKeylockXml))
                    {
                        historyLogEntry.KeyLocks = dataModels[OemModeKeylockXml];
                    }
                    else
                    {
                        LogBook.Add(LogCategory.Application, LogType.Error, "Setter for OEM mode: key lock model not loaded");
                    }
                }
                else
                {
                    LogBook.Add(LogCategory.Application, LogType.Error, "Setter for OEM mode: base model not loaded");
                }
                // KeyLockVM is told before the history action is recorded, so the key lock view
                // already knows the mode when the property notifications arrive.
                KeyLockVM.OemMode = value;
                // Direkt setzen statt nutzen von Setter, da Setter recordedAction aufruft und Exception bekommt
                var historyAction = new SetPropertyAction(this, "HOemModeActive", historyLogEntry, false);
                historyManager.RecordAction(historyAction);

                RaisePropertyChanged("OemModeActive"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
                // Changed is set explicitly here, unlike in the other setters, where only the
                // history action and the notifications mark the document as modified.
                Changed = true;
            }
        }
        #endregion

        #region Public properties dali eco sensor connected.

        /// <summary>
        /// Diese Eigenschaft reflektiert, ob ein DALI Helligkeitssensor angeschlossen ist.
        /// Bei der Ausgabe in den DALI-Eco-Konverter muss diese Info berücksichtigt werden.
        /// </summary>
        public bool DaliEcoConfigrationAvailable
        {
            // A configuration counts as available for any mode except NONE.
            get { return !HMode.Equals(DaliEcoConfigurationV1.Modes.NONE); }
        }

        #endregion

        #region Public properties control id.

        /// <summary>
        /// Diese Eigenschaft reflektiert den Wert der Controll-Nummer (verschiedene Sensoren)
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Werte kleiner dem Minimum und größer dem Maximum sind nicht erlaubt.
        /// </summary>
        public byte ControlID
        {
            // When the ID is invalid the minimum is shown, and the minimum counts as the default
            // control number.
            get { return HControlID.IsValid ? HControlID.Value : HControlID.Min; }
            set
            {
                // No notification for ControlID itself is raised here; only the save state and the
                // title are refreshed.
                historyManager.RecordAction(new SetPropertyAction(this, "HControlID", new Entity<byte>(HControlID.Min, HControlID.Max, value, null)));
                RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }

        /// <summary>
        /// ReadOnly: 
        /// Liefert den minimalen Wert und damit den Standardwert der Controll-Nummer.
        /// </summary>
        public byte ControlIDMinimum
        {
            get { return HControlID.Min; }
        }

        /// <summary>
        /// ReadOnly:
        /// Liefert den maximalen Wert der Controll-Nummer.
        /// </summary>
        public byte ControlIDMaximum
        {
            get { return HControlID.Max; }
        }
        #endregion

        #region Public properties modes motion detection.

        /// <summary>
        /// Diese Eigenschaft listet die verfügbaren Modi der Bewegungsmelder auf.
        /// </summary>
        public ObservableCollection<ComboBoxEntity> MotionDetectionModes
        {
            get
            {
                // A new collection is built on every read, and the texts come from the resources
                // under the enum member name for the current culture. A member without a resource
                // entry gets a null text.
                return new ObservableCollection<ComboBoxEntity>(from DaliecoModeDependentV1.AutomationModes item in Enum.GetValues(typeof(DaliecoModeDependentV1.AutomationModes)).OfType<DaliecoModeDependentV1.AutomationModes>()
                                                                select new ComboBoxEntity
                                                                {
                                                                    // Id is the enum value cast to byte, so an enum
                                                                    // value above 255 would wrap around and could
                                                                    // collide with another Id.
                                                                    Id = (byte)item,
                                                                    Text = Resources.ResourceManager.GetString(Enum.GetName(typeof(DaliecoModeDependentV1.AutomationModes), item), Resources.Culture)
                                                                });
            }
        }

        /// <summary>
        /// Diese Eigenschaft gibt den agewählten Modi der Bewegungsmelder aus der aktuellen Konfiguration an.
        /// Ungültige Werte lösen Exceptions aus. 
        /// </summary>
        public ComboBoxEntity MotionDetection
        {
            get
            {
                // An unknown stored mode falls back to the first list entry instead of throwing.
                // Duplicate Ids resolve to the first match.
                var entries = from item in MotionDetectionModes where item.Id == HMotionDetection select item;
                if (entries.Count() == 1)
                    return entries.ElementAt(0);
                return entries.Count() > 1 ? entries.ElementAt(0) : MotionDetectionModes[0];
            }

            set
            {
                // A null selection from the combo box is ignored. Equality with the current entry
                // skips recording; a fresh entity is built on each read, so this relies on
                // ComboBoxEntity.Equals.
                if (value != null && !value.Equals(MotionDetection))
                {
                    int motionDetectionMode = value.Id;
                    var historyAction = new SetPropertyAction(this, "HMotionDetection", motionDetectionMode);
                    historyManager.RecordAction(historyAction);
                    // The timer state and standby 2 availability depend on the motion detection
                    // mode, so they are refreshed with it.
                    RaisePropertyChanged("MotionDetection"); RaisePropertyChanged("IsTimerRunning"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible");
                    RaisePropertyChanged("ApplicationTitle"); RaisePropertyChanged("IsStandBy2Available");
                }
            }
        }
        #endregion

        #region Public properties sod active.

        /// <summary>
        /// SOD-Anzeige: Eigenschaft, die abbildet, ob das Licht bei ausreichendem Tageslicht abgeschaltet wird.
        /// </summary>
        public bool SwitchOffAtSufficentDaylight
        {
            get { return HSwitchOffAtSufficentDaylight; }
            set
            {
                historyManager.RecordAction(new SetPropertyAction(this, "HSwitchOffAtSufficentDaylight", value));
                RaisePropertyChanged("SwitchOffAtSufficentDaylight"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }
        #endregion

        #region Public properties HMC 2nd channel active.

        /// <summary>
        /// Diese Eigenschaft beschreibt, ob eine zweite unabhängige Regelung aktiviert werden soll. 
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Ungültige Werte lösen Exceptions aus.
        /// </summary>
        public bool LightRegulationCh2
        {
            get { return HLightRegulationCh2; }

            set
            {
                // All channel changes are bundled into one MultiAction, so a single undo reverts
                // regulation and Ch2 levels together. Merging is disabled so that quick toggles do
                // not fold into one history step.
                var historyAction = new MultiAction();
                // disable merging for setter
                historyAction.AllowMergeWithPrevious = false;
                historyAction.Add(new SetPropertyAction(this, "HLightRegulationCh2", value));
                // restore Ch1 standby settings for manual mode or unlocked channel coupling
                if (IsManualMode || !value)
                {
                    // This stores coupling as active together with the current Ch1 levels (on,
                    // standby 1, standby 2, max, min). The snapshot lets coupling be restored from
                    // Ch1 when regulation falls back to manual or Ch2 regulation is turned off.
                    historyAction.Add(new SetPropertyAction(this, "HIsChannelCouplingActive", new ChannelCouplingData(true, HOnLevelCh1, HStandBy1LevelCh1, HStandBy2LevelCh1, HMaxLevelCh1, HMinLevelCh1)));
                }
                // update Ch2 where necessary
                if (!ChannelCoupling)
                {
                    // Each Ch2 entity is a new Entity built from Ch1's min, max, value and ignore
                    // flag, so Ch2 does not share an instance with Ch1. Example: Ch1 on level 200
                    // in 0..254 gives Ch2 on level 200 in 0..254.
                    historyAction.Add(new SetPropertyAction(this, "HOnLevelCh2", new Entity<byte>(HOnLevelCh1.Min, HOnLevelCh1.Max, HOnLevelCh1.Value, HOnLevelCh1.Ignore)));
                    historyAction.Add(new SetPropertyAction(this, "HStandBy1LevelCh2", new Entity<byte>(HStandBy1LevelCh1.Min, HStandBy1LevelCh1.Max, HStandBy1LevelCh1.Value, HStandBy1LevelCh1.Ignore)));
                    historyAction.Add(new SetPropertyAction(this, "HStandBy2LevelCh2", new Entity<byte>(HStandBy2LevelCh1.Min, HStandBy2LevelCh1.Max, HStandBy2LevelCh1.Value, HStandBy2LevelCh1.Ignore)));
                    historyAction.Add(new SetPropertyAction(this, "HMaxLevelCh2", new Entity<byte>(HMaxLevelCh1.Min, HMaxLevelCh1.Max, HMaxLevelCh1.Value, HMaxLevelCh1.Ignore)));
                    historyAction.Add(new SetPropertyAction(this, "HMinLevelCh2", new Entity<byte>(HMinLevelCh1.Min, HMinLevelCh1.Max, HMinLevelCh1.Value, HMinLevelCh1.Ignore)));
                }
                // commit
                historyManager.RecordAction(historyAction);

                // LightRegulation is raised because the Ch2 flag also changes what the regulation
                // mode selection shows. The lines that follow refresh every Ch2 limit and value,
                // since the copy from Ch1 can change all of them.
                RaisePropertyChanged("LightRegulation"); // note LightRegulation controls Hmc mode
                RaisePropertyChanged("LightRegulationCh2"); RaisePropertyChanged("IsRegulatedMode"); RaisePropertyChanged("IsAutomaticMode"); RaisePropertyChanged("IsEnabledCLBurningHours"); RaisePropertyChanged("IsManualMode");
                RaisePropertyChanged("IsStandBy1ON"); RaisePropertyChanged("IsStandBy2Available"); RaisePropertyChanged("IsStandBy2ON");

                RaisePropertyChanged("ShowOffsetOfCh2Group"); RaisePropertyChanged("ShowRegulationOfCh2Group");
                RaisePropertyChanged("ChannelCoupling");
                RaisePropertyChanged("OnLevelCh2Minimum"); RaisePropertyChanged("OnLevelCh2Maximum"); RaisePropertyChanged("OnLevelCh2");
                RaisePropertyChanged("MaxLevelCh2Minimum"); RaisePropertyChanged("MaxLevelCh2Maximum"); RaisePropertyChanged("MaxLevelCh2");
                RaisePropertyChanged("MinLevelCh2Minimum"); RaisePropertyChanged("MinLevelCh2Maximum"); RaisePropertyChanged("MinLevelCh2");
                RaisePropertyChanged("StandBy1LevelCh2Minimum"); RaisePropertyChanged("StandBy1LevelCh2Maximum"); RaisePropertyChanged("StandBy1LevelCh2");
                RaisePropertyChanged("StandBy2LevelCh2Minimum"); RaisePropertyChanged("StandBy2LevelCh2Maximum"); RaisePropertyChanged("StandBy2LevelCh2");
                RaisePropertyChanged("PowerOnBehaviourModes"); RaisePropertyChanged("PowerOnBehaviour");
                RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }
        #endregion

        #region Public properties HMC fade static active.

        /// <summary>
        /// Diese Eigenschaft beschreibt, ob die statische Einschaltüberblendung aktiviert wird.
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Ungültige Werte lösen Exceptions aus.
        /// </summary>
        public bool AutoSetupDelay
        {
            get { return HAutoSetupDelay; }
            set
            {
                historyManager.RecordAction(new SetPropertyAction(this, "HAutoSetupDelay", value));
                RaisePropertyChanged("HAutoSetupDelay"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }
        #endregion

        #region Public properties HMC fade dynamic active.

        /// <summary>
        /// Diese Eigenschaft beschreibt, ob die dynamische Einschaltüberblendung aktiviert wird.
        /// Wird der Wert nicht im XML-File gefunden, bekommt
        /// er den Defaultwert zugewiesen. Ungültige Werte lösen Exceptions aus.
        /// </summary>
        public bool LinearDimmingCurve
        {
            get { return HLinearDimmingCurve; }
            set
            {
                historyManager.RecordAction(new SetPropertyAction(this, "HLinearDimmingCurve", value));
                RaisePropertyChanged("HLinearDimmingCurve"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
            }
        }
        #endregion

        #region Public properties HMC fade type.

        /// <summary>
        /// Diese Eigenschaft listet die verfügbaren Geschwindigkeiten der Helligkeitsänderung auf.
        /// </summary>
        public ObservableCollection<ComboBoxEntity> SmoothDimmingModes
        {
            get
            {
                return new ObservableCollection<ComboBoxEntity>(from DaliecoModeIndependentV1.SmoothDimmingModes item in Enum.GetValues(typeof(DaliecoModeIndependentV1.SmoothDimmingModes)).OfType<DaliecoModeIndependentV1.SmoothDimmingModes>()
                                                                select new ComboBoxEntity
                {
                    Id = (byte)item,
                    Text = Resources.ResourceManager.GetString(Enum.GetName(typeof(DaliecoModeIndependentV1.SmoothDimmingModes), item), Resources.Culture)
                });
            }
        }

        /// <summary>
        /// Diese Eigenschaft gibt den agewählten Modi für die Geschwindigkeit  der Helligkeitsänderung aus der aktuellen Konfiguration an.
        /// Ungültige Werte lösen Exceptions aus. 
        /// </summary>
        public ComboBoxEntity SmoothDimmingBehaviour
        {
            get
            {
                // The same fallback as MotionDetection applies: an unmatched value shows the first
                // speed.
                var entries = from item in SmoothDimmingModes where item.Id == HSmoothDimmingBehavior select item;
                if (entries.Count() == 1)
                    return entries.ElementAt(0);
                return entries.Count() > 1 ? entries.ElementAt(0) : SmoothDimmingModes[0];
            }
            set
            {
                // A null or unchanged selection records nothing.
                if (value != null && !value.Equals(SmoothDimmingBehaviour))
                {
                    int dimmingMode = value.Id;
                    historyManager.RecordAction(new SetPropertyAction(this, "HSmoothDimmingBehavior", dimmingMode));
                    RaisePropertyChanged("SmoothDimmingBehaviour"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
                }
            }
        }
        #endregion

        #region Public properties HMC control mode.

        /// <summary>
        /// Diese Eigenschaft listet die verfügbaren Modi für die Lichtregelung auf.
        /// </summary>
        public ObservableCollection<ComboBoxEntity> LightRegulationModes
        {
            get
            {
                return new ObservableCollection<ComboBoxEntity>(from DaliecoModeDependentV1.AutomationModes item in Enum.GetValues(typeof(DaliecoModeDependentV1.AutomationModes)).OfType<DaliecoModeDependentV1.AutomationModes>()
                                                                select new ComboBoxEntity
                {
                    Id = (byte)item,
                    Text = Resources.ResourceManager.GetString(Enum.GetName(typeof(DaliecoModeDependentV1.AutomationModes), item), Resources.Culture)
                });
            }
        }

        /// <summary>
        /// Diese Eigenschaft gibt den agewählten Modus für die Lichtregelung aus der aktuellen Konfiguration an.
        /// Ungültige Werte lösen Exceptions aus.
        /// </summary>
        public ComboBoxEntity LightRegulation
        {
            get
            {
                // An unmatched regulation value shows the first mode.
                var entries = from item in LightRegulationModes where item.Id == HLightRegulation select item;
                if (entries.Count() == 1)
                    return entries.ElementAt(0);
                return entries.Count() > 1 ? entries.ElementAt(0) : LightRegulationModes[0];
            }
            set
            {
                // A null or unchanged selection records nothing, so the resets below happen only
                // on a real mode change.
                if (value != null && !value.Equals(LightRegulation))
                {
                    int identifier = value.Id;
                    // A change of regulation mode is one undo step with merging off, for the same
                    // reason as in LightRegulationCh2.
                    var historyAction = new MultiAction();
                    // disable merging for setter
                    historyAction.AllowMergeWithPrevious = false;
                    historyAction.Add(new SetPropertyAction(this, "HLightRegulation", identifier));
                    // restore Ch1 standby settings for manual mode or unlocked channel coupling
                    if (IsManualMode)
                    {
                        historyAction.Add(new SetPropertyAction(this, "HIsChannelCouplingActive", new ChannelCouplingData(true, HOnLevelCh1, HStandBy1LevelCh1, HStandBy2LevelCh1, HMaxLevelCh1, HMinLevelCh1)));
                    }
                    // update Ch2 where necessary
                    if (!ChannelCoupling)
                    {
                        historyAction.Add(new SetPropertyAction(this, "HOnLevelCh2", new Entity<byte>(HOnLevelCh1.Min, HOnLevelCh1.Max, HOnLevelCh1.Value, HOnLevelCh1.Ignore)));
                        historyAction.Add(new SetPropertyAction(this, "HStandBy1LevelCh2", new Entity<byte>(HStandBy1LevelCh1.Min, HStandBy1LevelCh1.Max, HStandBy1LevelCh1.Value, HStandBy1LevelCh1.Ignore)));
                        historyAction.Add(new SetPropertyAction(this, "HStandBy2LevelCh2", new Entity<byte>(HStandBy2LevelCh1.Min, HStandBy2LevelCh1.Max, HStandBy2LevelCh1.Value, HStandBy2LevelCh1.Ignore)));
                        historyAction.Add(new SetPropertyAction(this, "HMaxLevelCh2", new Entity<byte>(HMaxLevelCh1.Min, HMaxLevelCh1.Max, HMaxLevelCh1.Value, HMaxLevelCh1.Ignore)));
                        historyAction.Add(new SetPropertyAction(this, "HMinLevelCh2", new Entity<byte>(HMinLevelCh1.Min, HMinLevelCh1.Max, HMinLevelCh1.Value, HMinLevelCh1.Ignore)));
                    }
                    // Every change of regulation mode resets compensation and the linear curve to
                    // off and turns fading between states on. Undo brings back the previous values
                    // of all three together with the mode.
                    historyAction.Add(new SetPropertyAction(this, "HAutoCompensationActive", false));
                    historyAction.Add(new SetPropertyAction(this, "HLinearDimmingCurve", false));
                    historyAction.Add(new SetPropertyAction(this, "HFadeBetweenStates", true));

                    historyManager.RecordAction(historyAction);

                    // These three are raised because the reset above changes them even though
                    // their own setters never ran.
                    RaisePropertyChanged("AutoCompensationActive");
                    RaisePropertyChanged("LinearDimmingCurve");
                    RaisePropertyChanged("FadeBetweenStates");

                    RaisePropertyChanged("LightRegulation"); RaisePropertyChanged("IsRegulatedMode");
                    RaisePropertyChanged("IsAutomaticMode"); RaisePropertyChanged("IsEnabledCLBurningHours");
                    RaisePropertyChanged("IsManualMode"); 
                    RaisePropertyChanged("IsStandBy1ON"); RaisePropertyChanged("IsStandBy2Available"); RaisePropertyChanged("IsStandBy2ON");

                    RaisePropertyChanged("ShowOffsetOfCh2Group"); RaisePropertyChanged("ShowRegulationOfCh2Group");
                    RaisePropertyChanged("ChannelCoupling");
                    RaisePropertyChanged("OnLevelCh2"); RaisePropertyChanged("StandBy1LevelCh2"); RaisePropertyChanged("StandBy2LevelCh2");
                    RaisePropertyChanged("MaxLevelCh2"); RaisePropertyChanged("MinLevelCh2");
                    RaisePropertyChanged("PowerOnBehaviourModes"); RaisePropertyChanged("PowerOnBehaviour");
                    RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
                }
            }
        }
        #endregion

        #region Public properties enum channel modes.
        /// <summary>
        /// Kanal1 Modus
        /// </summary>
        public ObservableCollection<ComboBoxEntity> ObservableChannelModes
        {
            get
            {
                return new ObservableCollection<ComboBoxEntity>(from DaliecoModeDependentV1.ChannelModes item in Enum.GetValues(typeof(DaliecoModeDependentV1.ChannelModes)).OfType<DaliecoModeDependentV1.ChannelModes>()
                                                                select new ComboBoxEntity
                {
                    Id = (byte)item,
                    Text = Resources.ResourceManager.GetString(Enum.GetName(typeof(DaliecoModeDependentV1.ChannelModes), item), Resources.Culture)
                });
            }
        }

      
        /// <summary>
        /// Diese Eigenschaft gibt den Einschalt-Zustand des Kanals Ch1 aus der aktuellen Konfiguration an.
        /// Ungültige Werte lösen Exceptions aus. 
        /// </summary>
        public ComboBoxEntity PbcStateCh1
        {
            get
            {
                // An unmatched power-on state shows the first channel mode.
                var entries = from item in ObservableChannelModes where item.Id == HPbcStateCh1 select item;
                if (entries.Count() == 1)
                    return entries.ElementAt(0);
                return entries.Count() > 1 ? entries.ElementAt(0) : ObservableChannelModes[0];
            }

            set
            {
                // A null or unchanged selection records nothing.
                if (value != null && !value.Equals(PbcStateCh1))
                {
                    int identifier = value.Id;
                    historyManager.RecordAction(new SetPropertyAction(this, "HPbcStateCh1", identifier));
                    RaisePropertyChanged("PbcStateCh1"); RaisePropertyChanged("SaveVisible"); RaisePropertyChanged("SaveAsVisible"); RaisePropertyChanged("ApplicationTitle");
                }
            }
        }
        #endregion
    }
}
