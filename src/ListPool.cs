using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

	/// <summary>
	/// List pool.
	/// </summary>
	internal static class ListPool<T>
	{
		/// <summary>
		/// 对象池
		/// </summary>
		private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());
		
		/// <summary>
		/// 获取
		/// </summary>
		public static List<T> Get()
		{
			return s_ListPool.Get();
		}

		/// <summary>
		/// 释放
		/// </summary>
		public static void Release(List<T> toRelease)
		{
			// The pool clears the list on release, so the caller must not keep using it
			// afterwards.
			s_ListPool.Release(toRelease);
		}

	}
