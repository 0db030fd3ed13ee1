/*
 * Holds an int state and a DateTime for one upgrade entry; ShopBean keeps one per upgrade key.
 */
using UnityEngine;
using System;

public class UpgradeDecorateState {

	public int state = 0;
	public DateTime upgradeTime;
}
