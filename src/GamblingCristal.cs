/*
 * When an object tagged Ball enters its trigger, this plays sound effect 15, adds one crystal
 * through ShopManager, raises the saved "Clistal" count by one and destroys itself.
 */
using UnityEngine;
using Soomla.Store.Example;

public class GamblingCristal : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Ball")
        {
            SoundManager.Instance.PlaySE(15);
            ShopManager.AddCristal(1);
            int cristalCount = PlayerPrefs.GetInt("Clistal", 0);
            PlayerPrefs.SetInt("Clistal", cristalCount + 1);

            Destroy(this.gameObject);
        }
    }
}
