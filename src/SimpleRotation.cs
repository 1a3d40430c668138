/*
 * Spins the object around its z axis and, when scaleInit is set, grows it from nothing to full
 * size each time it is enabled.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    private bool end = false;
    public float degreesPerSecond = 12.0f;
    public bool scaleInit = true;

    void Update()
    {
        transform.Rotate(new Vector3(0, 0, degreesPerSecond) * Time.deltaTime);

        if(!end)
        {
            // Scale grows by 2 units per second, so 0 to 1 takes about half a second; it is then
            // clamped to exactly 1 and growth stops.
            float value = Time.deltaTime * 2;
            if (scaleInit)
            {
                transform.localScale += new Vector3(value, value, value);
                if (transform.localScale.x > 1)
                {
                    end = true;
                    transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
    }

    private void OnEnable()
    {
        end = false;
        if(scaleInit)
            transform.localScale = new Vector3(0, 0, 0);
    }
}
