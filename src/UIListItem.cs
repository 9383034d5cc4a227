/*
 * UpdateData records the row index and then calls Init, whose Initialized guard lets it run once
 * per item. Refresh, CheckNew and Update are empty hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public abstract class UIListItem : MonoBehaviour
{
    public int Index { get; private set; }
    public bool Initialized { get; private set; }

    public virtual void Init()
    {
        if (Initialized == true) return;

        Initialized = true;
    }

    public virtual void UpdateData(int index)
    {
        Index = index;
        Init();
    }

    public virtual void Refresh() { }
    public virtual bool CheckNew() { return false; }
    protected virtual void Update()
    {
    }
}
