/*
 * Wraps an action in a cooldown counted in moves. useToolAbility runs the action only when
 * cooldown is exactly 0 and then restores baseCooldown; any other value shows a red floating
 * message with the moves left.
 */
using UnityEngine.Events;
using UnityEngine;

[System.Serializable]
public class ToolAbility {
    private UnityAction toolAbility;
    public int cooldown;
    public int baseCooldown;
    public string sprite;
    public string name;

    public ToolAbility(){
        this.name = string.Empty;
        this.sprite = "pixel";
        this.toolAbility = delegate(){};
        // Starts at -1 rather than 0, so an empty ability shows the wait message instead of
        // running.
        this.baseCooldown = -1;
        this.cooldown = -1;
    }

    public ToolAbility(UnityAction t, string name, int cooldown){
        toolAbility = t;
        this.name = name;
        this.sprite = name;
        this.cooldown = cooldown;
        this.baseCooldown = cooldown;
    }

    public void useToolAbility(){
        if(cooldown == 0){
            toolAbility.Invoke();
            cooldown = baseCooldown;
        }
        else{
            GameObject fl = GameManager.inst("FloatingTextWide");
            fl.transform.localPosition = Vector2.zero;
            fl.GetComponent<FloatingText>().floatUp(GameManager.terrainMap[3,3].transform.position, string.Format("{0} moves until {1} is available!", cooldown, name), Color.red, 30, 0.03f, 3f);
        }
    }

}
