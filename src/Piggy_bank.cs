/*
 * Serializable plain record holding a piggy bank's id, ceiling, price and ispay values.
 */
using UnityEngine;
using System;

[Serializable]
public class Piggy_bank
{
	public int id;
	public int ceiling;
	public int price;
	public int ispay;
}
