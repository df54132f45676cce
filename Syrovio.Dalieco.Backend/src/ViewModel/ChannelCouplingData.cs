/*
 * Keeps the channel coupling flag and five level entities in one object whose values are fixed by
 * the constructor, and compares two objects by content rather than by reference.
 */
namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System;
    using Syrovio.Tools;

    /// <summary>
    /// The channel coupling flag together with the channel 2 levels it governs, set as one step of
    /// the history.
    /// </summary>
    public class ChannelCouplingData
    {
        /// <summary>
        /// Stores the six values as given, without checking any of them for null.
        /// </summary>
        public ChannelCouplingData(bool channelCoupling, Entity<byte> onLevel, Entity<byte> standBy1Level, Entity<byte> standBy2Level, Entity<byte> maxLevel, Entity<byte> minLevel)
        {
            this.ChannelCoupling = channelCoupling;
            this.OnLevel = onLevel;
            this.StandBy1Level = standBy1Level;
            this.StandBy2Level = standBy2Level;
            this.MaxLevel = maxLevel;
            this.MinLevel = minLevel;
        }

        public bool ChannelCoupling { get; private set; }

        public Entity<byte> OnLevel { get; private set; }

        public Entity<byte> StandBy1Level { get; private set; }

        public Entity<byte> StandBy2Level { get; private set; }

        public Entity<byte> MaxLevel { get; private set; }

        public Entity<byte> MinLevel { get; private set; }

        /// <summary>
        /// Static object.Equals counts two null levels as equal and otherwise defers to the level's
        /// own Equals, so a null level and a set level never match.
        /// </summary>
        public override bool Equals(object obj)
        {
            ChannelCouplingData other = obj as ChannelCouplingData;
            return other != null
                && other.ChannelCoupling == this.ChannelCoupling
                && Equals(other.OnLevel, this.OnLevel)
                && Equals(other.StandBy1Level, this.StandBy1Level)
                && Equals(other.StandBy2Level, this.StandBy2Level)
                && Equals(other.MaxLevel, this.MaxLevel)
                && Equals(other.MinLevel, this.MinLevel);
        }

        public override int GetHashCode()
        {
            // Combines the same six values that Equals compares, so objects equal by content share
            // a hash code as long as each level's own hash agrees with its Equals.
            return HashCode.Combine(this.ChannelCoupling, this.OnLevel, this.StandBy1Level, this.StandBy2Level, this.MaxLevel, this.MinLevel);
        }
    }
}
