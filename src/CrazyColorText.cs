using UnityEngine;
using UnityEngine.UI;

public class CrazyColorText : MonoBehaviour
{
    public float changeColorTime = 0.35f;
    public Color[] colors;
    public int currentIndex;
        
    int nextIndex;
    float timer;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        timer += Time.deltaTime;

        if (timer > changeColorTime) {
            // Wraps with modulo so the cycle restarts at colour 0; an empty colors array throws.
            currentIndex = (currentIndex + 1) % (colors.Length);
            nextIndex = (currentIndex + 1) % (colors.Length);
            timer = 0;
        }
            
        // Blends toward the next colour across each interval, from 0 up to 1.
        GetComponent<Graphic>().color = Color.Lerp(colors[currentIndex], colors[nextIndex], timer / changeColorTime);
    }
}
