/*
 * Builds the ballast-specific DALI frames for the addressing steps declared in Addressing_Base.
 * Each sequence override creates a DaliSequence of two-byte commands, passes DaliSequenceResult to
 * it, and returns the result of DaliUnit.SendSequence. A short address from 0 to 63 is sent as
 * (address << 1) | 1, and other values mostly as 0xff. Configuration frames such as randomise,
 * initialise and the short-address store are queued twice in a row, as DALI requires before a
 * device acts on them. UpdateDevice and ClearDevice copy addressing results into the luminaire's
 * ControlGearContainer on port 0, but only while SynchroniseContainer is set.
 */
using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>nur für EVGs</summary>
    public class Addressing_Ballast : Addressing_Base
    {
        /// <summary>ctor</summary>
        public Addressing_Ballast(IDaliUnit daliUnit)
        {            
            this.Init(daliUnit);
        }

        /// <summary>
        /// 3.9 / D.6.6 - query random address if EVG has address
        /// </summary>
        public override bool SendRandomAndQueryRandomAddressSequence(byte address)
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            // Randomise is sent twice so that devices accept it. Then the device at the given
            // address is asked for the high, middle and low bytes of its random address with 0xC2,
            // 0xC3 and 0xC4.
            sequence.AddTwoByteCommand((byte)0xa7, (byte)0x00);
            sequence.AddTwoByteCommand((byte)0xa7, (byte)0x00);
            // For address 5, the address byte is (5 << 1) | 1 = 0x0B.
            sequence.AddTwoByteCommand((byte)(((address << 1) | 0x01)), (byte)0xc2);
            sequence.AddTwoByteCommand((byte)(((address << 1) | 0x01)), (byte)0xc3);
            sequence.AddTwoByteCommand((byte)(((address << 1) | 0x01)), (byte)0xc4);
            return DaliUnit.SendSequence(sequence);
        }

        /// <summary>
        /// 3.9 / D.6.6 - randomise
        /// </summary>
        public override bool SendRandomSequence()
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            sequence.AddTwoByteCommand((byte)0xa7, (byte)0x00);
            sequence.AddTwoByteCommand((byte)0xa7, (byte)0x00);
            return DaliUnit.SendSequence(sequence);
        }

        /// <summary>Aus LuminaireContainer entfernen (geloescht oder nicht gefunden)</summary>
        protected override void ClearDevice(int shortAddress)
        {
            if (this.SynchroniseContainer && (this.DaliUnit != null))
            {
                ControlGearContainer container = this.DaliUnit.LuminaireDevice.ControlGearContainer;
                if (container != null)
                {
                    // Values 0 to 63 and 0xff remove the one matching entry on port 0. The value
                    // 0xFFFF instead destroys every device on that port. Any other value changes
                    // nothing.
                    if (shortAddress < 64 || shortAddress == 0xff)
                    {
                        ControlGearBase log = (ControlGearBase)container.GetDevice(0, (byte)shortAddress);
                        if (log != null)
                        {
                            // Destroy is called on the entry before it is taken out of the
                            // container.
                            log.Destroy();
                            container.Remove(log as IECGDevice);
                        }
                    }
                    else if (shortAddress == 0xFFFF)
                    {
                        container.DestroyAllDeviceOnPort(0);
                    }
                }
            }
        }

        protected override bool SendDeleteShortAddressSequence(byte newShortAddress)
        {
            DaliSequence sequence;

            if (newShortAddress == 0xff)
            {
                sequence = new DaliSequence(DaliSequenceResult);
            }
            else
            {
                sequence = new DaliSequence(DaliSequenceResult);
            }
            byte address;
            // Addresses 0 to 63 become (address << 1) | 1, and 64 and up become 0xff, the value
            // that means no short address.
            if (newShortAddress < 64)
            {
                address = (byte)((newShortAddress << 1) | 0x01);
            }
            else
            {
                address = 0xff;
            }
            // 0xA3 loads the computed byte into the data transfer register. The two broadcast 0xFF
            // 0x80 frames that follow store it as the short address, sent twice as a configuration
            // command.
            sequence.AddTwoByteCommand((byte)0xa3, address, CommandType.ReadValueIgnoreTimeout, "Delete Short Address"
                , null, "Delete Short Address Command");
            sequence.AddTwoByteCommand((byte)0xff, (byte)0x80, CommandType.ReadValueIgnoreTimeout, "Delete Short Address"
                , null, "Delete Short Address Value");
            sequence.AddTwoByteCommand((byte)0xff, (byte)0x80, CommandType.ReadValueIgnoreTimeout, "Delete Short Address"
                , null, "Delete Short Address Value");

            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>zusätzlich: 0xFF 0x22 speichert die Einstellungen in den EPROM</summary>
        protected override bool SaveConfigurationParametersAddressSequence()
        {
            // The same broadcast frame is queued twice, matching the repeat DALI needs for
            // configuration commands.
            DaliSequence sequence = new DaliSequence(DaliSequenceResult);
            sequence.AddTwoByteCommand((byte)0xff, (byte)0x22, CommandType.ReadValueIgnoreTimeout, "Save Configuration Parameter"
                , null, "Save Configuration Parameter Value");
            sequence.AddTwoByteCommand((byte)0xff, (byte)0x22, CommandType.ReadValueIgnoreTimeout, "Save Configuration Parameter"
                , null, "Save Configuration Parameter Value");            

            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>check auf geänderte Adressen</summary>
        protected override bool SendAnyExistSequence()
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            // The first byte 0xFF is the broadcast address, so every device on the bus receives
            // this query.
            sequence.AddTwoByteCommand((byte)0xff, (byte)0x90);
            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>3.8 / D.6.6 - initialise</summary>
        protected override bool SendInitialiseSequence(byte address)
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            byte b;
            // A short address limits initialise to that one device. 0xff selects the devices that
            // have no short address yet.
            if (address < 64)
            {
                b = (byte)((address << 1) | 0x01);
            }
            else
            {
                b = 0xff;
            }
            // Terminate first ends any addressing state left from an earlier run. Initialise then
            // follows twice, because DALI only acts on it when repeated.
            sequence.AddTwoByteCommand((byte)0xa1, (byte)0x00);
            sequence.AddTwoByteCommand((byte)0xa5, b);
            sequence.AddTwoByteCommand((byte)0xa5, b);

            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>3.9 / D.6.6 - query random address if EVG has address</summary>
        protected override bool SendQueryRandomAddressSequence(byte address, bool queryMore)
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            // With queryMore, the middle and low random bytes of the previous address (address -
            // 1) are read before the high byte of the current one, so one sequence spans two
            // devices. For address 64, only the previous device's bytes are queried.
            if (queryMore == true)
            {
                sequence.AddTwoByteCommand((byte)(((address - 1) << 1) | 0x01), (byte)0xc3);
                sequence.AddTwoByteCommand((byte)(((address - 1) << 1) | 0x01), (byte)0xc4);
            }
            if (address < 64)
            {
                sequence.AddTwoByteCommand((byte)(((address) << 1) | 0x01), (byte)0xc2);
            }

            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>query short address</summary>
        protected override bool SendQueryShortAddressSequence()
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            sequence.AddTwoByteCommand((byte)0xbb, (byte)0x00);

            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>move till found address</summary>
        protected override bool SendSearchStepSequence()
        {
            byte newValue = 0;
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            // Each search-address byte is sent only when its GetNextSearchAddress call returns
            // true and fills newValue. Compare (0xA9) always ends the step, so devices answer
            // against the search address as it now stands.
            if (this.GetNextSearchAddressHigh(ref newValue))
            {
                sequence.AddTwoByteCommand((byte)0xB1, newValue);
            }
            if (this.GetNextSearchAddressMid(ref newValue))
            {
                sequence.AddTwoByteCommand((byte)0xB3, newValue);
            }
            if (this.GetNextSearchAddressLow(ref newValue))
            {
                sequence.AddTwoByteCommand((byte)0xB5, newValue);
            }
            sequence.AddTwoByteCommand((byte)0xA9, (byte)0x00);

            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>Send Set Short Address</summary>
        protected override bool SendSetShortAddressSequence(byte shortAddress)
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            byte value;
            // 0xff is sent unchanged. Addresses 0 to 63 use the (address << 1) | 1 form; for
            // example, 5 gives 0x0B.
            if (shortAddress == 0xff)
            {
                value = 0xff;
            }
            else
            {
                value = (byte)((shortAddress << 1) | 0x01);
            }
            sequence.AddTwoByteCommand((byte)0xb7, value);
            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>D.6.6 TERMINIATE</summary>
        protected override bool SendTerminateSequence()
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            sequence.AddTwoByteCommand((byte)0xa1, (byte)0x00);
            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>D.6.6 WITHDRAW</summary>
        protected override bool SendWithdrawSequence()
        {
            DaliSequence sequence = new DaliSequence(TypePriority.Command, DaliSequenceResult);
            // Withdraw takes the device that was just found out of later compare steps, so the
            // search can move on to the next device.
            sequence.AddTwoByteCommand((byte)0xab, (byte)0x00);

            return this.DaliUnit.SendSequence(sequence);
        }

        /// <summary>In LuminaireContainer aktualisieren oder hinzufügen</summary>
        protected override void UpdateDevice(AddressingDeviceTitel device)
        {
            if (this.SynchroniseContainer && (device != null) && (this.DaliUnit != null))
            {
                ControlGearContainer container = this.DaliUnit.LuminaireDevice.ControlGearContainer;
                // Only addresses 0 to 63 are copied, so a device held at 0xff never enters the
                // container.
                if ((container != null) && device.ShortAddress < 64)
                {
                    ControlGearBase log = (ControlGearBase)container.GetMakeControlGear(0, device.ShortAddress, this.DaliUnit);

                    // When Multi is set, the entry is marked invalid and its random bytes are left
                    // as they were. Otherwise, all three bytes are copied over.
                    if (device.Multi)
                    {
                        log.SetInvalid();
                    }
                    else
                    {
                        log.RandomHigh = device.RandomHigh;
                        log.RandomMid = device.RandomMid;
                        log.RandomLow = device.RandomLow;
                    }
                }
            }
        }
    }
}
