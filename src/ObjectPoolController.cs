/*
 * Pools footprint and dead-mark objects for reuse. A Get call returns a pooled object after
 * reactivating it, or a new prefab copy when the pool is empty. The matching Collect call
 * deactivates the object, parents it under this component and stores it. Awake sets the shared
 * instance and creates the empty lists, so it must run before any Get or Collect.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points to the last controller that awoke.
    /// </summary>
    public static ObjectPoolController instance;
    public FootprintObj footprintPrefab;
    public DeadMarkObj deadMarkPrefab;
    List<FootprintObj> footprintPoolList;
    List<DeadMarkObj> deadMarkPoolList;

    private void Awake()
    {
        instance = this;
        Init();
    }

    public FootprintObj GetFootprint()
    {
        FootprintObj _tempObj = null;

        // Takes only the first pooled entry, if there is one.
        foreach (FootprintObj temp in footprintPoolList)
        {
            _tempObj = temp;
            break;
        }

        if (_tempObj != null)
        {
            footprintPoolList.Remove(_tempObj);
            _tempObj.gameObject.SetActive(true);
            return _tempObj;
        }

        // Fresh copies start with no parent and join the pool only once they are collected.
        return CreateFootprint();
    }

    public void CollectFootprint(FootprintObj footprint)
    {
        footprint.gameObject.SetActive(false);
        footprint.transform.SetParent(transform);
        footprintPoolList.Add(footprint);
    }

    public DeadMarkObj GetDeadMark()
    {
        DeadMarkObj _tempObj = null;

        foreach (DeadMarkObj temp in deadMarkPoolList)
        {
            _tempObj = temp;
            break;
        }

        if (_tempObj != null)
        {
            deadMarkPoolList.Remove(_tempObj);
            _tempObj.gameObject.SetActive(true);
            return _tempObj;
        }

        return CreateDeadMark();
    }

    public void CollectDeadMark(DeadMarkObj deadMark)
    {
        deadMark.gameObject.SetActive(false);
        deadMark.transform.SetParent(transform);
        deadMarkPoolList.Add(deadMark);
    }

    void Init()
    {
        footprintPoolList = new List<FootprintObj>();
        deadMarkPoolList = new List<DeadMarkObj>();
    }

    FootprintObj CreateFootprint()
    {
        return Instantiate(footprintPrefab);
    }

    DeadMarkObj CreateDeadMark()
    {
        return Instantiate(deadMarkPrefab);
    }
}
