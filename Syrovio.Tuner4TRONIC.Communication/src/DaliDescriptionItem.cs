namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// A DALI command description item.
    /// </summary>
    public class DaliDescriptionItem
    {
        /// <summary>
        /// The gear device type
        /// </summary>
        private GearDeviceType gearDeviceType = GearDeviceType.All;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pgmName">Name of the program.</param>
        /// <param name="id">DALI command ID</param>
        /// <param name="typeCMDGroup">The type CMD group.</param>
        public DaliDescriptionItem(string pgmName, TypeCmdNr id, TypeCmdGroup typeCMDGroup)
        {
            // This constructor leaves the gear device type at its default of All.
            this.IdText = pgmName;
            this.Id = id;
            this.TypeCmdGroup = typeCMDGroup;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pgmName">Name of the program.</param>
        /// <param name="id">DALI command ID.</param>
        /// <param name="gearDeviceType">Gear type device</param>
        /// <param name="typeCMDGroup">Gear type device</param>
        public DaliDescriptionItem(string pgmName, TypeCmdNr id, GearDeviceType gearDeviceType, TypeCmdGroup typeCMDGroup)
        {
            this.IdText = pgmName;
            this.Id = id;
            // This constructor restricts the command to the given gear device type instead of the
            // default All.
            this.gearDeviceType = gearDeviceType;
            this.TypeCmdGroup = typeCMDGroup;
        }

        /// <summary>
        /// Gets or sets the type of the gear device.
        /// </summary>
        /// <value>
        /// The type of the gear device.
        /// </value>
        public GearDeviceType GearDeviceType
        {
            get
            {
                // Returns All unless the second constructor or this setter has changed it.
                return this.gearDeviceType;
            }

            // The setter allows the gear device type to be changed after construction, whichever
            // constructor was used.
            set
            {
                this.gearDeviceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public TypeCmdNr Id { get; set; }

        /// <summary>
        /// Gets or sets the id text.
        /// </summary>
        /// <value>
        /// The id text.
        /// </value>
        public string IdText { get; set; }

        /// <summary>
        /// Gets or sets the type command group.
        /// </summary>
        /// <value>
        /// The type command group.
        /// </value>
        public TypeCmdGroup TypeCmdGroup { get; set; }
    }
}
