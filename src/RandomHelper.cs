/*
 * Random picks built on UnityEngine.Random: one element from an array or list, a percentage or
 * fraction roll, and a weighted index choice.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class RandomHelper
{
    // 랜덤으로 값 하나 때림
    public static int SelectRandom(params int[] _list)
    {
        int wayIdx = Random.Range(0, _list.Length);
        return _list[wayIdx];
    }

    // 랜덤으로 값 하나 때림
    public static int ListRandom(List<int> _list)
    {
        int wayIdx = Random.Range(0, _list.Count);
        return _list[wayIdx];
    }

    public static bool IsDiceHandred(int _value)
    {
        // Gives 1 to 100, so a _value of 30 succeeds 30 times in 100. A value of 0 never succeeds,
        // and 100 or more always does.
        int rand = Random.Range(0, 100) + 1;
        if (rand <= _value)
        {
            return true;
        }
        return false;
    }

    public static bool IsDiceHandred(float _value)
    {
        float rand = Random.Range(0.0f, 1.0f);
        if (rand <= _value)
        {
            return true;
        }
        return false;
    }

    // 확룰의 총합, 갯수
    public static int RandomLevel(List<int> _probilityList)
    {
        // 총합
        int sizeSum = 0;
        for (int i = 0; i < _probilityList.Count; i++)
        {
            sizeSum += _probilityList[i];
        }

        // 범위 지정
        int range = Random.Range(0, sizeSum * 10000);
        float rangeFloat = range * 0.0001f;

        float startSize = 0;
        float maxSize = 0;
        // Walks consecutive bands of width equal to each weight. A draw of 35.5 falls in the band
        // 20 to 50 and returns 1, and zero weights are never chosen.
        for (int i = 0; i < _probilityList.Count; i++)
        {
            maxSize += _probilityList[i];
            if (startSize <= rangeFloat && rangeFloat < maxSize)
            {
                return i;
            }
            startSize += _probilityList[i];
        }
        return 0;
    }
}
