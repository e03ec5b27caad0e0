/*
 * Runs looping LeanTween effects on a UI graphic: a scale pulse, a bounce, a slow up-down drift
 * and a fade with a pause. Each loop is a pair of tweens that start each other on completion.
 * Awake captures the rest position and scale before Start starts the loops the inspector flags
 * select. Scale and bounce tween ids are tracked, so stopScale and stopBounce can cancel them and
 * snap back to rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITweenEffects : MonoBehaviour
{
	Vector3 startPosition;
	Vector3 startScale;
	public bool fadesInOut;
	public bool scales;
	public bool bouncing;
	List<int> scaleIds = new List<int>();
	List<int> bounceIds = new List<int>();
	public float rate = 1f;

	void Awake(){
		startPosition = transform.localPosition;
		startScale = transform.localScale;
		scaleIds = new List<int>();
	}

    // Start is called before the first frame update
	void Start()
	{
		if(fadesInOut){
			beginFadeInOut();
		}
		if(scales){
			beginScaleUpDown();
		}
		if(bouncing){
			beginBounceUpDown();
		}
	}

	public void beginMoveUpDown(float distance){
		RectTransform rt = gameObject.GetComponent<Graphic>().rectTransform;
		// The drift tweens aren't tracked, so neither stop method halts them.
		LeanTween.moveLocalY(rt.gameObject, startPosition.y + distance, 2f).setEaseInCubic().setOnComplete(delegate(){
			LeanTween.moveLocalY(rt.gameObject, startPosition.y - distance, 2f).setEaseOutCubic().setOnComplete(() => {
				beginMoveUpDown(distance);
			});
		});
	}

	public void beginScaleUpDown(float amount = 0.25f, float time = 0.75f){
		LTDescr scaleTween = LeanTween.scale(gameObject.GetComponent<Graphic>().rectTransform, new Vector3(startScale.x * (1 + amount), startScale.y * (1 + amount), 1f), time * rate);
		int scaleId = scaleTween.id;
		scaleIds.Add(scaleId);
		scaleTween.setOnComplete(() => {
			scaleDownUp(amount, time);
			scaleIds.Remove(scaleId);
		});
	}
	void scaleDownUp(float amount, float time){
		LTDescr scaleTween = LeanTween.scale(gameObject.GetComponent<Graphic>().rectTransform, startScale, time * rate);
		int scaleId = scaleTween.id;
		scaleIds.Add(scaleId);
		scaleTween.setOnComplete(() => {
			beginScaleUpDown(amount, time);
			scaleIds.Remove(scaleId);
		});
	}

	public void startBounce(){
		// The guard prevents a second bounce chain from running alongside the first.
		if(!bouncing){
			bouncing = true;
			beginBounceUpDown();
		}
	}

	void beginBounceUpDown(){
		Debug.Log("Updown");
		// Rises 15 units over 1 s, then drops back in 0.5 s with a bounce ease, repeating.
		LTDescr bounceTween = LeanTween.moveLocalY(gameObject, startPosition.y + 15f, 1.0f).setEaseOutCubic();
		int bounceId = bounceTween.id;
		bounceIds.Add(bounceId);
		bounceTween.setOnComplete(() => {
			bounceIds.Remove(bounceId);
			beginBounceDownUp();
		});
	}

	void beginBounceDownUp(){
		Debug.Log("Downup");
		LTDescr bounceTween = LeanTween.moveLocalY(gameObject, startPosition.y, 0.5f).setEaseOutBounce();
		int bounceId = bounceTween.id;
		bounceIds.Add(bounceId);
		bounceTween.setOnComplete(() => {
			bounceIds.Remove(bounceId);
			beginBounceUpDown();
		});
	}

	public void beginFadeInOut(float time = 1.2f){		
		LeanTween.alpha(gameObject.GetComponent<Graphic>().rectTransform, 0f, time * rate).setOnComplete(delegate() {
			StartCoroutine(TimerUtil.DelaySeconds(delegate() {
				LeanTween.alpha(gameObject.GetComponent<Graphic>().rectTransform, 0.75f, time * rate).setOnComplete(() => {
					beginFadeInOut(time);
				});
			}, (time * rate)*.2f));
		});
	}

	public void stopScale(){
		for(int i = 0; i < scaleIds.Count; i++){
			LeanTween.cancel(scaleIds[i]);
		}
		transform.localScale = startScale;
		scaleIds.Clear();
	}

	public void stopBounce(){
		bouncing = false;
		for(int i = 0; i < bounceIds.Count; i++){
			LeanTween.cancel(bounceIds[i]);
		}
		transform.localPosition = startPosition;
		bounceIds.Clear();
	}

	public void cancelCoroutines(){
		// Stops coroutines started by this component, such as the delay between fade phases.
		StopAllCoroutines();
	}

	public void shake(float damage){
		iTween.ShakePosition(gameObject, new Vector3(.2f, .2f, 0), Mathf.Clamp(.1f + damage/100, 0.1f, .4f));
	}
}
