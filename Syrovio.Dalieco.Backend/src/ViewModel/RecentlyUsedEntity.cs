namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System;

    /// <summary>
    /// A recently used project file of the file menu.
    /// </summary>
    public class RecentlyUsedEntity
    {
        public RecentlyUsedEntity(string path)
        {
            this.Path = path;
        }

        public string Path { get; private set; }

        /// <summary>
        /// Entries of the same file are equal; the path case is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            RecentlyUsedEntity other = obj as RecentlyUsedEntity;
            return other != null && string.Equals(other.Path, this.Path, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.Path ?? string.Empty);
        }
    }
}
