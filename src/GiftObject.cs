/*
 * Holds one gacha prize. SetSoubiStatus, called by GamblingMaster, stores the item number and
 * lights one star per rarity level. If PlayerPrefs already marks that item owned, the gift is
 * replaced by a crystal from Resources and removed. Otherwise, a ball touching the gift reports
 * its category and number to GamblingMaster.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftObject : MonoBehaviour
{

    [SerializeField]
    public int giftSoubiNumber;//0:武器、1防具,2アクセ

    [SerializeField]
    public int giftNumber;//配列番号

    [SerializeField]
    public GameObject[] starArray;

    [HideInInspector]
    public int rare_rate;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetSoubiStatus(SoubiStatus soubiStatus)
    {
        // Stored before the ownership check so an unowned gift still reports the right item when
        // hit.
        giftNumber = soubiStatus.soubiNumber;
        for(int i=0;i<starArray.Length; i++)
        {
            // With rare_rate 3 and five stars, stars 0–2 show and stars 3–4 hide.
            if(i<soubiStatus.rare_rate)
            {
                starArray[i].SetActive(true);
            }
            else
            {
                starArray[i].SetActive(false);
            }
        }

        if (giftSoubiNumber == 0)
        {
            var checkNumber = PlayerPrefs.GetInt("BuyCheck_Buki" + soubiStatus.soubiNumber, 0);

            // The default 0 means not owned, so the gift stays.
            if (checkNumber == 0)
            {
                return;
            }
            Instantiate(Resources.Load("GamblingCristal"), this.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        else if (giftSoubiNumber == 1)
        {
            var checkNumber = PlayerPrefs.GetInt("BuyCheck_Bougu" + soubiStatus.soubiNumber, 0);

            if (checkNumber == 0)
            {
                return;
            }
            Instantiate(Resources.Load("GamblingCristal"), this.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        else if (giftSoubiNumber == 2)
        {
            var checkNumber = PlayerPrefs.GetInt("BuyCheck_Akuse" + soubiStatus.soubiNumber, 0);

            if (checkNumber == 0)
            {
                return;
            }
            Instantiate(Resources.Load("GamblingCristal"), this.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Ball")
        {
            Debug.Log("ボールと接触");
            // Looked up at hit time, so the scene must contain a GamblingMaster.
            GamblingMaster gambling = FindObjectOfType<GamblingMaster>();
            gambling.HittedGift(giftSoubiNumber,giftNumber);
        }
    }
}
