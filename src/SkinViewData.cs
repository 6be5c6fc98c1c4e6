using System;
using UnityEngine;

// A skin as the shop and the lucky wheel show it.
[Serializable]
public class SkinViewData
{
    public int Id;
    public int Price;
    public Sprite Sprite;
    public string Name;

    public string GetName()
    {
        return Name;
    }
}
