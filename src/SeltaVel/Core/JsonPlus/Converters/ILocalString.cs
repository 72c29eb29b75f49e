namespace SeltaVel.Core.JsonPlus.Converters
{
    /// <summary>
    /// A string that is looked up by tag and key.
    /// </summary>
    public interface ILocalString
    {
    }

    /// <summary>
    /// A string that carries its scraped English beside its tag and key.
    /// </summary>
    public interface ILocalScrapedString
    {
    }
}
