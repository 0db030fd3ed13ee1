using System;

/// <summary>
/// Serializable so that Unity saves it and shows it in the inspector; id names the set.
/// </summary>
[Serializable]
public class MyIntList
{
    public string id;
    public int[] value;
}
