/*
 * Extension reporting whether a component is T or derives from T; a null component gives false.
 */
using UnityEngine;


namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// 一个标记为T的是否是T的lei型
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            return t is T;
        }
    }
}
