/*
 * Shows a message in a UI text and destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsControl : MonoBehaviour
{
	public Text t_infor;

	public void setText(string str)
	{
		t_infor.text = str;
	}

	public void destroy()
	{
		Destroy(gameObject);
	}
}
