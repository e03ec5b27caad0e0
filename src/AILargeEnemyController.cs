/// <summary>
/// An enemy whose only added behaviour is to clear its cell in the entity map once its health drops
/// to zero or below.
/// </summary>
public class AILargeEnemyController : AIEnemyController
{
    private void Start()
    {
        base.Start();
    }

    public override void checkDeath(Actor attacker)
    {
        if (health <= 0)
        {
            GameManager.removeInLocation(GameManager.entityMap, c.x, c.y);
        }
    }

    private void Update()
    {
    }
}
