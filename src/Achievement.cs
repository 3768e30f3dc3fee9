using UnityEngine;

/// <summary>
/// One achievement: its name and icon, the value that completes it (scene data), and the progress
/// recorded so far.
/// </summary>
[System.Serializable]
public class Achievement
{
    public string name;
    public Sprite icon;
    public int goal;
    public int value;
    public bool isCompleted;
}
