using UnityEngine;

// Runs one single-mode stage frame by frame: the intro, then the melee enemy wandering, a bullet into
// the battery at 5 s, and the player stepping into the enemy's sight at 8 s.
Random.InitState(1);
Stage stage = new Stage();
for (int second = 1; second <= 12; second++)
{
    if (second == 5)
    {
        GameObject bullet = Stage.Make("Bullet", 6, -4);
        bullet.tag = "Bullet";
        bullet.AddComponent<BoxCollider2D>();
    }
    if (second == 8)
    {
        stage.player.transform.position = stage.enemy.transform.position + new Vector3(3, 0, 0);
    }
    Engine.Run(1);
    Vector3 at = stage.enemy.transform.position;
    System.Console.WriteLine($"{second,2} s  {GameManager.me.GS,-5}  enemy {stage.enemy.ENEMY_state,-10} at ({at.x:0.0}, {at.y:0.0})  battery {stage.battery.GetComponent<SpriteRenderer>().sprite.name}, tower {(stage.tower.activeSelf ? "on" : "off")}");
}
