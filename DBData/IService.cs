namespace DBData
{
    /// <summary>
    /// Marker interface that every service implements.
    /// </summary>
    public interface IService
    {
    }
}
