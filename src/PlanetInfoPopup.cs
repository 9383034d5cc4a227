/*
 * Shows a planet's conquest progress, using the rabbit count stored for that planet in UserData.
 * On the first visit it marks the planet as visited and opens NewPlanetPopup on top of this popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class PlanetInfoPopup : BasePopup
{
    public static PlanetInfoPopup Instance { get; private set; }

    public Image imgPlanet;
    public Text txtName;
    public Text txtRate;
    public Text txtReward;
    public Slider barConquer;
    public Text txtConquer;
    public Text txtIncome;
    public Text txtToConquer;
    public Text txtRabbits;
    public Text txtTotalIncome;

    private PlanetData.Data planet;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    public void Show( PlanetData.Data planet )
    {
        this.planet = planet;

        double rabbit = UserData.Current.PlanetRabbit[this.planet.index];

        this.imgPlanet.sprite = SpriteManager.Instance[ "planet_" + planet.index.ToString("00") ];
        // A planet with no rabbits is shown as a black silhouette.
        this.imgPlanet.color = rabbit > 0 ? Color.white : Color.black;
        this.txtName.text = this.planet.name;
        // The percentage is clamped, so 150 of 100 rabbits shows 100% while the count text shows
        // 150/100.
        this.txtRate.text = string.Format( "{0:P0}", Mathf.Clamp01((float)(rabbit/this.planet.conquer)) );
        this.txtReward.text = string.Format( "x {0:N0}", this.planet.conquerReward );
        this.barConquer.maxValue = (float)this.planet.conquer;
        this.barConquer.value =(float)rabbit;
        this.txtConquer.text = string.Format( "{0:N0}/{1:N0}", rabbit, this.planet.conquer );
        this.txtIncome.text = this.planet.reward.ToString("N0");
        this.txtToConquer.text = this.planet.conquer.ToString("N0");
        this.txtRabbits.text = rabbit.ToString("N0");
        // Total income is the per-rabbit reward times the rabbit count; 5 per rabbit with 20
        // rabbits shows 100.
        this.txtTotalIncome.text = (this.planet.reward*rabbit).ToString("N0");

        Show();

        //첫 방문이면 팝업 띄우기
        if( !UserData.Current.PlanetVisit[this.planet.index] ) {
            UserData.Current.PlanetVisit[this.planet.index] = true;
            NewPlanetPopup.Instance.Show( this.planet );

            // The first visit to any planet sets the TUTORIAL_MARS flag.
            if( !UserData.Current.Tutorials[UserData.TUTORIAL_MARS] ) {
                UserData.Current.Tutorials[UserData.TUTORIAL_MARS] = true;
            }
        }
    }

    protected override void Close()
    {
        base.Close();
    }
}
