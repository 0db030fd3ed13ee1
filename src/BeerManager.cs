/*
 * After base drinks setup, each image with index below useNum[lv] gets the sprite for the current
 * lv.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeerManager : DrinksManager
{
	public Image[] img_list;

	public Sprite[] spx_list;

	public override void Start()
	{
		base.Start();
		for (int i = 0; i < img_list.Length; i++)
		{
			if (data.useNum[lv] > i)
			{
				img_list[i].sprite = spx_list[lv];
			}
		}
	}
}
