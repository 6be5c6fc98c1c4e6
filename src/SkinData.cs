/*
 * A skin's id, as kept in the list Data.Skins.
 */
using System;

[Serializable]
public class SkinData
{
    public int Id;
}
