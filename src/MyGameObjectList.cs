/*
 * Serializable record pairing a string id with an array of GameObject references.
 */
using System;
using UnityEngine;

[Serializable]
public class MyGameObjectList
{
    public string id;
    public GameObject[] value;
}
