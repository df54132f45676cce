/*
 * Maps the lighting controller's configuration in `model` onto the H-prefixed properties of the
 * main window view model. Most of them read straight from `model.DeParameters` (its ModeDependent
 * or ModeIndependent group) or from `model.MrcParameters`, so nothing is cached here and each read
 * reflects the model's current state. The setters share one pattern: skip when the new value
 * equals the current model value, write an ActionCmds entry to LogBook, then assign. Any exception
 * thrown by the logging or the assignment is caught and logged as a Warning carrying only its
 * message. Three properties expose inverted Disable flags. The stream properties move whole
 * configurations as XML through XmlSerializer; the key-lock ones hand the result to
 * `model.SetRemoteControlConfiguration`.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Timers;

using System.Xml;
using System.Xml.Serialization;
using Syrovio.Dali;
using Syrovio.Dalieco.Backend.Model;
using Syrovio.Dalieco.Protocol;
using Syrovio.MasterRemoteControl;
using Syrovio.Tools;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;
using Syrovio.Wpf.Controls;


namespace Syrovio.Dalieco.Backend.ViewModel
{
  public partial class MainWindowVM : BaseViewModel
  {
    /// <summary>
    /// Channel 2 minimum level, held as the `Entity&lt;byte&gt;` object in
    /// `DeParameters.ModeDependent`. The getter returns that object itself, so the setter below
    /// compares the incoming entity with whatever the model holds at that moment.
    /// </summary>
    Entity<byte> HMinLevelCh2
    {
      get { return model.DeParameters.ModeDependent.MinLevelCh2; }

      set
      {
        // The comparison runs before the try block, so anything `Equals` throws here leaves the
        // setter uncaught. When the values are equal, nothing is logged and the model is not
        // written, so repeated sets of the same value are silent.
        if (!value.Equals(HMinLevelCh2))
        {
          try
          {
            // The log entry is written before the assignment. If the model rejects the value, the
            // log therefore holds this action entry followed by the warning below. The detail text
            // is the entity's byte `Value`, e.g. "40" for a level of 40.
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set Min Level channel 2", value.Value.ToString());

            model.DeParameters.ModeDependent.MinLevelCh2 = value;
          }
          catch (Exception e)
          {
            // The exception is not rethrown, so the caller of the setter sees no error. Only the
            // message text reaches the log; the stack trace is dropped.
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Min Level channel 2 failed", e.Message);
          }
        }
      }
    }


    /// <summary>
    /// Boolean ModeDependent flag. The new state appears inside the message itself as "active" or
    /// "inactive", and no separate detail argument is passed.
    /// </summary>
    bool HFadeBetweenStates
    {
      get { return model.DeParameters.ModeDependent.FadeBetweenStates; }

      set
      {
        // The check compares against the live model value read through the getter, so a toggle the
        // model already holds produces no log entry.
        if (!value.Equals(HFadeBetweenStates))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Fade between states {0}", value ? "active" : "inactive"));

            model.DeParameters.ModeDependent.FadeBetweenStates = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Fade between states key failed", e.Message);
          }
        }
      }
    }


    /// <summary>
    /// Stand-by level 2 for channel 2, handled like HMinLevelCh2: entity compare, log the byte
    /// `Value`, then replace the entity in ModeDependent.
    /// </summary>
    Entity<byte> HStandBy2LevelCh2
    {
      get { return model.DeParameters.ModeDependent.StandBy2LevelCh2; }

      set
      {
        if (!value.Equals(HStandBy2LevelCh2))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set Stand-by level 2 channel 2", value.Value.ToString());

            model.DeParameters.ModeDependent.StandBy2LevelCh2 = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by level 2 channel 2 failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// PIR inhibit time as a byte entity in ModeDependent. The log detail shows the raw byte; no
    /// unit conversion happens here.
    /// </summary>
    Entity<byte> HPirInhibitTime
    {
      get { return model.DeParameters.ModeDependent.PirInhibitTime; }

      set
      {
        if (!value.Equals(HPirInhibitTime))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set PIR inhibit time", value.Value.ToString());

            model.DeParameters.ModeDependent.PirInhibitTime = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set PIR inhibit time failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Constant lumen burning hours, stored as a byte entity. The value is passed through
    /// unchanged, so the raw byte in the log is exactly what the model receives.
    /// </summary>
    Entity<byte> HCLBurningHours
    {
      get { return model.DeParameters.ModeDependent.CLBurningHours; }

      set
      {
        if (!value.Equals(HCLBurningHours))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set constant lumen burning hours", value.Value.ToString());

            model.DeParameters.ModeDependent.CLBurningHours = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set constant lumen burning hour failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Reads `DeParameters.ModeIndependent.BurnInActive`. This is a different field from
    /// `MrcParameters.BurnInActive` behind HBurnInActive further down, and setting one here does
    /// not change the other.
    /// </summary>
    bool HIsBurnInActive
    {
      get { return model.DeParameters.ModeIndependent.BurnInActive; }

      set
      {
        if (!value.Equals(HIsBurnInActive))
        {
          try
          {
            // Unlike most boolean setters, this one passes the value as a detail string, so the
            // log shows "True" or "False" rather than active or inactive in the message.
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set Burn-in active", value.ToString());

            model.DeParameters.ModeIndependent.BurnInActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Burn-in active failed", e.Message);
          }
        }
      }
    }


    /// <summary>
    /// ModeDependent automatic compensation flag. Like HIsBurnInActive, it logs `value.ToString()`
    /// as the detail.
    /// </summary>
    bool HAutoCompensationActive
    {
      get { return model.DeParameters.ModeDependent.AutoCompensationActive; }

      set
      {
        if (!value.Equals(HAutoCompensationActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set automatic compensation active", value.ToString());

            model.DeParameters.ModeDependent.AutoCompensationActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set automatic compensation active failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Combines the OEM mode flag with a serialized snapshot of the remote-control key locks. The
    /// getter produces an XML stream, and the setter parses that same XML back and applies it.
    /// </summary>
    OemModeData HOemModeActive
    {
      get
      {
        // A new OemModeData is built on every read, so callers get a fresh stream each time and
        // changing it does not affect the model.
        OemModeData oemModeData = new OemModeData();
        oemModeData.OemMode = model.MrcParameters.OemModeActive;

        var ms = new MemoryStream();
        // The configuration is fetched by name through `GetValue`. The serializer is built for the
        // returned object's runtime type, so the XML root follows whatever type that lookup
        // yields.
        var obj = model.GetValue("MrcParameters");

        var serializer = new XmlSerializer(obj.GetType());

        serializer.Serialize(ms, obj);

        // The stream is handed over without rewinding, so its position sits at the end of the
        // written XML. Readers must seek to the start first, as the setter below does.
        oemModeData.KeyLocks = ms;

        return oemModeData;
      }

      set
      {
        try
        {
          // The OEM flag is written first and without the equality check used elsewhere. It stays
          // changed even if the key-lock step later throws.
          model.MrcParameters.OemModeActive = value.OemMode;
          // With no KeyLocks stream, only the OEM flag and `keyLockVM` change, and no log entry is
          // written at all.
          if (value.KeyLocks != null)
          {
            // This rewind is needed because a stream coming from the getter arrives positioned at
            // its end. The stream must therefore be seekable.
            value.KeyLocks.Seek(0, SeekOrigin.Begin);
            var xmlDoc = new XmlDocument();
            // A null resolver stops XmlDocument from fetching external resources the XML might
            // reference. The document is parsed here only to put its text into the log.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(value.KeyLocks);
            // This entry goes under the Warning category rather than ActionCmds, with the complete
            // key-lock XML as its detail.
            LogBook.Add(LogCategory.Warning, LogType.Action, string.Format("Set OEM mode: {0}", value.OemMode ? "active" : "inactive"), xmlDoc.OuterXml);
            // `Load` read the stream to its end, so it is rewound again before the same bytes are
            // deserialized.
            value.KeyLocks.Seek(0, SeekOrigin.Begin);

            // Deserialization uses the fixed MasterRemoteControlConfigurationV1 type. XML whose
            // root element does not match that type makes `Deserialize` throw, which lands in the
            // catch below.
            object obj = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1)).Deserialize(value.KeyLocks);

            // The parsed configuration goes to the model as a whole object, rather than through
            // the per-key setters further down, so those setters write no individual log entries.
            model.SetRemoteControlConfiguration(obj as MasterRemoteControlConfigurationV1);
          }

          // `keyLockVM` follows the requested mode only when every earlier step succeeded. After
          // an exception, the model's OEM flag may already be changed while `keyLockVM` keeps its
          // old mode.
          keyLockVM.OemMode = value.OemMode;
        }
        catch (Exception e)
        {
          // Any failure here, including a null value, is reduced to a warning with the exception
          // message.
          LogBook.Add(LogCategory.Warning, LogType.Action, "Set OEM mode failed", e.Message);
        }
      }
    }

    /// <summary>
    /// ControlID, stored as a byte entity in ModeDependent. The log detail is the plain byte, e.g.
    /// "3".
    /// </summary>
    Entity<byte> HControlID
    {
      get { return model.DeParameters.ModeDependent.ControlID; }

      set
      {
        if (!value.Equals(HControlID))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set ControlID", value.Value.ToString());

            model.DeParameters.ModeDependent.ControlID = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set ControlID failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// ModeDependent auto-setup delay flag. The message states "active" or "inactive", with no
    /// detail argument.
    /// </summary>
    bool HAutoSetupDelay
    {
      get { return model.DeParameters.ModeDependent.AutoSetupDelay; }

      set
      {
        if (!value.Equals(HAutoSetupDelay))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Autosetup delay {0}", value ? "active" : "inactive"));

            model.DeParameters.ModeDependent.AutoSetupDelay = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Autosetup delay failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Exposed as an int while the model keeps a byte entity. The getter widens the byte, and the
    /// setter narrows the int back.
    /// </summary>
    int HPowerOnBehavior
    {
      get { return model.DeParameters.ModeDependent.PowerOnBehaviour.Value; }
      set
      {
        // The comparison is int against int, e.g. 2 against the stored byte 2 widened to int, so
        // an unchanged selection is skipped.
        if (!value.Equals(HPowerOnBehavior))
        {
          try
          {
            // `Enum.GetName` supplies the matching PowerOnStates member name for the log. It
            // returns null when no member has that number.
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set Power ON behavior", Enum.GetName(typeof(DaliecoModeDependentV1.PowerOnStates), value));

            // Writes into the existing entity's `Value` rather than replacing the entity.
            // `Convert.ToByte` throws OverflowException outside 0 to 255; for 256, the action
            // entry is already logged and the catch then adds a warning.
            model.DeParameters.ModeDependent.PowerOnBehaviour.Value = Convert.ToByte(value);
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Power ON behavior failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// ModeDependent flag choosing the linear dimming curve. Enabling or disabling it follows the
    /// common check-log-assign pattern.
    /// </summary>
    bool HLinearDimmingCurve
    {
      get { return model.DeParameters.ModeDependent.LinearDimmingCurve; }

      set
      {
        if (!value.Equals(HLinearDimmingCurve))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Linear Dimming Curve {0}", value ? "active" : "inactive"));

            model.DeParameters.ModeDependent.LinearDimmingCurve = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Linear Dimming Curve failed", e.Message);
          }
        }
      }
    }


    /// <summary>
    /// Regulation start level, stored as a byte entity in ModeDependent. It is replaced as a whole
    /// object when changed.
    /// </summary>
    Entity<byte> HRegulationStartLevel
    {
      get { return model.DeParameters.ModeDependent.RegulationStartLevel; }

      set
      {
        if (!value.Equals(HRegulationStartLevel))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set Regulation Start Level", value.Value.ToString());

            model.DeParameters.ModeDependent.RegulationStartLevel = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Regulation Start Level failed", e.Message);
          }
        }
      }
    }



    /// <summary>
    /// Switch-on hysteresis, stored as a byte entity in ModeDependent. The log detail is the
    /// entity's byte `Value`.
    /// </summary>
    Entity<byte> HSwitchOnHysteresis
    {
      get { return model.DeParameters.ModeDependent.SwitchOnHysteresis; }

      set
      {
        if (!value.Equals(HSwitchOnHysteresis))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Set Switch on Hysteresis Level", value.Value.ToString());

            model.DeParameters.ModeDependent.SwitchOnHysteresis = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch on Hysteresis Level failed", e.Message);
          }
        }
      }
    }




    /// <summary>
    /// Reads and writes the ModeIndependent group, like HIsBurnInActive and the two push-button
    /// event flags below. The remaining DeParameters properties use ModeDependent.
    /// </summary>
    bool HSyncPirSignal
    {
      get { return model.DeParameters.ModeIndependent.SyncPirSignal; }

      set
      {
        if (!value.Equals(HSyncPirSignal))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set PIR signal synchronisation {0}", value ? "active" : "inactive"));

            model.DeParameters.ModeIndependent.SyncPirSignal = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set PIR signal synchronisation failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// ModeIndependent synchronisation flag for push button event 3. Its failure text is the same
    /// as event 4's, so only the preceding action entry tells the two apart.
    /// </summary>
    bool HSyncPushButtonEvent3
    {
      get { return model.DeParameters.ModeIndependent.SyncPushButtonEvent3; }

      set
      {
        if (!value.Equals(HSyncPushButtonEvent3))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set push button event 3 synchronisation {0}", value ? "active" : "inactive"));

            model.DeParameters.ModeIndependent.SyncPushButtonEvent3 = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set push button synchronisation failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// ModeIndependent synchronisation flag for push button event 4, handled exactly like event 3.
    /// </summary>
    bool HSyncPushButtonEvent4
    {
      get { return model.DeParameters.ModeIndependent.SyncPushButtonEvent4; }

      set
      {
        if (!value.Equals(HSyncPushButtonEvent4))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set push button event 4 synchronisation {0}", value ? "active" : "inactive"));

            model.DeParameters.ModeIndependent.SyncPushButtonEvent4 = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set push button synchronisation failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// ModeDependent flag back in the mode-dependent group. The message reports "active" or
    /// "inactive".
    /// </summary>
    bool HSyncAsPB
    {
      get { return model.DeParameters.ModeDependent.SyncAsPB; }

      set
      {
        if (!value.Equals(HSyncAsPB))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Sync as PB {0}", value ? "active" : "inactive"));

            model.DeParameters.ModeDependent.SyncAsPB = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Sync as PB failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Presents the feature as enabled while the model stores a Disable flag, so the getter and
    /// setter both negate it. Setting true writes `DisablePbcLongPress = false`.
    /// </summary>
    bool HPbcLongPress
    {
      get { return !model.DeParameters.ModeDependent.DisablePbcLongPress; }

      set
      {
        // The comparison uses the negated getter, so the enabled sense is compared with the
        // enabled sense and a real change is not missed.
        if (!value.Equals(HPbcLongPress))
        {
          try
          {
            // The log speaks of "enabled" or "disabled" following the property's sense, which is
            // the opposite of the raw model flag.
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set push button coupler long press {0}", value ? "enabled" : "disabled"));

            model.DeParameters.ModeDependent.DisablePbcLongPress = !value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set push button coupler long press failed", e.Message);
          }
        }
      }
    }


    /// <summary>
    /// Same inversion as HPbcLongPress, over `DisablePbLongPress`: true means long press enabled,
    /// stored as false.
    /// </summary>
    bool HPbLongPress
    {
      get { return !model.DeParameters.ModeDependent.DisablePbLongPress; }

      set
      {
        if (!value.Equals(HPbLongPress))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set push button long press {0}", value ? "enabled" : "disabled"));

            model.DeParameters.ModeDependent.DisablePbLongPress = !value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set push button long press failed", e.Message);
          }
        }
      }
    }


    /// <summary>
    /// Same inversion, over `DisablePbDoubleClick`: reading false means the model flag is true.
    /// </summary>
    bool HPbDoubleClick
    {
      get { return !model.DeParameters.ModeDependent.DisablePbDoubleClick; }

      set
      {
        if (!value.Equals(HPbDoubleClick))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Push button Double click {0}", value ? "enabled" : "disabled"));

            model.DeParameters.ModeDependent.DisablePbDoubleClick = !value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set push button double click failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Moves the whole `DeParameters` tree as DaliEcoConfigurationV1 XML, for saving or loading a
    /// complete configuration in one step.
    /// </summary>
    System.IO.Stream HDeParameters
    {
      get
      {
        // Each read creates a new MemoryStream holding a snapshot. Later model changes do not show
        // up in a stream already handed out.
        var ms = new MemoryStream();
        var xmlSerializer = new XmlSerializer(typeof(DaliEcoConfigurationV1));
        xmlSerializer.Serialize(ms, model.DeParameters);

        // Rewound before returning, so a caller can read the XML directly. This differs from the
        // two key-lock getters, which leave their streams at the end.
        ms.Seek(0, SeekOrigin.Begin);
        return ms;
      }
      set
      {
        // The setter rewinds the incoming stream itself, so a stream previously read to its end
        // still deserializes from the start.
        value.Seek(0, SeekOrigin.Begin);
        var xmlSerializer = new XmlSerializer(typeof(DaliEcoConfigurationV1));

        // Replaces the entire `DeParameters` object, bypassing the per-field setters above, so no
        // action entry is logged. With no try block, invalid XML or a non-seekable stream throws
        // to the caller.
        model.DeParameters = xmlSerializer.Deserialize(value) as DaliEcoConfigurationV1;
      }
    }

    /// <summary>
    /// Transfers the remote-control key locks as MasterRemoteControlConfigurationV1 XML. Writing it
    /// applies a whole key-lock configuration through the model.
    /// </summary>
    System.IO.Stream HResetRemoteControlKeyLocks
    {
      get
      {
        // This getter uses the fixed type, unlike HOemModeActive's runtime-type serializer, and
        // does not rewind the stream before returning it.
        var mm = new MemoryStream();

        MasterRemoteControlConfigurationV1 remoteControlConfiguration = model.MrcParameters;

        var serializer = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));

        // After this call, the stream's position is at the end of the XML, so a reader must seek
        // to zero first.
        serializer.Serialize(mm, remoteControlConfiguration);

        return mm;
      }
      set
      {
        try
        {
          // Follows the same steps as the OEM setter: parse with a null resolver to log the text,
          // rewind, then deserialize. Here the entry goes under ActionCmds, and neither the OEM
          // flag nor `keyLockVM` is touched.
          var xmlDoc = new XmlDocument();
          xmlDoc.XmlResolver = null;
          // Seeking before `Load` covers streams passed straight from the getter, which arrive
          // positioned at their end.
          value.Seek(0, SeekOrigin.Begin);
          xmlDoc.Load(value);
          LogBook.Add(LogCategory.ActionCmds, LogType.Action, "Reset key locks", xmlDoc.OuterXml);
          // Rewound a second time because `Load` consumed the stream.
          value.Seek(0, SeekOrigin.Begin);

          object obj = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1)).Deserialize(value);

          // The deserialized configuration replaces the key locks as one object. A root element of
          // another type has already thrown in `Deserialize` and been caught below.
          model.SetRemoteControlConfiguration(obj as MasterRemoteControlConfigurationV1);
        }
        catch (Exception e)
        {
          // A parse, seek or model failure ends here as a warning; nothing is rethrown.
          LogBook.Add(LogCategory.Warning, LogType.Action, "Reset key locks failed", e.Message);
        }
      }
    }

    /// <summary>
    /// From here on, each property toggles one key flag in `model.MrcParameters`. Setting one
    /// changes only that flag, while the two stream setters above pass a whole configuration to
    /// `SetRemoteControlConfiguration`.
    /// </summary>
    bool HOnOffActive
    {
      get { return model.MrcParameters.OnOffActive; }


      set
      {
        // Equal values are skipped, so repeatedly setting the same state produces no log entry.
        if (!value.Equals(HOnOffActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set ON/OFF key {0}", value ? "active" : "inactive"));

            model.MrcParameters.OnOffActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set ON/OFF key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Sensor select key flag. It is independent of every other key flag in this class.
    /// </summary>
    bool HSensorSelectActive
    {
      get { return model.MrcParameters.SensorSelectActive; }


      set
      {
        if (!value.Equals(HSensorSelectActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Sensor select key {0}", value ? "active" : "inactive"));
          
            model.MrcParameters.SensorSelectActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Sensor select key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Test 1 sec key flag, a single boolean in MrcParameters.
    /// </summary>
    bool HTest1secActive
    {
      get { return model.MrcParameters.Test1secActive; }

      set
      {
        if (!value.Equals(HTest1secActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set test 1sec key {0}", value ? "active" : "inactive"));
            
            model.MrcParameters.Test1secActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set test 1sec key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// First of eight switch-off-delay key flags, running from 30 sec to 60 min. Each is a separate
    /// boolean, and nothing in these setters keeps them mutually exclusive.
    /// </summary>
    bool HSwitchOffDelay30secActive
    {
      get { return model.MrcParameters.SwitchOffDelay30secActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay30secActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 30sec key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay30secActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 30sec key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Switch-off delay 1 min key flag; it changes independently of the other delay keys.
    /// </summary>
    bool HSwitchOffDelay1minActive
    {
      get { return model.MrcParameters.SwitchOffDelay1minActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay1minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 1min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay1minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 1min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Switch-off delay 3 min key flag.
    /// </summary>
    bool HSwitchOffDelay3minActive
    {
      get { return model.MrcParameters.SwitchOffDelay3minActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay3minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 3min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay3minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 3min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Switch-off delay 5 min key flag.
    /// </summary>
    bool HSwitchOffDelay5minActive
    {
      get { return model.MrcParameters.SwitchOffDelay5minActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay5minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 5min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay5minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 5min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Switch-off delay 10 min key flag.
    /// </summary>
    bool HSwitchOffDelay10minActive
    {
      get { return model.MrcParameters.SwitchOffDelay10minActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay10minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 10min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay10minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 10min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Switch-off delay 15 min key flag.
    /// </summary>
    bool HSwitchOffDelay15minActive
    {
      get { return model.MrcParameters.SwitchOffDelay15minActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay15minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 15min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay15minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 15min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Switch-off delay 30 min key flag. Its log text names it by minutes, while the 30 sec key
    /// above is named by seconds.
    /// </summary>
    bool HSwitchOffDelay30minActive
    {
      get { return model.MrcParameters.SwitchOffDelay30minActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay30minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 30min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay30minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 30min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Switch-off delay 60 min key flag, the last of the delay group.
    /// </summary>
    bool HSwitchOffDelay60minActive
    {
      get { return model.MrcParameters.SwitchOffDelay60minActive; }

      set
      {
        if (!value.Equals(HSwitchOffDelay60minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Switch off delay 60min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SwitchOffDelay60minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Switch off delay 60min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Record key flag, the first of the Record, Stop and Play trio. Each of the three is stored
    /// separately.
    /// </summary>
    bool HRecordActive
    {
      get { return model.MrcParameters.RecordActive; }

      set
      {
        if (!value.Equals(HRecordActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Record key {0}", value ? "active" : "inactive"));

            model.MrcParameters.RecordActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Record key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// `StopActive` backs a key that the log text calls the Stop Record key.
    /// </summary>
    bool HStopActive
    {
      get { return model.MrcParameters.StopActive; }

      set
      {
        if (!value.Equals(HStopActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stop Record key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StopActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stop Record key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// `PlayActive` backs a key that the log text calls the Play Record key.
    /// </summary>
    bool HPlayActive
    {
      get { return model.MrcParameters.PlayActive; }

      set
      {
        if (!value.Equals(HPlayActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Play Record key {0}", value ? "active" : "inactive"));

            model.MrcParameters.PlayActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Play Record key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// PROG key flag, a single boolean in MrcParameters.
    /// </summary>
    bool HProgActive
    {
      get { return model.MrcParameters.ProgActive; }

      set
      {
        if (!value.Equals(HProgActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set PROG key {0}", value ? "active" : "inactive"));

            model.MrcParameters.ProgActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set PROG key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// First of six room-profile key flags: single office, open plan office, corridor, meeting or
    /// class room, sanitary room and staircase. Each is a separate boolean.
    /// </summary>
    bool HSingleOfficeActive
    {
      get { return model.MrcParameters.SingleOfficeActive; }

      set
      {
        if (!value.Equals(HSingleOfficeActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Single office key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SingleOfficeActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Single office key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Open plan office key flag.
    /// </summary>
    bool HOpenPlanOfficeActive
    {
      get { return model.MrcParameters.OpenPlanOfficeActive; }

      set
      {
        if (!value.Equals(HOpenPlanOfficeActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Open plan office key {0}", value ? "active" : "inactive"));

            model.MrcParameters.OpenPlanOfficeActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Open plan office key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Corridor key flag.
    /// </summary>
    bool HCorridorActive
    {
      get { return model.MrcParameters.CorridorActive; }

      set
      {
        if (!value.Equals(HCorridorActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Corridor key {0}", value ? "active" : "inactive"));

            model.MrcParameters.CorridorActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Corridor key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Meeting or class room key flag.
    /// </summary>
    bool HMeetingClassRoomActive
    {
      get { return model.MrcParameters.MeetingClassRoomActive; }

      set
      {
        if (!value.Equals(HMeetingClassRoomActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Meeting/class room key {0}", value ? "active" : "inactive"));

            model.MrcParameters.MeetingClassRoomActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Meeting/class room key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Sanitary room key flag.
    /// </summary>
    bool HSanitaryRoomActive
    {
      get { return model.MrcParameters.SanitaryRoomActive; }

      set
      {
        if (!value.Equals(HSanitaryRoomActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Sanitary room key {0}", value ? "active" : "inactive"));

            model.MrcParameters.SanitaryRoomActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Sanitary room key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Staircase key flag, the last of the room-profile group.
    /// </summary>
    bool HStaircaseActive
    {
      get { return model.MrcParameters.StaircaseActive; }

      set
      {
        if (!value.Equals(HStaircaseActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Staircase key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StaircaseActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Staircase key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Remote-control burn-in key, stored in `MrcParameters`. It is distinct from HIsBurnInActive,
    /// which reads `DeParameters.ModeIndependent`.
    /// </summary>
    bool HBurnInActive
    {
      get { return model.MrcParameters.BurnInActive; }

      set
      {
        if (!value.Equals(HBurnInActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Burn-in key {0}", value ? "active" : "inactive"));

            model.MrcParameters.BurnInActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Burn-in key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// PC1 key flag, a single boolean in MrcParameters.
    /// </summary>
    bool HPC1Active
    {
      get { return model.MrcParameters.PC1Active; }

      set
      {
        if (!value.Equals(HPC1Active))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set PC1 key {0}", value ? "active" : "inactive"));

            model.MrcParameters.PC1Active = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set PC1 key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// PC2 key flag, set independently of PC1.
    /// </summary>
    bool HPC2Active
    {
      get { return model.MrcParameters.PC2Active; }

      set
      {
        if (!value.Equals(HPC2Active))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set PC2 key {0}", value ? "active" : "inactive"));

            model.MrcParameters.PC2Active = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set PC2 key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Offset key flag, a single boolean in MrcParameters.
    /// </summary>
    bool HOffsetActive
    {
      get { return model.MrcParameters.OffsetActive; }

      set
      {
        if (!value.Equals(HOffsetActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Offset key {0}", value ? "active" : "inactive"));

            model.MrcParameters.OffsetActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Offset key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Channel 1 rocker key flag. The channel 2 rocker key further down is a separate field.
    /// </summary>
    bool HCh1RockerActive
    {
      get { return model.MrcParameters.Ch1RockerActive; }

      set
      {
        if (!value.Equals(HCh1RockerActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Ch1 rocker key {0}", value ? "active" : "inactive"));

            model.MrcParameters.Ch1RockerActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Ch1 rocker key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Auto setup key flag. It lives in MrcParameters and is unrelated to HAutoSetupDelay, which is
    /// in DeParameters.
    /// </summary>
    bool HAutoSetupActive
    {
      get { return model.MrcParameters.AutoSetupActive; }

      set
      {
        if (!value.Equals(HAutoSetupActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Auto setup key {0}", value ? "active" : "inactive"));

            model.MrcParameters.AutoSetupActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Auto setup key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Channel 2 rocker key flag.
    /// </summary>
    bool HCh2RockerActive
    {
      get { return model.MrcParameters.Ch2RockerActive; }

      set
      {
        if (!value.Equals(HCh2RockerActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Ch2 rocker key {0}", value ? "active" : "inactive"));

            model.MrcParameters.Ch2RockerActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Ch2 rocker key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Manual setup key flag, a single boolean in MrcParameters.
    /// </summary>
    bool HManualSetupActive
    {
      get { return model.MrcParameters.ManualSetupActive; }

      set
      {
        if (!value.Equals(HManualSetupActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Manual setup key {0}", value ? "active" : "inactive"));

            model.MrcParameters.ManualSetupActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Manual setup key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// First of four stand-by level key flags: off, 10, 30 and 50. None of these setters clears the
    /// others.
    /// </summary>
    bool HStandByLevelOffActive
    {
      get { return model.MrcParameters.StandByLevelOffActive; }

      set
      {
        if (!value.Equals(HStandByLevelOffActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by level off key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByLevelOffActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by level off key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by level 10 key flag.
    /// </summary>
    bool HStandByLevel10Active
    {
      get { return model.MrcParameters.StandByLevel10Active; }

      set
      {
        if (!value.Equals(HStandByLevel10Active))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by level 10 key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByLevel10Active = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by level 10 key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by level 30 key flag.
    /// </summary>
    bool HStandByLevel30Active
    {
      get { return model.MrcParameters.StandByLevel30Active; }

      set
      {
        if (!value.Equals(HStandByLevel30Active))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by level 30 key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByLevel30Active = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by level 30 key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by level 50 key flag.
    /// </summary>
    bool HStandByLevel50Active
    {
      get { return model.MrcParameters.StandByLevel50Active; }

      set
      {
        if (!value.Equals(HStandByLevel50Active))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by level 50 key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByLevel50Active = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by level 50 key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// First of six stand-by time key flags: 30 sec, 5, 15, 30 and 60 min, and infinite. They are
    /// stored as separate booleans.
    /// </summary>
    bool HStandByTime30secActive
    {
      get { return model.MrcParameters.StandByTime30secActive; }

      set
      {
        if (!value.Equals(HStandByTime30secActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by time 30sec key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByTime30secActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by time 30sec key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by time 5 min key flag.
    /// </summary>
    bool HStandByTime5minActive
    {
      get { return model.MrcParameters.StandByTime5minActive; }

      set
      {
        if (!value.Equals(HStandByTime5minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by time 5min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByTime5minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by time 5min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Light regulation "on" key flag. Together with the semi-auto and off flags below, it forms
    /// three separate booleans.
    /// </summary>
    bool HLightRegulationOnActive
    {
      get { return model.MrcParameters.LightRegulationOnActive; }

      set
      {
        if (!value.Equals(HLightRegulationOnActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Light regulation on key {0}", value ? "active" : "inactive"));

            model.MrcParameters.LightRegulationOnActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Light regulation on key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Motion detection "on" key flag. It pairs with the semi-auto and off motion detection flags
    /// below.
    /// </summary>
    bool HMotionDetectionOnActive
    {
      get { return model.MrcParameters.MotionDetectionOnActive; }

      set
      {
        if (!value.Equals(HMotionDetectionOnActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Motion detection on key {0}", value ? "active" : "inactive"));

            model.MrcParameters.MotionDetectionOnActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Motion detection on key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by time 15 min key flag.
    /// </summary>
    bool HStandByTime15minActive
    {
      get { return model.MrcParameters.StandByTime15minActive; }

      set
      {
        if (!value.Equals(HStandByTime15minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by time 15min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByTime15minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by time 15min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by time 30 min key flag.
    /// </summary>
    bool HStandByTime30minActive
    {
      get { return model.MrcParameters.StandByTime30minActive; }

      set
      {
        if (!value.Equals(HStandByTime30minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by time 30min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByTime30minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by time 30min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Light regulation semi-auto key flag.
    /// </summary>
    bool HLightRegulationSemiAutoActive
    {
      get { return model.MrcParameters.LightRegulationSemiAutoActive; }

      set
      {
        if (!value.Equals(HLightRegulationSemiAutoActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Light regulation semi-auto key {0}", value ? "active" : "inactive"));

            model.MrcParameters.LightRegulationSemiAutoActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Light regulation semi-auto key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Motion detection semi-auto key flag.
    /// </summary>
    bool HMotionDetectionSemiAutoActive
    {
      get { return model.MrcParameters.MotionDetectionSemiAutoActive; }

      set
      {
        if (!value.Equals(HMotionDetectionSemiAutoActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Motion detection semi-auto key {0}", value ? "active" : "inactive"));

            model.MrcParameters.MotionDetectionSemiAutoActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Motion detection semi-auto key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by time 60 min key flag.
    /// </summary>
    bool HStandByTime60minActive
    {
      get { return model.MrcParameters.StandByTime60minActive; }

      set
      {
        if (!value.Equals(HStandByTime60minActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by time 60min key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByTime60minActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by time 60min key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Stand-by time infinite key flag, the last of the stand-by time group.
    /// </summary>
    bool HStandByTimeInfiniteActive
    {
      get { return model.MrcParameters.StandByTimeInfiniteActive; }

      set
      {
        if (!value.Equals(HStandByTimeInfiniteActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Stand-by time infinite key {0}", value ? "active" : "inactive"));

            model.MrcParameters.StandByTimeInfiniteActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Stand-by time infinite key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Light regulation off key flag.
    /// </summary>
    bool HLightRegulationOffActive
    {
      get { return model.MrcParameters.LightRegulationOffActive; }

      set
      {
        if (!value.Equals(HLightRegulationOffActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Light regulation off key {0}", value ? "active" : "inactive"));

            model.MrcParameters.LightRegulationOffActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Light regulation off key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Motion detection off key flag.
    /// </summary>
    bool HMotionDetectionOffActive
    {
      get { return model.MrcParameters.MotionDetectionOffActive; }

      set
      {
        if (!value.Equals(HMotionDetectionOffActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Motion detection off key {0}", value ? "active" : "inactive"));

            model.MrcParameters.MotionDetectionOffActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Motion detection off key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// First of four direction key flags: up, right, down and left. Each is its own boolean.
    /// </summary>
    bool HUpActive
    {
      get { return model.MrcParameters.UpActive; }

      set
      {
        if (!value.Equals(HUpActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Up key {0}", value ? "active" : "inactive"));

            model.MrcParameters.UpActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Up key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Right key flag.
    /// </summary>
    bool HRightActive
    {
      get { return model.MrcParameters.RightActive; }

      set
      {
        if (!value.Equals(HRightActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Right key {0}", value ? "active" : "inactive"));

            model.MrcParameters.RightActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Right key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Down key flag.
    /// </summary>
    bool HDownActive
    {
      get { return model.MrcParameters.DownActive; }

      set
      {
        if (!value.Equals(HDownActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Down key {0}", value ? "active" : "inactive"));

            model.MrcParameters.DownActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Down key failed", e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Left key flag, the last key handled here. Like the others, a failed write is logged as a
    /// warning and not rethrown.
    /// </summary>
    bool HLeftActive
    {
      get { return model.MrcParameters.LeftActive; }

      set
      {
        if (!value.Equals(HLeftActive))
        {
          try
          {
            LogBook.Add(LogCategory.ActionCmds, LogType.Action, string.Format("Set Left key {0}", value ? "active" : "inactive"));

            model.MrcParameters.LeftActive = value;
          }
          catch (Exception e)
          {
            LogBook.Add(LogCategory.Warning, LogType.Action, "Set Left key failed", e.Message);
          }
        }
      }
    }
       
  }
}
