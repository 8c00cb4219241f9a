/*
 * Runs a bike delivery level. Start reads the level argument, shows that level's parking spot and
 * moves the bike to the matching location. While the bike stays in a Parking trigger, a bar fills;
 * when it is full, the bike is frozen and a Boy is spawned once. Nexttarget then removes the
 * reached spot, counts the delivery, frees the bike and shows another random spot. Enemy
 * collisions drain a damage bar toward LevelFail, and Update calls LevelUp once deliveries reach
 * levelDelivery.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;
using System.Xml.Serialization;


public class GameController : MonoBehaviour
{
    public int points;
    public Image bar, damage;
    public bool reverse, back;
    public int health;
    public GameObject Boy;
    public Transform insPos;
    public static GameController ins;
    public GameObject ParkImage;
    private bool levelup;
    public GameObject[] parkings, locations;
    public int ActiveNo;
    public int PizzaDelivered;
    public bool isDelivered;
    public GameObject icon;
    public int levelDelivery;
    public static bool isParking;
    public GameObject runner;


    void Start()
    {
       

        // The first instance claims the static ins; any later one returns here and skips all
        // setup.
        if (ins == null)
        {
            ins = this;
        }
        else
            return;
      
        // The argument is one-based, so an argument of "3" selects index 2 in parkings and
        // locations.
        ActiveNo = int.Parse(MadLevelManager.MadLevel.arguments) - 1;

        parkings[ActiveNo].SetActive(true);

        this.gameObject.transform.position = locations[ActiveNo].transform.position;

        // One delivery completes the level.
        levelDelivery = 1;
    }

    void Update()
    {

        if (levelup)
        {
            ParkImage.SetActive(false);
            
        }

        // Once icon has been found, every later Update returns here, so the level-up check below
        // only runs while icon is still null; LevelUp sets gameEnd, so it runs once.
        if (icon == null)
        {
            icon = GameObject.Find("Item[Button](Clone)");
            
        }
        else
            return;

        
        if (levelDelivery == PizzaDelivered && !Popwindows.gameEnd)
            Popwindows.instance.LevelUp();
        

        

    }

    void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == "Enemy")
        {
            health = health - 100;
            // Each enemy hit removes a fifth of the bar. Float steps leave about 3e-8 after the
            // fifth, so less than half a step counts as empty.
            damage.fillAmount = damage.fillAmount - 0.2f;

            if (damage.fillAmount < 0.1f)
            {
               
                Popwindows.instance.LevelFail();
            }

        }


    }

    void OnTriggerStay(Collider col)
    {
        
        if (col.gameObject.tag == "Parking")
        {
            if (bar.fillAmount < 1)
            {
                ParkImage.SetActive(true);

            }
            else
            {
                ParkImage.SetActive(false);
            }

			bar.fillAmount = bar.fillAmount + 0.009f;

			// Unity clamps fillAmount to 0..1, so 0.009 per physics step lands exactly on 1 after
			// 112 steps inside the spot.
			if (bar.fillAmount == 1 && Popwindows.gameEnd == false)
			{
                
                gameObject.GetComponent<BikeControl>().enabled = false;
                runner.SetActive(false);

                col.gameObject.SetActive(false);
			    gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
                
			    // The levelup flag keeps repeated full-bar steps from spawning more than one Boy
			    // per spot.
			    if (!levelup) {
				    Instantiate (Boy, insPos.position, Quaternion.identity);
				    print ("Level Up");
                    
				    levelup = true;
			    }
		    } else if (Popwindows.gameEnd == true) {
			    ParkImage.SetActive (false);
		    }
        }
        else
        {
			// Staying in any trigger not tagged Parking resets the bar to empty.
			bar.fillAmount = 0;
			isParking = false;
        }

        
    }

    public void Nexttarget()
    {
        Destroy(parkings[ActiveNo]);

        Destroy(icon);
        PizzaDelivered = PizzaDelivered + 1;
        runner.SetActive(true);
        gameObject.GetComponent<BikeControl>().enabled = true;
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        // randno also updates ActiveNo, so the next Nexttarget destroys this newly shown spot.
        parkings[randno()].SetActive(true);
        

        levelup = false;
    }

    public int randno()
    {
        // The upper bound is exclusive, giving 0 to Length - 1.
        int no = UnityEngine.Random.Range(0, parkings.Length);

        if (no == ActiveNo)
        {
            // The retry sets ActiveNo itself, so the outer return still yields the new index.
            randno();
        }
        else
        {
            ActiveNo = no;
        }
        

        return ActiveNo;
    }
}
