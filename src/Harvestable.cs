/*
 * A resource node that the player strikes until its health runs out. Each hit rolls damage, shows
 * floating text and a shake, and checks for depletion after a short delay. A player who depletes
 * it gains harvest experience and may pass a level-scaled success roll, which leads to a weighted
 * drop. The drop is placed on the interactible map and picked up at once if auto pickup is on, and
 * then the node is destroyed. collectionChances is read by the same index as collectiblePrefabs.
 */
using UnityEngine;

public class Harvestable : Actor {

	public GameObject[] collectiblePrefabs;
	public float[] collectionChances;

	public Harvestable(){}

	void Start () {
		base.Start();
	}

	private bool harvestSuccess(PlayerController player){
		// Random.value minus 0.9 times another Random.value falls between -0.9 and 1. For example,
		// level 3 of 10 gives 0.3, which succeeds whenever that difference is at most 0.3.
		return ((float)player.harvestLevel / GameManager.maxHarvestLevel) >= Random.value - (Random.value * .9f);
	}

	public override void checkDeath(Actor a){

		if(health <= 0){

			if(a is PlayerController){
				PlayerController player = (PlayerController)a;
				player.harvestXP++;
				GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();
				player.checkHarvestLevelUp();

				if(harvestSuccess(player)){
					GameObject collectible = getCollectibleByDistribution();
					if(collectible != null){
						GameObject harvestYield = GameManager.inst(collectible.name);
						harvestYield.GetComponent<Collectible>().i = new Item(collectible.name, (int)Random.Range(1, maxHealth*2.25f), 0, string.Empty);
						GameManager.setInLocation(harvestYield, GameManager.interactibleMap, c.x, c.y);
						if(GameManager.autoPickUp){
							harvestYield.GetComponent<Collectible>().actedUpon(a);
						}
					}
				}

				GameObject.Find("Canvas").GetComponent<TopNavUIController>().updateTopNav();

			}

			MonoBehaviour.Destroy(gameObject);
		}
	}

	//Damage taken
	public void harvest(int harvestEffect, Actor a){

		health -= harvestEffect;
		GameManager.inst("FloatingText").GetComponent<FloatingText>().floatUp(transform.position, "-" + harvestEffect, Color.magenta, 30, .03f, 1.5f);
		
		//Cool wiggly effect (don't wanna activate this on death)
		Vector3 shake = health > 0 ? new Vector3(.006f,.006f,0) : new Vector3(.015f,.015f,0);
		GameManager.setEffectInLocation("Effect_Harvest", a, c.x, c.y, Color.white);
		iTween.ShakePosition(gameObject, shake, 0.2f);

		//DELAY
		StartCoroutine(TimerUtil.DelaySeconds(() => {
			checkDeath(a);
		}, 0.21f));

	}

	public override void actedUpon (Actor a)
	{
		// Integer Random.Range excludes its upper bound, so the damage is 1..harvestPower-1.
		int harvestEffect = Random.Range(1, a.harvestPower);
		harvest(harvestEffect, a);
	}

	//Check in increments; test with a value from 0 to 1
	private GameObject getCollectibleByDistribution(){
		float maxSum = 0;
		float r = Random.value;
		
		// The chances add up as a running total. For chances {0.5, 0.3}, r=0.6 fails the first at
		// 0.5 and passes the second at 0.8. An r at or above the full total returns null, so no
		// drop is placed.
		for(int i = 0; i < collectiblePrefabs.Length; i++){
			maxSum += collectionChances[i];
			if(r < maxSum){
				return collectiblePrefabs[i];
			}
		}
		
		return null;
	}

	// Update is called once per frame
	void Update () {

	}
}
