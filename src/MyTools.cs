using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text table helpers and number count-up tweens for labels.
/// </summary>
public class MyTools
{
    /// <summary>
    /// The text of the TextAsset at path under Resources (no extension).
    /// </summary>
    public static string loadTxt(string path)
    {
        return Resources.Load<TextAsset>(path).text;
    }

    /// <summary>
    /// The lines of a table, without '\r' and without empty lines.
    /// </summary>
    public static string[] splitTxt(string text)
    {
        return text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Counts the label from "from" to "to" with strRight after the number. The tween's target is
    /// the label, so t.DOKill() stops it; it ends on exactly to + strRight.
    /// </summary>
    public static void DOTweenTextNumber(Text t, int from, int to, float duration, string strRight, Ease ease)
    {
        DOTweenTextNumberDelay_StrRight(t, from, to, duration, 0, strRight, ease);
    }

    public static void DOTweenTextNumberDelay(Text t, int from, int to, float duration, float delay)
    {
        DOTween.To(() => from, v => t.text = v + "", to, duration).SetDelay(delay).SetTarget(t)
            .OnComplete(() => t.text = to + "");
    }

    public static void DOTweenTextNumberDelay_StrRight(Text t, int from, int to, float duration, float delay, string strRight, Ease ease)
    {
        DOTween.To(() => from, v => t.text = v + strRight, to, duration).SetDelay(delay).SetEase(ease).SetTarget(t)
            .OnComplete(() => t.text = to + strRight);
    }
}
