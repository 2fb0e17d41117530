/*
 * ScriptableObject asset holding the enemy prefab array that EnemyListCtrl loops over to build its
 * buttons.
 */
using UnityEngine;

//エネミーのプレハブをまとめて保持するリスト
public class EnemyList : ScriptableObject
{
    [SubjectNerd.Utilities.Reorderable]
    public GameObject[] _enemyList;
}
