namespace RubiksCube
{
    /// <summary>
    /// Interface for options.
    /// </summary>
    public interface IOptionTrigger
    {
        /// <summary>
        /// Event to be invoked when a menu option is clicked / selected.
        /// </summary>
        void OnSelect();
    }
}
