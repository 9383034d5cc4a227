/*
 * Plays an arrival sequence for a planet. Show(data) fills the rocket, the planet images and the
 * name, shows panel[0] and plays the Animator's "start" state. Result stops the animator and
 * switches to panel[1]. OnBtnScreenshot captures the screen minus a band at the bottom and passes
 * it to SharePopup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using SoldeFen;

public class NewPlanetPopup : BasePopup
{
    public static NewPlanetPopup Instance { get; private set; }

    [SerializeField] public Image imgRocket;
    [SerializeField] public Image[] imgPlanet;
    [SerializeField] public Text txtName;
    [SerializeField] public GameObject[] panel;
    [SerializeField] public Animator animator;
    [SerializeField] public GameObject btnSkip;

    private PlanetData.Data data;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        this.animate = false;
        // Replaces the serialized animator with the one on this GameObject.
        this.animator = this.GetComponent<Animator>();
    }

    public void Show( PlanetData.Data data )
    {
        this.data = data;
        this.imgPlanet[0].sprite = imgPlanet[1].sprite = this.data.image;
        this.imgRocket.sprite = this.data.rocket;
        this.imgRocket.SetNativeSize();
        this.txtName.text = this.data.name;

        this.panel[0].SetActive( true );
        this.panel[1].SetActive( false );

        this.animator.enabled = true;
        this.animator.Play( "start" );

        // The skip button is hidden for the planet with index 1.
        this.btnSkip.SetActive( data.index != 1 );

        this.Show();

        SoundManager.Instance.Play( "spaceship" );
    }

    public void Result()
    {
        this.animator.enabled = false;
        this.panel[0].SetActive( false );
        this.panel[1].SetActive( true );

        SoundManager.Instance.Play("levelup");
    }

    public void OnBtnScreenshot()
    {
        this.StartCoroutine( ShareScreenshot() );
    }

    private IEnumerator ShareScreenshot()
    {
        // Pixels can be read only once rendering for the frame has finished, hence the wait.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        // The band scales from a 1280-pixel reference height: at 1920 pixels high it is 375, and
        // ReadPixels takes the area above it.
        var offset = 250f*height/1280;

        Texture2D tex = new Texture2D(width, height-(int)offset, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, offset, width, height-offset), 0, 0);
        tex.Apply();

        SharePopup.Instance.Show( tex, GoogleDocsLocalization.Instance.Get("popup_share_desc_new_planet"), SharePopup.ePlace.Main );
    }
}
