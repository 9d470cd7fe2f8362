/*
 * Holds the shared counters that the other scripts read and change, such as money, kills, deaths,
 * civiliansSaved and turrets. Each frame it adds income on a timer, drives the armor bar from
 * armor/armorMax, keeps searching for a Player-tagged object until it finds one, and writes the
 * turret count to turretCounter.
 */
using UnityEngine;

public class Logic_GUI:MonoBehaviour{
    public float money=100;
    public string moneyText="";
    public int income=1;
    public string incomeText="";
    public float incomeInterval=1;
    public int exp=0;
    public string expText="";
    public int kills=0;
    public string killsText="";
    public float armor=100;
    public float armorMax=100;
    public string armorText="";
    public float armorPercent;
    public GameObject armorBar;
    public int civilians=0;
    public string civiliansText="";
    public int civiliansSaved=0;
    public string civiliansSavedText="";
  public GameObject player;

  public int respawnTime=5;
  public int respawnCost=25;
  public bool isDead;
  public int deaths=0;

    
	public int turrets=0;
    public int maxTurrets=25;

    public SpriteText turretCounter;


    private float nextIncome;



  void Awake(){
    if (player == null&&GameObject.FindWithTag("Player"))
      player = GameObject.FindWithTag("Player");
  }
    void OnGUI(){}
    void Update(){
        // nextIncome starts at 0, so the first frame pays at once; with income 1 and an interval
        // of 1, money rises by 1 per second.
        if (Time.time>nextIncome){
            money=money+income;
            nextIncome=Time.time+incomeInterval;
        }
        
        // Armor of 50 out of 100 gives 0.5; armorMax must be nonzero.
        armorPercent=armor/armorMax;
        ((UIProgressBar)armorBar.GetComponent(typeof(UIProgressBar))).Value=armorPercent;




        if (player == null && GameObject.FindWithTag ("Player"))
            player = GameObject.FindWithTag ("Player");
	 
        // Shows text such as "3 / 25".
        turretCounter.Text=""+turrets+" / "+maxTurrets;
    }
}
