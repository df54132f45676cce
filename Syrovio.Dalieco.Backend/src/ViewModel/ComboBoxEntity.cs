namespace Syrovio.Dalieco.Backend.ViewModel
{
    /// <summary>
    /// One item of a combo box: the id of an enum value and its localized text.
    /// </summary>
    public class ComboBoxEntity
    {
        public int Id { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Items are equal when their ids are.
        /// </summary>
        public override bool Equals(object obj)
        {
            ComboBoxEntity other = obj as ComboBoxEntity;
            return other != null && other.Id == this.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
