/// <summary>
/// Anything on the grid that can be bumped. By default a bump does nothing (tables, walls).
/// </summary>
public class ObjectEntity : Entity
{
    public virtual void actedUpon(Actor a)
    {
    }
}
