using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scrollers live in the scene: each one adds itself when enabled and removes itself when
/// disabled.
/// </summary>
[CreateAssetMenu(menuName = "Scroller Set")]
public class ScrollerSet : ScriptableObject
{
    public List<Scroller> Items = new List<Scroller>();

    public void Add(Scroller scroller)
    {
        if (!Items.Contains(scroller))
            Items.Add(scroller);
    }

    public void Remove(Scroller scroller)
    {
        Items.Remove(scroller);
    }
}
