/// <summary>
/// A player skill with a cooldown in turns; activated means the next swipe goes to skill().
/// </summary>
public abstract class SpecialSkill
{
    public Actor owner;
    public int cooldown;
    public int baseCoolDown;
    public string skillName = string.Empty;
    public string sprite = string.Empty;
    public bool activated;

    public SpecialSkill(Actor owner)
    {
        this.owner = owner;
    }

    public abstract void skill(Coordinates delta);
}
