/*
 * Asset holding the weighted drop tables for the three part categories, plus Choose, which picks
 * an index by weight.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaList : ScriptableObject
{
    [System.Serializable]
    public struct GachaParts
    {
        public GameObject _parts;
        public float _dropRate;
    }

    public List<GachaParts> _bumperList;
    public List<GachaParts> _bodyList;
    public List<GachaParts> _shaftList;

    //重み付けでガチャ結果を決めるメソッド
    public float Choose(List<GachaParts> probs)
    {
        float total = 0;

        for (int i = 0; i < probs.Count; i++)
        {
            total += probs[i]._dropRate; //重みの合計を求めておく
        }

        //0.0f～totalのいずれかの値を返す
        float randomPoint = Random.value * total;

        //for文を回してランダムに求めた値が率を下回るかの判定
        for (int i = 0; i < probs.Count; i++)
        {
            // Each weight is subtracted in turn until the point falls inside one. E.g. weights 1
            // and 3 with a roll of 2.5: 2.5 ≥ 1 leaves 1.5, and 1.5 < 3 returns 1. A roll equal to
            // the total falls through to the last index, and an empty list returns -1.
            if (randomPoint < probs[i]._dropRate)
            {
                return i;
            }
            else
            {
                //下回ってない場合、率の値から余剰分を引いて次の判定に進む
                randomPoint -= probs[i]._dropRate;
            }
        }

        //上のような更新を続けて、最終的に引っかからずにfor文から抜けきったらここに入り、List内の最後のインデックスを返す
        return probs.Count - 1;
    }
}
