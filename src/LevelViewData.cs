using System;

// A level as level select shows it, and the scene that plays it.
[Serializable]
public class LevelViewData
{
    public int Id;
    public string Text;
    public string Scene;
}
