/*
 * Popup with no behaviour beyond its base; it registers itself as the static Instance in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPopup : BasePopup
{
    public static HelpPopup Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }
}
