/*
 * Breakable turret battery: a Bullet-tagged trigger hit swaps to the broken sprite, turns off its
 * collider and first two children, plays the damage sound, destroys the bullet and messages
 * E_tower to disable itself; InitializeStart restores all of it.
 */
using UnityEngine;

public class Battery : InitializeBase
{
    public GameObject E_tower;

    public override void InitializeStart()
    {
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        sr.sprite = Singleton<ResourceManager>.Instance.Source["Turret_battery"];
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Bullet")
        {
            SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
            sr.sprite = Singleton<ResourceManager>.Instance.Source["Turret_battery_break"];
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            SoundManager.me.DamagedBox();
            Destroy(col.gameObject);
            // The activeSelf check stops the message from going to a tower that is already
            // inactive.
            if (E_tower.activeSelf == true)
            {
                E_tower.SendMessage("DisableTower");
            }
        }
    }
}
