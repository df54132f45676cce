/*
 * Holds the settings of an independent operating mode as byte entities that are written to XML
 * under the type name "Independent": a burn-in switch, a bit set of sync functions and a
 * smooth-dimming level. The bool properties are views left out of XML. Each view reads its entity
 * and, on a real change, builds a new entity with the same Min and Max and assigns it through the
 * matching entity property. That setter then stores it and raises change notification.
 */
using System;
namespace Syrovio.Dalieco.Backend.Model
{

    [Serializable,System.Xml.Serialization.XmlType("Independent")]
    public class DaliecoModeIndependentV1 : Syrovio.Tools.Mvvm.BaseModel
    {
        /// <summary>
        /// Levels stored in SmoothDimming, whose entity is bounded from None (0) to High (3) and
        /// starts at None.
        /// </summary>
        public enum SmoothDimmingModes : byte
        {
            DimmingSmoothnessNone = 0,
            DimmingSmoothnessLow = 1,
            DimmingSmoothnessMedium = 2,
            DimmingSmoothnessHigh = 3
        }

        /// <summary>
        /// Bit masks inside SyncFunction's value; several can be set together, e.g. 3 means
        /// PirSignal and PushEvent3.
        /// </summary>
        [Flags]
        private enum SyncFunctions : byte
        {
            PirSignal = 1,
            PushEvent3 = 2,
            PushEvent4 = 4
        }

        public DaliecoModeIndependentV1()
        {
            this.Version = 1;
        }

        /// <summary>
        /// Bounds 0 to 1 with value 0, so burn-in starts off.
        /// </summary>
        private Syrovio.Tools.Entity<byte> burnInActive = new Syrovio.Tools.Entity<byte>(0x00, 0x01, Convert.ToByte(false));
        public Syrovio.Tools.Entity<byte> BurnIn
        {
            get
            {
                return this.burnInActive;
            }
            set
            {
                // An entity equal to the current one is neither stored nor announced.
                if (!value.Equals(this.BurnIn))
                {
                    this.burnInActive = value;
                    // Notifies under the bool view's name BurnInActive, so bindings to that view
                    // refresh when the entity is replaced.
                    this.RaisePropertyChanged("BurnInActive", true);
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool BurnInActive
        {
            get
            {
                // An invalid entity reads as off whatever its stored value.
                return this.BurnIn.IsValid && this.BurnIn.Value != 0;
            }
            set
            {
                // Comparing against the getter means writing false to an invalid entity changes
                // nothing, so it stays invalid.
                if (!value.Equals(this.BurnInActive))
                {
                    byte active = Convert.ToByte(value);
                    // Assigns through BurnIn so replacement and notification happen in that
                    // setter.
                    BurnIn = new Syrovio.Tools.Entity<byte>(BurnIn.Min, BurnIn.Max, active);
                }
            }
        }

        private Syrovio.Tools.Entity<byte> syncFunction = new Syrovio.Tools.Entity<byte>(3);
        public Syrovio.Tools.Entity<byte> SyncFunction
        {
            get
            {
                return this.syncFunction;
            }
            set
            {
                if (!value.Equals(this.SyncFunction))
                {
                    this.syncFunction = value;
                    this.RaisePropertyChanged("SyncFunction", true);
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SyncPirSignal
        {
            get
            {
                return this.SyncFunction.IsValid && ((this.SyncFunction.Value & (byte)SyncFunctions.PirSignal) != 0);
            }
            set
            {
                if (!value.Equals(this.SyncPirSignal))
                {
                    byte enabled = 0;
                    if (this.SyncFunction.IsValid)
                    {
                        // Only the PirSignal bit changes: with value 3, clearing gives 3 & ~1 = 2,
                        // and setting keeps 3.
                        enabled = (byte)(value ? this.SyncFunction.Value | (byte)SyncFunctions.PirSignal : this.SyncFunction.Value & ~(byte)SyncFunctions.PirSignal);
                    }
                    else
                    {
                        // An invalid entity's bits are discarded, so enabling yields just 1 and
                        // the other sync flags then read as off.
                        enabled = (byte)(value ? (byte)SyncFunctions.PirSignal : 0);
                    }
                    // Notification is raised only for SyncFunction, not for the individual bool
                    // views.
                    SyncFunction = new Syrovio.Tools.Entity<byte>(SyncFunction.Min, SyncFunction.Max, enabled);
                }
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public bool SyncPushButtonEvent3
        {
            get
            {
                return this.SyncFunction.IsValid && ((this.SyncFunction.Value & (byte)SyncFunctions.PushEvent3) != 0);
            }
            set
            {
                if (!value.Equals(this.SyncPushButtonEvent3))
                {
                    byte enabled = 0;
                    if (this.SyncFunction.IsValid)
                    {
                        // Same bit update as SyncPirSignal with mask 2; e.g. value 1 becomes 3
                        // when set.
                        enabled = (byte)(value ? this.SyncFunction.Value | (byte)SyncFunctions.PushEvent3 : this.SyncFunction.Value & ~(byte)SyncFunctions.PushEvent3);
                    }
                    else
                    {
                        // From an invalid entity, enabling yields just 2.
                        enabled = (byte)(value ? (byte)SyncFunctions.PushEvent3 : 0);
                    }
                    SyncFunction = new Syrovio.Tools.Entity<byte>(SyncFunction.Min, SyncFunction.Max, enabled);
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SyncPushButtonEvent4
        {
            get
            {
                return this.SyncFunction.IsValid && ((this.SyncFunction.Value & (byte)SyncFunctions.PushEvent4) != 0);
            }
            set
            {
                if (!value.Equals(this.SyncPushButtonEvent4))
                {
                    byte enabled = 0;
                    if (this.SyncFunction.IsValid)
                    {
                        // Same bit update with mask 4; e.g. value 3 becomes 7 when set and stays 3
                        // when cleared.
                        enabled = (byte)(value ? this.SyncFunction.Value | (byte)SyncFunctions.PushEvent4 : this.SyncFunction.Value & ~(byte)SyncFunctions.PushEvent4);
                    }
                    else
                    {
                        // From an invalid entity, enabling yields just 4.
                        enabled = (byte)(value ? (byte)SyncFunctions.PushEvent4 : 0);
                    }
                    SyncFunction = new Syrovio.Tools.Entity<byte>(SyncFunction.Min, SyncFunction.Max, enabled);
                }
            }
        }

        private Syrovio.Tools.Entity<byte> smoothDimming = new Syrovio.Tools.Entity<byte>(
            (byte)SmoothDimmingModes.DimmingSmoothnessNone,
            (byte)SmoothDimmingModes.DimmingSmoothnessHigh,
            (byte)SmoothDimmingModes.DimmingSmoothnessNone);
        public Syrovio.Tools.Entity<byte> SmoothDimming
        {
            get
            {
                return this.smoothDimming;
            }
            set
            {
                // As with the other entities, an equal value is ignored and no notification fires.
                if (!value.Equals(this.SmoothDimming))
                {
                    this.smoothDimming = value;
                    this.RaisePropertyChanged("SmoothDimming", true);
                }
            }
        }


    }
}
