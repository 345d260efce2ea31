/*
 * ScriptableObject asset holding a serialized list of DataItems entries that can be edited in the
 * Inspector.
 */
using System.Collections.Generic;
using ZalvaFen.Managers;
using UnityEngine;

public class Data : ScriptableObject {
    public List<DataItems> dataItems = new List<DataItems>();
}
