/*
 * Makes each listed object bob up and down. At Start it builds one ObjBlock per entry in objs,
 * taking its speed from fValues at the same index and giving it a random starting direction. Every
 * frame each block moves its own transform and reverses direction once more than three seconds
 * have passed. fValues must be at least as long as objs.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoveringObjScript : Common_Cached
{
    public GameObject[] objs;
    public float[] fValues;
    public float fDefaultValue = 0.5f;

    private List<ObjBlock> trList = new List<ObjBlock>();

    void Start()
    {
        InitList();
    }

    void InitList()
    {
        for (int i = 0; i < objs.Length; i++)
        {
            ObjBlock item = new ObjBlock();
            item.tr = objs[i].transform;

            // The integer overload of Random.Range excludes the upper bound, so this gives 0 or 1.
            // Mapping 0 to -1 gives an equal chance of starting upward or downward.
            int ranNum = UnityEngine.Random.Range(0, 2);
            if (ranNum == 0) ranNum = -1;
            item.fValues = fValues[i] * ranNum;
            item.fHoverChange = 0.0f;

            trList.Add(item);
        }
    }
    

    void Moving()
    {
        for (int i = 0; i < trList.Count; i++)
        {
            trList[i].Move();
        }
    }

    void Update()
    {
        Moving();        
    }

    public class ObjBlock
    {
        public Transform tr;
        public float fValues;
        public float fHoverChange = 0f;
        
        public void Move()
        {
            // With fValues 0.5 the object moves 150 × 0.5 = 75 local units per second, in
            // whichever direction the sign gives.
            tr.localPosition += new Vector3(0, 150 * fValues * Time.deltaTime, 0);
            fHoverChange += Time.deltaTime;

            // The timer is per block, so blocks with different speeds still all flip every three
            // seconds. Each object oscillates around its starting height.
            if (fHoverChange > 3.0f)
            {
                fHoverChange = 0f;
                fValues *= -1f;
            }
        }
    }
}
