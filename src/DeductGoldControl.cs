/*
 * Floats the text "-num" up by moveY over one second, fades it over two seconds after a 0.7 s
 * delay, then destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DeductGoldControl : MonoBehaviour
{
    public Text t_num;
    public float moveY = 80;

    public void setData(int num)
    {
        t_num.text = "-" + num;
        t_num.rectTransform.DOAnchorPosY(t_num.rectTransform.anchoredPosition.y + moveY, 1);
        t_num.DOFade(0, 2).SetDelay(0.7f).OnComplete(() => { Destroy(gameObject); });
    }
}
