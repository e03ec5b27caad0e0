/*
 * Moves the owner along a direction as a cooldown skill, acting on each cell between the start and
 * the landing spot. skill clears leftover ability particles and asks the owner for an open
 * destination. Only when the skill is armed and a destination exists does it reset the cooldown,
 * damage enemies, harvest harvestables, draw an effect on every passed cell and move the owner.
 * The player's turn ends once the move completes.
 */
using UnityEngine;

public class DashSkill : SpecialSkill
{
    public DashSkill(Actor owner) : base(owner)
    {
        // cooldown is reset to baseCoolDown after each successful dash, so the two start equal
        // here.
        this.cooldown = 15;
        this.baseCoolDown = 15;
        this.skillName = "Dash";
        this.sprite = "DashIcon";
    }

    public override void skill(Coordinates delta)
    {
        if (owner.transform.Find("AbilityParticles") != null)
        {
            GameObject.Destroy(owner.transform.Find("AbilityParticles").gameObject);
        }
        // A result equal to Coordinates.zero is read as no open space, which makes the dash fail.
        Coordinates destination = owner.getOpenSpaceInDirection(delta, 3);
        bool didSuccessfullyActivate = !destination.Equals(Coordinates.zero);

        // A failed attempt falls to the else branch, which disarms the skill without resetting the
        // cooldown.
        if (activated && didSuccessfullyActivate)
        {
            Debug.Log("Skill: Dash!");
            activated = false;
            cooldown = baseCoolDown;

            var points = owner.getBetweenCoords(destination, delta);
            foreach(Coordinates point in points)
            {
                GameObject go = GameManager.ObjectEntityInSpot(point);
                if(go != null)
                {
                    if (go.GetComponent<AIEnemyController>() != null)
                    {
                        // Damage is capped at 50: an attack of 80 deals 50 and an attack of 30
                        // deals 30. The cast requires the owner to be a PlayerController.
                        go.GetComponent<AIEnemyController>().takeDamage(Mathf.Min(owner.atk, 50), (PlayerController)owner);
                        GameManager.setEffectInLocation("Effect_Slash", owner, point.x, point.y, Color.white);
                    }
                    else if (GameManager.interactibleMap[point.x, point.y] != null && GameManager.interactibleMap[point.x, point.y].GetComponent<Harvestable>() != null)
                    {
                        GameManager.interactibleMap[point.x, point.y].GetComponent<Harvestable>().harvest(owner.harvestPower, owner);
                        GameManager.setEffectInLocation("Effect_Slam", owner, point.x, point.y, Color.white);
                    }
                    else
                    {
                        GameManager.setEffectInLocation("Effect_Smoke", owner, point.x, point.y, Color.white);
                    }
                }
                else
                {
                    GameManager.setEffectInLocation("Effect_Smoke", owner, point.x, point.y, Color.white);
                }
            }
            // The turn ends in the move's completion callback, so it follows the movement instead
            // of its start.
            owner.moveGlobal(delta, destination, () =>
            {
                ((PlayerController)owner).endTurn();
            });
        }
        else
        {
            activated = false;
        }
    }
}
