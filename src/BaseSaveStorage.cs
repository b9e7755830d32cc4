/// <summary>
/// Save data model, whose Init runs once the data has been loaded or created fresh.
/// </summary>
public abstract class BaseSaveStorage
{
    public abstract void Init();
}
