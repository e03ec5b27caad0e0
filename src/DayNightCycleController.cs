/*
 * Tints an Image through a looping list of colors. It blends each pair over 20 seconds, then holds
 * the reached color for 15 seconds before the next step.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNightCycleController : MonoBehaviour
{
    public Color[] colors;
    private float changeColorTime = 20;
    public int currentIndex;

    int nextIndex;
    float timer;
    bool paused;
    
    // Start is called before the first frame update
    private void Start()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        nextIndex = (currentIndex + 1) % (colors.Length);
    }

    // Update is called once per frame
    private void Update()
    {
        if (!paused) {
            timer += Time.deltaTime;

            // Color.Lerp clamps its factor, so the frame past 20 seconds draws the full target
            // color. Pausing then stops Update until the coroutine advances both indices.
            if (timer > changeColorTime) {
                paused = true;
                StartCoroutine(TimerUtil.DelaySeconds(() => {
                    paused = false; 
                    currentIndex = (currentIndex + 1) % (colors.Length);
                    nextIndex = (currentIndex + 1) % (colors.Length);
                    timer = 0;
                }, 15));
            }

            GetComponent<Image>().color = Color.Lerp(colors[currentIndex], colors[nextIndex], timer / changeColorTime);
        }        
    }
}
