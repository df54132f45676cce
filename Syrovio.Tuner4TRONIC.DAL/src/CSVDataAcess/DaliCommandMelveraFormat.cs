using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.DAL.CSVDataAcess
{
    /// <summary>
    /// base class for DALI commands in CSV format
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DaliCommandMelveraFormat
    {
        /// <summary>
        /// The bus command
        /// </summary>
        private int busCommand;

        /// <summary>
        /// The command
        /// </summary>
        private int command;

        /// <summary>
        /// The high byte
        /// </summary>
        private int highByte;

        /// <summary>
        /// The low byte
        /// </summary>
        private int lowByte;

        /// <summary>
        /// The address address
        /// </summary>
        private int addrAddr;

        /// <summary>
        /// The BDF no autodtr
        /// </summary>
        private int bdfNoautodtr;

        /// <summary>
        /// The BDF nocmdrepeat
        /// </summary>
        private int bdfNocmdrepeat;

        /// <summary>
        /// The BDF setdtr
        /// </summary>
        private int bdfSetdtr;

        /// <summary>
        /// The BDF set device type
        /// </summary>
        private int bdfSetDeviceType;

        /// <summary>
        /// The BDF send twice
        /// </summary>
        private int bdfSendTwice;

        /// <summary>
        /// The BDF actual level dtr
        /// </summary>
        private int bdfActualLevelDTR;

        /// <summary>
        /// The device type
        /// </summary>
        private int deviceType;

        /// <summary>
        /// The DTR value
        /// </summary>
        private int dtrValue;

        /// <summary>
        /// The N14
        /// </summary>
        private int nd14;

        /// <summary>
        /// The N15
        /// </summary>
        private int nd15;

        /// <summary>
        /// The N16
        /// </summary>
        private int nd16;

        /// <summary>
        /// The comment
        /// </summary>
        private string comment;

        /// <summary>
        /// Gets or sets the bus command.
        /// </summary>
        /// <value>
        /// The bus command.
        /// </value>
        public int BusCommand
        {
            // Every field is a plain int that starts at 0, with no range check, so it accepts
            // values outside one byte.
            get
            {
                return this.busCommand;
            }

            set
            {
                this.busCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public int Command
        {
            get
            {
                return this.command;
            }

            set
            {
                this.command = value;
            }
        }

        /// <summary>
        /// Gets or sets the high byte.
        /// </summary>
        /// <value>
        /// The high byte.
        /// </value>
        public int HighByte
        {
            get
            {
                return this.highByte;
            }

            set
            {
                this.highByte = value;
            }
        }

        /// <summary>
        /// Gets or sets the low byte.
        /// </summary>
        /// <value>
        /// The low byte.
        /// </value>
        public int LowByte
        {
            get
            {
                return this.lowByte;
            }

            set
            {
                this.lowByte = value;
            }
        }

        /// <summary>
        /// Gets or sets the A d d r_ ADDR.
        /// </summary>
        /// <value>
        /// The A d d r_ ADDR.
        /// </value>
        public int ADDR_ADDR
        {
            get
            {
                return this.addrAddr;
            }

            set
            {
                this.addrAddr = value;
            }
        }

        /// <summary>
        /// Gets or sets the B d f_ noautodtr.
        /// </summary>
        /// <value>
        /// The B d f_ noautodtr.
        /// </value>
        public int BDF_NOAUTODTR
        {
            get
            {
                return this.bdfNoautodtr;
            }

            set
            {
                this.bdfNoautodtr = value;
            }
        }

        /// <summary>
        /// Gets or sets the B d f_ nocmdrepeat.
        /// </summary>
        /// <value>
        /// The B d f_ nocmdrepeat.
        /// </value>
        public int BDF_NOCMDREPEAT
        {
            get
            {
                return this.bdfNocmdrepeat;
            }

            set
            {
                this.bdfNocmdrepeat = value;
            }
        }

        /// <summary>
        /// Gets or sets the B d f_ setdtr.
        /// </summary>
        /// <value>
        /// The B d f_ setdtr.
        /// </value>
        public int BDF_SETDTR
        {
            get
            {
                return this.bdfSetdtr;
            }

            set
            {
                this.bdfSetdtr = value;
            }
        }

        /// <summary>
        /// Gets or sets the B d f_ set device type.
        /// </summary>
        /// <value>
        /// The B d f_ set device type.
        /// </value>
        public int BDF_SETDEVICETYPE
        {
            get
            {
                return this.bdfSetDeviceType;
            }

            set
            {
                this.bdfSetDeviceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the B d f_ sendtwice.
        /// </summary>
        /// <value>
        /// The B d f_ sendtwice.
        /// </value>
        public int BDF_SENDTWICE
        {
            get
            {
                return this.bdfSendTwice;
            }

            set
            {
                this.bdfSendTwice = value;
            }
        }

        /// <summary>
        /// Gets or sets the B d f_ actual level dtr.
        /// </summary>
        /// <value>
        /// The B d f_ actual level dtr.
        /// </value>
        public int BDF_ACTUALLEVELDTR
        {
            get
            {
                return this.bdfActualLevelDTR;
            }

            set
            {
                this.bdfActualLevelDTR = value;
            }
        }

        /// <summary>
        /// Gets or sets the device type.
        /// </summary>
        /// <value>
        /// The device type.
        /// </value>
        public int DEVICETYPE
        {
            get
            {
                return this.deviceType;
            }

            set
            {
                this.deviceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the DTR value.
        /// </summary>
        /// <value>
        /// The DTR value.
        /// </value>
        public int DTRValue
        {
            get
            {
                return this.dtrValue;
            }

            set
            {
                this.dtrValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the N14.
        /// </summary>
        /// <value>
        /// The N14.
        /// </value>
        public int ND14
        {
            get
            {
                return this.nd14;
            }

            set
            {
                this.nd14 = value;
            }
        }

        /// <summary>
        /// Gets or sets the N15.
        /// </summary>
        /// <value>
        /// The N15.
        /// </value>
        public int ND15
        {
            get
            {
                return this.nd15;
            }

            set
            {
                this.nd15 = value;
            }
        }

        /// <summary>
        /// Gets or sets the N16.
        /// </summary>
        /// <value>
        /// The N16.
        /// </value>
        public int ND16
        {
            get
            {
                return this.nd16;
            }

            set
            {
                this.nd16 = value;
            }
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment
        {
            // The comment is the only reference-typed field and stays null until it is set.
            get
            {
                return this.comment;
            }

            set
            {
                this.comment = value;
            }
        }
    }
}
