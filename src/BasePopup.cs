/*
 * Each popup scales its child named "Box" in and out, and all shown popups sit on a static stack.
 * Show activates the object and starts a countdown from duration, and Update pulses the box while
 * it runs. When the countdown ends, Update either holds the box at full scale or, after Close,
 * deactivates the object. Close clears both button events and removes the popup from the stack,
 * and ClosePopup closes the topmost popup that is still visible.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 팝업 베이스
/// </summary>
public class BasePopup : MonoBehaviour
{
    #region Delegate + Property
    public delegate void EventHandler();

    public bool Visible
    {
        get { return show; }
        private set { }
    }

    public event EventHandler onOK;
    public event EventHandler onCancel;

    /// <summary>
    /// Entries are in Show order, so the last entry is treated as the topmost popup.
    /// </summary>
    private static List<BasePopup> list = new List<BasePopup>();
    #endregion

    protected Transform tm = null;
    protected Transform box;
    protected float time = 0.0f;
    protected bool show = false;
    protected bool animate = true;
    protected float duration = 0.15f;
    protected float scale = 1.0f;

    protected virtual void Awake()
    {
        tm = transform;
        box = tm.Find("Box");

        if (box != null)
            box.localScale = Vector3.one * 0.01f;

        Vector3 localPos = tm.localPosition;

        localPos.x = 0;
        tm.localPosition = localPos;
    }

    protected virtual void Start()
    {
        gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        if (animate)
        {
            if (time > 0f)
            {
                // The pulse factor is 1 + sin(pi·time/duration)·0.05, which is 1 at the start and
                // end and peaks at 1.05 halfway, e.g. at time 0.075 of 0.15.
                box.localScale = Vector3.one * scale * (1f + Mathf.Sin(Mathf.PI * time / duration) * 0.05f);

                // 게임 상에서 팝업창을 띄운 후 시간이 멈추기 때문에 강제적으로 빼준다
                time -= Time.deltaTime;

                // Exactly zero would match neither branch and stall the popup, so it is pushed
                // below zero to reach the finishing step.
                if (time == 0f)
                    time = -1f;

            }
            else if (time < 0f)
            {
                if (show == true)
                {
                    box.localScale = Vector3.one * scale;
                    time = 0f;
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (show == true)
            {
                box.localScale = Vector3.one * scale;
                time = 0f;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    protected virtual void Close()
    {
        // Reusing the countdown lets a closing popup play the same pulse before Update deactivates
        // it.
        time = duration;
        show = false;

        onOK = null;
        onCancel = null;

        list.Remove(this);
    }

    public virtual void OnBtnOK()
    {
        // The handler is copied first because Close nulls the event.
        EventHandler okEvent = onOK;

        Close();

        if (okEvent != null)
            okEvent();
    }

    public virtual void OnBtnCancel()
    {
        EventHandler cancelEvent = onCancel;

        Close();

        if (cancelEvent != null)
            cancelEvent();
    }

    protected virtual void OnBtnClose()
    {
        Close();
    }

    public virtual void Show()
    {
        time = duration;
        show = true;
        gameObject.SetActive(true);
        box.localScale = Vector3.one * scale;

        list.Add(this);
    }

    public static bool ClosePopup()
    {
        if (list.Count > 0)
        {
            // 나가지면서 스스로 팝업 리스트에서 자신을 삭제하기 때문에 for를 쓰면 동기화 문제가 생길 수 있음
            int i = list.Count - 1;

            // Hidden entries are dropped from the top until a visible one is found, and the method
            // returns false if none remain.
            while (i >= 0 && list[i].Visible == false)
                list.RemoveAt(i--);

            if (i >= 0)
            {
                list[i].Close();
                return true;
            }
        }
        return false;
    }
}
