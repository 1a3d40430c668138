using UnityEngine;

/// <summary>
/// Base of the objects that take one of the skin's colours; colorType says which.
/// </summary>
public class ColorObject : MonoBehaviour
{
    public ColorType colorType;

    /// <summary>
    /// Paints the object in the colour of colorType; each subclass paints itself.
    /// </summary>
    public virtual void SetColor()
    {
    }
}
