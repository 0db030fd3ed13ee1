using UnityEngine;
using System;

[Serializable]
public class TaskBean
{
	public int value;
	public int needValue;
	/// <summary>
	/// Claim state for this task.
	/// </summary>
	public int state;	//0不可领取 1可领取 2已领取
}
