/*
 * Builds stat buffs and one-shot blessing or curse effects and applies them to actors. A buff
 * either changes the owner's stats at once or, when temporary, is added to the owner's buffs list,
 * and its turn and floor counters are counted down through updateTemporaryBuff. The static
 * UnityAction fields are immediate effects that act on the shared GameManager state and the
 * player. When an effect has nothing to act on, it runs a random entry from
 * BlessingCurseUIController.goodBuffImmediate or badBuffImmediate instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/*
 * Responsible for: Allowing a character to have a temporary buff, or to apply a buff that wears off on changing levels (handled in PlayerController)
 */
 
[Serializable]
public class Buff {
	/// <summary>
	/// When true, applyBuff only adds this buff to the owner's buffs list; when false, it changes
	/// the owner's stats immediately.
	/// </summary>
	public bool isTemporary;
	
	/// <summary>
	/// Picks the floating text colour (green or red) here and the good or bad icon in the buff
	/// panel.
	/// </summary>
	public bool isGood; 
	
	/// <summary>
	/// Countdown counters lowered by updateTemporaryBuff; ToString shows them only for temporary
	/// buffs and only while positive.
	/// </summary>
	public int turns, floors;
	
	/// <summary>
	/// Signed deltas, so negative values act as a curse; applyBuff floors gold and harvest power at
	/// zero and caps health at maxHealth.
	/// </summary>
	public int gold, attack, defense, accuracy, maxhealth, health, harvestPower;
	
	public string name;
	
	/// <summary>
	/// Every stat defaults to zero, so callers set only what they need, but the order matters when
	/// passing positionally: Charmer's (true, 0, 0, 0, 0, 0, 0, 50, 50, 0, ...) sets harvestPower
	/// 50 and turns 50.
	/// </summary>
	public Buff(bool temp, int gold = 0, int attack = 0, int defense = 0, int accuracy = 0, int maxhealth = 0, int health = 0, int harvestPower = 0, int turns = 0, int floors = 0, string name = "Buff", bool isGood = true){
		this.name = name;
		isTemporary = temp;
		this.gold = gold;
		this.attack = attack;
		this.defense = defense;
		this.accuracy = accuracy;
		this.maxhealth = maxhealth;
		this.health = health;
		this.harvestPower = harvestPower;
		this.turns = turns;
		this.floors = floors;
		this.isGood = isGood;

		
	}

	/*
	 * Do something to the owner
	 * If not temporary apply all status changes to owner host. You can't take them away (e.g. curse loses 50 gold), but it does nothing if u have 0 gold when you pick it up. etc. 
	 * Or if you have 7 health out of 10 health and pick up a max health 3 buff, you'll go to 7 out of 13 health so its a percentage thing. 
	 * If temporary only some things are changed (brain harvesting, speed, sight, etc. Turns handled in game manager) 
	 */ 
	public void applyBuff(Actor owner){
		// Permanent buff: the changes below are made once, and nothing in this class undoes them
		// later.
		if (!isTemporary){
			// A curse of -50 gold on an owner with 30 gold leaves 0, not -20.
			owner.gold = Mathf.Max(0, owner.gold + gold);
			owner.health = Mathf.Min(owner.maxHealth, owner.health = owner.health + health);
			
			owner.harvestPower = Mathf.Max(0, owner.harvestPower + harvestPower);

			// For the player the base stats are changed, and setStats below recomputes the derived
			// values from them.
			if (owner is PlayerController){
				PlayerController player = (PlayerController) owner;
				player.baseAtk += attack;
				player.baseDef += defense;
				player.baseAcc += accuracy;
				// The ratio is taken before max HP changes, so health keeps its fraction: 7 of 10
				// with +3 gives a ratio of 0.7, a new max of 13 and health (int)9.1 = 9.
				float ratio = (float) player.health / player.baseMaxHP;
				player.baseMaxHP += maxhealth;
				player.health = (int) (player.baseMaxHP * ratio);

				player.baseHarvestPower = Mathf.Max(0, player.baseHarvestPower + harvestPower);
			}
			else {
				
				// Any other actor has its live stats changed directly, and its health is not
				// rescaled to the new maximum.
				owner.atk += attack;
				owner.def += defense;
				owner.acc += accuracy;

				owner.maxHealth += maxhealth;
			}
		}
		else {
			//Do until you reach buff, or reach new level (handled in player); 	
			owner.buffs.Add(this);
		}
		// Runs for both kinds of buff, so a temporary buff's list entry reaches the player's stats
		// and the top bar straight away.
		if (owner is PlayerController){
			PlayerController p = (PlayerController) owner;
			p.setStats();
			GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
		}
		// The text comes from ToString, so a buff with all stats zero floats up an empty string.
		GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(owner.transform.position, this.ToString(), isGood ? Color.green : Color.red, 30, .03f, 3f);
	}
	
	//This is archaic, but works. 
	public override string ToString(){
		// Each nonzero stat adds "<value> <label> " in a fixed order, and the duration is appended
		// only for temporary buffs. For example, harvestPower 50 with turns 50 gives "50 Harvest
		// Power  for 50 Turns", with two spaces because the stat part already ends in one.
		return $"{((gold == 0) ? string.Empty : $"{gold} Gold ")}{((attack == 0 ) ? string.Empty : $"{attack} Attack ")}{((defense == 0) ? string.Empty : $"{defense} Defense ")}{((accuracy == 0) ? string.Empty : $"{accuracy} Accuracy ")}{((maxhealth == 0) ? string.Empty : $"{maxhealth} Max HP ")}{((harvestPower == 0) ? string.Empty : $"{harvestPower} Harvest Power ")}{((health == 0) ? string.Empty : $"{health} health ")}{((isTemporary) ? ((turns > 0) ? $" for {turns} Turns" : string.Empty) + ((floors > 0) ? $" for {floors} Floors" : string.Empty) : string.Empty)}";
	}

	/// <summary>
	/// Positive arguments count down; the fields are not clamped, so they can go below zero.
	/// </summary>
	public void updateTemporaryBuff(int changeFloor = 0, int changeTurn = 0){
		floors -= changeFloor;
		turns -= changeTurn;
	}
	

	//Immediate action things. 

	public static UnityAction harvestAll = () => {
		// Outside a battle zone nothing is scanned, and a random good immediate effect runs
		// instead.
		GameObject[,] interactibles = GameManager.interactibleMap;
		if (GameManager.isBattleZone){
			bool used = false;
			for (int i = 0; i < GameManager.width; i++){
				for (int j = 0; j < GameManager.height; j++){
					GameObject curr = interactibles[i,j];
					// Power 999 is passed so every harvestable on the map is taken in one go,
					// credited to the player.
					if (curr != null && curr.GetComponent<Harvestable>() != null){
						
						curr.GetComponent<Harvestable>().harvest(999, GameManager.player.GetComponent<PlayerController>());
						used = true;
					}
				}
			}
			// This shows even when nothing was harvested; the fallback effect below then shows its
			// own text as well.
			GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Harvest All", Color.green, 30, .03f, 3f);	
			if (!used){
				BlessingCurseUIController.goodBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.goodBuffImmediate.Length)]();
			}
		} 
		else {
			BlessingCurseUIController.goodBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.goodBuffImmediate.Length)]();
		}
	};
	
	public static UnityAction killAllMonsters = () => {
		if (GameManager.isBattleZone){
			
    		// Used only to test whether any enemy exists; the kill loop below reads entityList
    		// directly.
    		var enemies = GameManager.entityList.Where(entity => entity.GetComponent<AIEnemyController>() != null).ToArray();

			//if there are any AI enemies
		    if (enemies.Length > 0)
		    {

		    for(int i = 0;i < GameManager.entityList.Count; i++)
		        {
		            GameObject monster = GameManager.entityList[i];
		            if(monster.GetComponent<AIEnemyController>() != null)
		            {
		            // Deals 999 damage to every entity that has an AIEnemyController, credited to
		            // the player.
		            monster.GetComponent<AIEnemyController>().takeDamage(999, GameManager.player.GetComponent<PlayerController>());
		            }
		        }
				GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Kill Monster", Color.green, 30, .03f, 3f);	
			} else {
				BlessingCurseUIController.goodBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.goodBuffImmediate.Length)]();
			}
		} 
		else {
			BlessingCurseUIController.goodBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.goodBuffImmediate.Length)]();
		}

	};

	public static UnityAction randomEquip = () => {
		// UnityEngine.Random.Range with ints excludes the upper bound, so each of the seven names
		// can be chosen.
		string[] equips = {"Thick Wood Club", "Oak Hammer", "Stone Dagger", "Stone Machete", "Copper Sword", "Rapier", "Steel Longsword"};
		int rand = UnityEngine.Random.Range(0, equips.Length);
		GameManager.player.GetComponent<PlayerController>().addToInventory(CraftManager.getItemByName(equips[rand]));
		GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Got " + equips[rand], Color.green, 30, .03f, 3f);	
	};

	public static UnityAction randomItem = () => {
		string[] items = {"Faerie Vigor", "Heal Pad", "Hot Bomb", "Teleportation Gyro", "Vivacious Salve", "Health Salad"};
		int rand = UnityEngine.Random.Range(0, items.Length);
		Item i = CraftManager.getItemByName(items[rand]);
		// The integer Range gives a stack of 5 to 9, never 10.
		i.amount = UnityEngine.Random.Range(5, 10);
		GameManager.player.GetComponent<PlayerController>().addToInventory(i);
		GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Got " + i.amount + " " + i.itemName, Color.green, 30, .03f, 3f);
	};

	public static UnityAction harvestLevelUp = () => {
		PlayerController player = GameManager.player.GetComponent<PlayerController>();
		// Filling the XP bar to its maximum before checkHarvestLevelUp forces exactly the level-up
		// check to pass.
		player.harvestXP = player.maxHarvestXP;
		player.checkHarvestLevelUp();
	};

	public static UnityAction doubleItem = () => {
		PlayerController player = GameManager.player.GetComponent<PlayerController>();
		// The index is drawn before the emptiness check but is used only when the inventory has
		// items.
		int rand = UnityEngine.Random.Range(0, player.inventory.Count);
		if (player.inventory.Count > 0){
			Item i = player.inventory[rand];
			// Changes the chosen inventory item in place, so a stack of 3 becomes 6.
			i.amount *= 2;
			GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Doubled " + player.inventory[rand], Color.green, 30, .03f, 3f);
			GameObject.Find("Canvas").GetComponent<UICanvasController>().updateAll();
		} else {
			BlessingCurseUIController.goodBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.goodBuffImmediate.Length)]();
		}
	};

	
	public static UnityAction loseRandomItem = () => {
		PlayerController player = GameManager.player.GetComponent<PlayerController>();
		int rand = UnityEngine.Random.Range(0, player.inventory.Count);
		if (player.inventory.Count > 0){
			Item i = player.inventory[rand];
			// Passes the item's full amount, so the whole stack is removed, not a single unit.
			player.removeFromInventory(new KeyValuePair<string, int> (i.itemName, i.amount));
			GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Lost " + i.itemName, Color.red, 30, .03f, 3f);
			GameObject.Find("Canvas").GetComponent<UICanvasController>().updateAll();
		} else {
			BlessingCurseUIController.badBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.badBuffImmediate.Length)]();
		}
	};

	public static UnityAction weaponBreak = () => {
		PlayerController player = GameManager.player.GetComponent<PlayerController>();
		if (player.weapon != null){
			// The weapon's name is read before destroyWeapon runs.
			GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Destroyed " + player.weapon.itemName, Color.red, 30, .03f, 3f);
			player.destroyWeapon();
		} else {
			BlessingCurseUIController.badBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.badBuffImmediate.Length)]();
		}
	};

	
	public static UnityAction monsterSpawn = () => {
		if (GameManager.isBattleZone){
			string monster = LevelGenerator.monsters[GameManager.currentLevel][UnityEngine.Random.Range(0, LevelGenerator.monsters[GameManager.currentLevel].Length - 1)];
    		GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(GameManager.player.transform.position, "Spawned " + monster, Color.red, 30, .03f, 3f);
			// Two copies of the same chosen monster are spawned.
			GameManager.generateNewAIActor(monster);	
			GameManager.generateNewAIActor(monster);	
		} else {
			BlessingCurseUIController.badBuffImmediate[UnityEngine.Random.Range(0, BlessingCurseUIController.badBuffImmediate.Length)]();
		}
	} ;

}
