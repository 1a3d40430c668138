/*
 * Destroys the whole enclosing Canvas object, closing the dialog this sits in.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyOnClick : MonoBehaviour
{
    public void Close()
    {
        Destroy(GetComponentInParent<Canvas>().gameObject);
    }
}
