/*
 * Lists each configured Google Docs sheet as a pooled UIDevItem, and OnBtnItem fetches public
 * sheet data for the chosen index. The pool is obtained in Start, so RefreshItems must not run
 * before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.GoogleDoc;

public class LoadDocsPopup : BasePopup
{
    public GameObject prefab;
    public Transform tmGrid;

    private FastPool pool;

    public static LoadDocsPopup Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        this.pool = FastPoolManager.GetPool( this.prefab, true );

        this.RefreshItems();
    }

    private void RefreshItems()
    {
        int count = this.tmGrid.childCount;
        for( int f=0; f<count; ++f ) {
            this.pool.FastDestroy( this.tmGrid.GetChild(f) );
        }

        count = SA.GoogleDoc.Settings.Instance.docs.Count;
        for( int f=0; f<count; ++f ) {
            GameObject go = this.pool.FastInstantiate( this.tmGrid );
            UIDevItem devItem = go.GetComponent<UIDevItem>();
            // The loop index given to each item is the same index into docs that OnBtnItem uses.
            devItem.Init( SA.GoogleDoc.Settings.Instance.docs[f].name, f, UIDevItem.eType.Docs );
        }
    }

    public void OnBtnItem( int index )
    {
        Reader.RetivePublicSheetData( SA.GoogleDoc.Settings.Instance.docs[index], true );
    }
}
