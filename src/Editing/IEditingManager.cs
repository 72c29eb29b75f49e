namespace SeltaVel.Localisation.Editing
{
    /// <summary>
    /// The editing tools' view of the language database.
    /// </summary>
    public interface IEditingManager
    {
    }
}
