/*
 * Asset listing the part prefabs for each category; PartsButton searches these lists by _partsID.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartsList : ScriptableObject
{
    public List<GameObject> _bumperList;
    public List<GameObject> _bodyList;
    public List<GameObject> _shaftList;
}
