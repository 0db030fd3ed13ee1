/*
 * Generic wrapper whose single root field holds an array of T.
 */
using UnityEngine;

public class Root<T>
{
	public T[] root;
}
