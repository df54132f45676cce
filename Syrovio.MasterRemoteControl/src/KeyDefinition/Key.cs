/*
 * Keeps, for one key, a default and an effective set of flags for each of three operating modes,
 * indexed by casting a KeyModes value to int. The effective set starts as a copy of the defaults
 * and is changed by Lock, Unlock, Switch and the byte indexer. Unlock is the only way back to a
 * mode's default. Both sets go to XML as hex string attributes, and availability is read from the
 * IsUsedKey bit across all modes.
 */
namespace Syrovio.MasterRemoteControl.KeyDefinition {
    using System.Xml.Serialization;
    using System;
    using System.Linq;

    /// <summary>
    /// Definiert eine Taste und ihre Unterstützung für die drei unterschiedlichen Betriebsmodi.
    /// </summary>
    public class Key {
        /// <summary>
        /// XmlSerializer needs a parameterless constructor. Both arrays must already hold three
        /// elements, because the string setters write into them by index rather than replacing
        /// them.
        /// </summary>
        public Key() {
            this.Id = Keys.ON_OFF;
            this.Default = new KeyFlags[3];
            this.Actual = new KeyFlags[3];
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Syrovio.MasterRemoteControl.KeyDefinition.Key"/> Klasse
        /// </summary>
        /// <param name="id">Taste</param>
        /// <param name="manualMode">Unterstützung im manuellen Modus</param>
        /// <param name="programMode">Unterstützung im Programmiermodus</param>
        /// <param name="recordMode">Unterstützung im Aufzeichnungsmodus</param>
        public Key(Keys id, KeyFlags manualMode, KeyFlags programMode, KeyFlags recordMode) {
            this.Id = id;
            // Default and Actual get separate arrays, so changing an effective flag leaves the
            // default intact.
            this.Default = new KeyFlags[] { manualMode, programMode, recordMode };
            this.Actual = new KeyFlags[] { manualMode, programMode, recordMode };
        }

        /// <summary>
        /// Id des Keys; siehe <see cref="Syrovio.MasterRemoteControl.KeyDefinition.Keys"/> Klasse
        /// </summary>
        [XmlAttribute]
        public Keys Id { get; set; }

        /// <summary>
        /// Effektive Tastendefinition
        /// </summary>
        [XmlIgnore]
        public KeyFlags[] Actual { get; set; }

        /// <summary>
        /// Standardtastendefinition
        /// </summary>
        [XmlIgnore]
        public KeyFlags[] Default { get; set; }

        /// <summary>
        /// Effektive Tastendefinition
        /// </summary>
        [XmlAttribute("Actual")]
        public string[] ActualStr {
            // Each mode's flags become four uppercase hex digits, so 0x0012 becomes "0012".
            // XmlSerializer writes the three strings as one space-separated attribute value.
            get {
                return new string[] { 
                    ((int)this.Actual[0]).ToString("X4"),
                    ((int)this.Actual[1]).ToString("X4"),
                    ((int)this.Actual[2]).ToString("X4")
                };
            }
            set {
                // A null list leaves the flags unchanged. A non-null list needs at least three hex
                // strings, and anything after the third is ignored.
                if (value != null) {
                    this.Actual[0] = (KeyFlags)Enum.ToObject(typeof(KeyFlags), int.Parse(value[0], System.Globalization.NumberStyles.HexNumber));
                    this.Actual[1] = (KeyFlags)Enum.ToObject(typeof(KeyFlags), int.Parse(value[1], System.Globalization.NumberStyles.HexNumber));
                    this.Actual[2] = (KeyFlags)Enum.ToObject(typeof(KeyFlags), int.Parse(value[2], System.Globalization.NumberStyles.HexNumber));
                }
            }
        }

        /// <summary>
        /// Standardtastendefinition
        /// </summary>
        [XmlAttribute("Default")]
        public string[] DefaultStr {
            get {
                return new string[] { 
            ((int)this.Default[0]).ToString("X4"),
            ((int)this.Default[1]).ToString("X4"),
            ((int)this.Default[2]).ToString("X4")
                };
            }
            set {
                if (value != null) {
                    this.Default[0] = (KeyFlags)Enum.ToObject(typeof(KeyFlags), int.Parse(value[0], System.Globalization.NumberStyles.HexNumber));
                    this.Default[1] = (KeyFlags)Enum.ToObject(typeof(KeyFlags), int.Parse(value[1], System.Globalization.NumberStyles.HexNumber));
                    this.Default[2] = (KeyFlags)Enum.ToObject(typeof(KeyFlags), int.Parse(value[2], System.Globalization.NumberStyles.HexNumber));
                }
            }
        }

        /// <summary>
        /// Löscht und setzt die Tastenbeschreibung zurück.
        /// </summary>
        [XmlIgnore]
        public bool IsAvailable {
            get {
                // True as soon as one mode still carries IsUsedKey, so a key counts as unavailable
                // only when all three modes have it cleared.
                return this.Actual.Any(flag => (flag & KeyFlags.IsUsedKey) != 0); 
            }
            set {
                // Applies to every mode. False clears IsUsedKey but keeps the other bits. True
                // copies the defaults back, which discards flags changed by Switch or the indexer,
                // and the key stays unavailable if its defaults lack IsUsedKey.
                foreach (KeyModes mode in Enum.GetValues(typeof(KeyModes))) {
                    if (!value) {
                        Lock(mode);
                    } else {
                        Unlock(mode);
                    }
                }
            } 
        }

        #region Operator

        /// <summary>
        /// Yields three bytes per mode: the flags as a 16-bit value in BitConverter byte order,
        /// then the Id byte. On a little-endian host, flags 0x0102 and Id 5 give 02 01 05. The
        /// setter reads only the first two bytes and leaves Id untouched.
        /// </summary>
        [XmlIgnore]
        public byte[] this[KeyModes mode] {
            get {
                return BitConverter.GetBytes((ushort)this.Actual[(int)mode]).Concat(new byte[] { (byte)this.Id }).ToArray();
            }
            set {
                this.Actual[(int)mode] = (KeyFlags)BitConverter.ToUInt16(value.Take(2).ToArray(), 0);
            }
        }

        /// <summary>
        /// Lets a Key stand directly in a condition, where it means IsAvailable.
        /// </summary>
        public static implicit operator bool(Key rhs) {
            return rhs.IsAvailable;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tauscht die Tastenunterstützung der Modi gegeneinander aus
        /// </summary>
        /// <param name="mode1">aktueller Modus</param>
        /// <param name="mode2">alternativer Modus</param>
        public void Switch(KeyModes mode1, KeyModes mode2) {
            // Only the effective flags swap. Default keeps the per-mode originals, so Unlock
            // afterwards restores each mode to its own default.
            KeyFlags mode1Flags = this.Actual[(int)mode1];
            this.Actual[(int)mode1] = this.Actual[(int)mode2];
            this.Actual[(int)mode2] = mode1Flags;
        }

        public void Lock(KeyModes mode) {
            // Clears just the IsUsedKey bit and keeps the rest of the mode's flags.
            this.Actual[(int)mode] &= ~KeyFlags.IsUsedKey;
        }

        public void Unlock(KeyModes mode) {
            // Copies the whole default value, so any other bits set on this mode are replaced as
            // well.
            this.Actual[(int)mode] = this.Default[(int)mode];
        }
        #endregion

        #region Override
        /// <summary>
        /// Equality compares id plus both flag arrays element by element; the hash is taken from the
        /// id, so equal keys hash alike.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is Key) {
                var key = obj as Key;
                return this.Id.Equals(key.Id)
                    && this.Actual.SequenceEqual(key.Actual)
                    && this.Default.SequenceEqual(key.Default);
            }
            // Any object that is not a Key, including null, falls back to reference equality and
            // so compares unequal.
            return base.Equals(obj);
        }

        public override int GetHashCode() {
            return this.Id.GetHashCode();
        }
        #endregion
    }
}
