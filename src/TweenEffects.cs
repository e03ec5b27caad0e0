/*
 * Runs looping LeanTween effects on a world object: a scale pulse whose grow and shrink tweens
 * each start the other when they finish, and a fade that drops alpha, waits, then restores it.
 * Start records the rest scale and position that the pulse and the per-frame bobbing measure from.
 * Pulse tween ids are kept so stopScale can cancel a cycle partway.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenEffects : MonoBehaviour
{
	Vector3 startScale;
	Vector3 startPosition;
	public bool fadesInOut;
	public bool rotates;
	public bool bobs;
	List<int> scaleIds = new List<int>();
	public float rate = 1f;

    // Start is called before the first frame update
	void Start()
	{
		scaleIds = new List<int>();
		startScale = transform.localScale;
		startPosition = transform.position;
		if(fadesInOut){
			beginFadeInOut();
		}
	}

	public void beginScaleUpDown(float amount = 0.25f, float time = 0.75f){
		// Example: amount 0.25 on a rest scale of 2 grows it to 2.5 over 0.75 s at rate 1; z is
		// always set to 1.
		LTDescr scaleTween = LeanTween.scale(gameObject, new Vector3(startScale.x * (1 + amount), startScale.y * (1 + amount), 1f), time * rate);
		int scaleId = scaleTween.id;
		scaleIds.Add(scaleId);
		scaleTween.setOnComplete(() => {
			scaleDownUp(amount, time);
			scaleIds.Remove(scaleId);
		});
	}
	void scaleDownUp(float amount, float time){
		LTDescr scaleTween = LeanTween.scale(gameObject, startScale, time * rate);
		int scaleId = scaleTween.id;
		scaleIds.Add(scaleId);
		scaleTween.setOnComplete(() => {
			beginScaleUpDown(amount, time);
			scaleIds.Remove(scaleId);
		});
	}
	public void beginFadeInOut(float time = 1.2f){		
		LeanTween.alpha(gameObject, 0f, time * rate).setOnComplete(delegate() {
			StartCoroutine(TimerUtil.DelaySeconds(delegate() {
				LeanTween.alpha(gameObject, 0.65f, time * rate).setOnComplete(() => {
					beginFadeInOut(time);
				});
			}, time * rate));
		});
	}

	public void stopScale(){
		for(int i = 0; i < scaleIds.Count; i++){
			LeanTween.cancel(scaleIds[i]);
		}
		scaleIds.Clear();
	}

	public void shake(float damage){
		// Shake time is 0.1 s plus damage/100, clamped to 0.1–0.4 s: damage 20 gives 0.3 s, damage
		// 50 gives 0.4 s.
		iTween.ShakePosition(gameObject, new Vector3(.2f, .2f, 0), Mathf.Clamp(.1f + damage/100, 0.1f, 0.4f));
	}

    // Update is called once per frame
    void Update()
    {
		if(rotates){
			transform.eulerAngles = new Vector3(0, 0, Time.time);
		}
		if(bobs){
			// Swings 0.33 units above and below the rest height, a full cycle about every 6.28 s.
			transform.position = new Vector3(transform.position.x, startPosition.y + 0.33f * Mathf.Cos(Time.time), transform.position.z);
		}
    }
}
