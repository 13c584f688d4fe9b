/*
 * Drives a melee enemy through patrol and chase on a PolyNav agent, stepped from LateUpdate only
 * while the game is in Play. IDLE picks a random patrol point and passes straight to MOVE, and
 * MOVE walks there until a ring of raycasts sees the player. ATTACK chases NemoTransform at
 * boosted speed and rechecks sight every TargetTime seconds, while LOSTTARGET waits for sight to
 * return. Agent arrival callbacks either restart patrol or run a two-second look-around that ends
 * in IDLE. Touching the player without PowerFull kills the player.
 */
using UnityEngine;
using System.Collections;

public class Attack_melee : InitializeBase
{
    /// <summary>
    /// Ray count and cone half-width in degrees for SightTartgetFind; 40 rays put one every 9
    /// degrees, and at 360 the cone test can never skip a ray.
    /// </summary>
    float RayNum = 40;
    float erroRang = 360;
    public float length = 5f;
    public Sprite[] Normalsprite;
    public Sprite[] Attacksprite;
    public int spriteNum;
    public float TargetTime = 1.5f;
    public bool TargetOn;
    Animator Ani;
    public enum ENEMY_STATE
    {
        IDLE,
        MOVE,
        LOSTTARGET,
        ATTACK
    };
    public ENEMY_STATE ENEMY_state;
    public BoxCollider2D MoveRange;
    public Transform NemoTransform;
    Vector3 v3InitPos;
    Quaternion InitQua;
    private Transform detectedPlayerPos;
    private PolyNavAgent Nav;
    private Transform Target;
    private Vector2 EndPos;
    bool SpriteChangeOn = true;
    private float TempTime;
    private float FirstSpeed;
    /// <summary>
    /// Restores the pose captured in Awake, then resets; SetActive(true) also fires OnEnable, which
    /// runs InitSet again if the object was inactive.
    /// </summary>
    public override void InitializeStart()
    {
        gameObject.transform.position = v3InitPos;
        gameObject.transform.rotation = InitQua;
        InitSet();
        this.gameObject.SetActive(true);
    }
    void OnEnable()
    {
        InitSet();
    }
    /// <summary>
    /// FirstSpeed is the unboosted agent speed: every chase adds 1.5 to it and every reset returns
    /// to it.
    /// </summary>
    void Awake()
    {
        InitQua = gameObject.transform.rotation;
        v3InitPos = gameObject.transform.position;
        Nav = GetComponent<PolyNavAgent>();
        FirstSpeed = Nav.maxSpeed;
        Ani = GetComponent<Animator>();
    }
    /// <summary>
    /// Maps a direction to one of 16 facings counterclockwise from up (0 up, 4 left, 8 down, 12
    /// right), splitting each quadrant into steeper, exact diagonal and shallower. For example (-1,
    /// 2) has |x| &lt; |y| left-and-up, so index 1, and (3, -3) gives 10. A zero vector matches no
    /// branch and keeps the old index. The clip switch is skipped while the look-around holds
    /// SpriteChangeOn false.
    /// </summary>
    public void SpriteSet(float x, float y)     
    {
        float t_x = Mathf.Abs(x); float t_y = Mathf.Abs(y);
        if (x == 0 && y > 0)
        {
            spriteNum = 0;
        }
        else if (x < 0 && y > 0)
        {
            if (t_x < t_y)
            {
                spriteNum = 1;
            }
            else if (t_x == t_y)
            {
                spriteNum = 2;
            }
            else if (t_x > t_y)
            {
                spriteNum = 3;
            }
        }
        else if (x < 0 && y == 0)
        {
            spriteNum = 4;
        }
        else if (x < 0 && y < 0)
        {
            if (t_x > Mathf.Abs(y))
            {
                spriteNum = 5;
            }
            else if (t_x == t_y)
            {
                spriteNum = 6;
            }
            else if (t_x < t_y)
            {
                spriteNum = 7;
            }
        }
        else if (x == 0 && y < 0)
        {
            spriteNum = 8;
        }
        else if (x > 0 && y < 0)
        {
            if (t_x < t_y)
            {
                spriteNum = 9;
            }
            else if (t_x == t_y)
            {
                spriteNum = 10;
            }
            else if (t_x > t_y)
            {
                spriteNum = 11;
            }
        }
        else if (x > 0 && y == 0)
        {
            spriteNum = 12;
        }
        else if (x > 0 && y > 0)
        {
            if (t_x > t_y)
            {
                spriteNum = 13;
            }
            else if (t_x == t_y)
            {
                spriteNum = 14;
            }
            else if (t_x < t_y)
            {
                spriteNum = 15;
            }
        }
        if (SpriteChangeOn)
        {
            if (TargetOn)
            {
                Ani.Play("attacker_R_" + spriteNum);
            }
            else
            {
                Ani.Play("attacker_N_" + spriteNum);
            }
        }
    }
    public float GetRadianAngle(float angle)
    {
        return angle * Mathf.Deg2Rad;
    }
    /// <summary>
    /// IDLE lasts one frame, because EnemyIdle sets a destination and the state moves straight on
    /// to MOVE.
    /// </summary>
    void LateUpdate()       
    {
        if (Singleton<GameManager>.Instance.GS == GameState.Play)
        {
            switch (ENEMY_state)
            {
                case ENEMY_STATE.IDLE:
                    EnemyIdle();
                    ENEMY_state = ENEMY_STATE.MOVE;
                    break;
                case ENEMY_STATE.MOVE:
                    EnemyMove();
                    break;
                case ENEMY_STATE.LOSTTARGET:
                    EnemyLostTarget();
                    break;
                case ENEMY_STATE.ATTACK:
                    EnemyAttack();
                    break;
            }
        }
    }
    /// <summary>
    /// Below TargetTime the enemy chases without checking sight; once past it, one sight check
    /// either restarts the window or drops to LOSTTARGET. The move-off flag halts the agent without
    /// advancing the timer.
    /// </summary>
    void EnemyAttack()       
    {
        if (Singleton<GameManager>.Instance.PlayerAndMeleeAttackerMoveOff)
        {
            Nav.Stop();
            return;
        }
        TempTime += Time.smoothDeltaTime;
        if (TempTime < TargetTime)
        {
            Nav.SetDestination(NemoTransform.position,FindAni);
            return;
        }
        else
        {
            if (SightTartgetFind())
            {
                TempTime = 0;
                Nav.SetDestination(NemoTransform.position, FindAni);
            }
            else
            {
                ENEMY_state = ENEMY_STATE.LOSTTARGET;
                return;
            }
        }
    }
    void FindAni(bool on)       
    {
        
        // Arrival takes the 1.5 chase boost off, back to base speed; a new arrival starts the
        // look-around over instead of running a second one beside it.
        Nav.maxSpeed = FirstSpeed;
        StopCoroutine("FindAniDeley");
        StartCoroutine("FindAniDeley");
    }
    /// <summary>
    /// Plays the alert clip for the current facing, then the next index, the previous, and the
    /// original, half a second each, wrapping 15 to 0 and 0 to 15. SpriteChangeOn stays false
    /// throughout so SpriteSet cannot override these clips; at the end the enemy returns to IDLE.
    /// </summary>
    IEnumerator FindAniDeley()       
    {
        SpriteChangeOn = false;
        Ani.Play("attacker_R_" + spriteNum);
        yield return new WaitForSeconds(0.5f);
        int spriteTempNum;
        if(spriteNum==15)
        {
            spriteTempNum = 0;
        }
        else
        {
            spriteTempNum = spriteNum + 1;
        }
        Ani.Play("attacker_R_" + spriteTempNum);
        yield return new WaitForSeconds(0.5f);
        if (spriteNum == 0)
        {
            spriteTempNum = 15;
        }
        else
        {
            spriteTempNum = spriteNum- 1 ;
        }
        Ani.Play("attacker_R_" + spriteTempNum);
        yield return new WaitForSeconds(0.5f);
        Ani.Play("attacker_R_" + spriteNum);
        yield return new WaitForSeconds(0.5f);
        SpriteChangeOn = true;
        OnEnemyIdleAni();
    }
    /// <summary>
    /// Waits until the player is seen again, then re-enters ATTACK with a fresh timer and boosted
    /// speed, and clears the Animator's Find flag.
    /// </summary>
    void EnemyLostTarget()       
    {
        if (SightTartgetFind())
        {
            GetComponent<Animator>().SetBool("Find", false);
            TempTime = 0;
            Nav.SetDestination(NemoTransform.position, FindAni);
            Nav.maxSpeed = FirstSpeed + 1.5f;
            ENEMY_state = ENEMY_STATE.ATTACK;
        }
    }
    /// <summary>
    /// Shared reset: returns to IDLE, stops the look-around by name (StopCoroutine with a string
    /// only stops coroutines started by that string), faces index 0 and halts the agent at base
    /// speed.
    /// </summary>
    void InitSet()       
    {
        OnEnemyIdleAni();
        StopCoroutine("FindAniDeley");
        SpriteChangeOn = true;
        spriteNum = 0;
        Ani.Play("attacker_N_0");
        Nav.maxSpeed = FirstSpeed;
        Nav.Stop();
    }
    public void OnEnemyIdleAni()       
    {
        ENEMY_state = ENEMY_STATE.IDLE;
        TargetOn = false;
    }
    /// <summary>
    /// Patrol arrival callback; the bool is ignored and the next frame picks a new point.
    /// </summary>
    void OnEnemyIdle(bool On)
    {
        ENEMY_state = ENEMY_STATE.IDLE;
    }
    /// <summary>
    /// Rays start one interval past the facing, and the +90 makes offset 0 point along local up;
    /// only rays within erroRang degrees of that direction are cast. The Enemy layer is masked out.
    /// On each ray Hole-tagged hits are looked through, the first other non-Player hit blocks it,
    /// and a Player hit sets TargetOn and returns true at once.
    /// </summary>
    bool SightTartgetFind()
    {
        float rayInterval = 360 / RayNum;
        for (int i = 0; i < RayNum; i++)
        {
            Vector3 v3Direction;
            float Angle = i * rayInterval + rayInterval + transform.eulerAngles.z;
            {
                if (Angle > erroRang + transform.eulerAngles.z && Angle < 360 - erroRang + transform.eulerAngles.z)
                {
                    continue;
                }
            }
            v3Direction = new Vector3(Mathf.Cos(GetRadianAngle(Angle + 90)), Mathf.Sin(GetRadianAngle(Angle + 90)), 0.0f);
            int Layermask;
            Layermask = 1 << LayerMask.NameToLayer("Enemy");
            Layermask = ~Layermask;
            RaycastHit2D[] rayEnemy = Physics2D.RaycastAll(transform.position, v3Direction, length, Layermask);
            if (rayEnemy.Length == 0)
            {
                Debug.DrawLine(transform.position, transform.position + v3Direction * length, Color.white);
            }
            for (int k = 0; k < rayEnemy.Length; k++)
            {
                if (rayEnemy[k].collider.tag == "Player")
                {
                    TargetOn = true;
                    return true;
                }
                else if (rayEnemy[k].collider.tag != "Hole")
                {
                    break;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Sight is checked before the move-off flag, so a seen player still switches the enemy to
    /// ATTACK while movement is frozen.
    /// </summary>
    void EnemyMove()
    {
        if (SightTartgetFind())
        {
            TargetOn = true;
            Nav.maxSpeed = FirstSpeed + 1.5f;
            Nav.SetDestination(NemoTransform.position, FindAni);
            ENEMY_state = ENEMY_STATE.ATTACK;
            TempTime = 0;
            return;
        }
        if (Singleton<GameManager>.Instance.PlayerAndMeleeAttackerMoveOff)
        {
            Nav.Stop();
            return;
        }
        Nav.SetDestination(EndPos,OnEnemyIdle);
    }
    /// <summary>
    /// Draws points in MoveRange's box until one is at least 2 units from the previous EndPos, then
    /// rejects any inside an obstacle rectangle of localPosition plus or minus the full localScale.
    /// For example, scale (1, 2) at (0, 0) blocks x in (-1, 1) and y in (-2, 2). EndPos is
    /// overwritten before that test, so a rejected point becomes the reference for the 2-unit rule.
    /// </summary>
    void EnemyIdle()
    {
        bool re = true;
        while (re)
        {
            float NextPosX = 0, NextPosY = 0;
            do
            {
                Vector2 v2Offset = new Vector2(MoveRange.offset.x + MoveRange.transform.position.x, MoveRange.offset.y + MoveRange.transform.position.y);
                NextPosX = Random.Range(v2Offset.x - MoveRange.size.x / 2, v2Offset.x + MoveRange.size.x / 2);
                NextPosY = Random.Range(v2Offset.y - MoveRange.size.y / 2, v2Offset.y + MoveRange.size.y / 2);
            } while (Vector2.Distance(EndPos, new Vector2(NextPosX, NextPosY)) < 2);
            EndPos = new Vector2(NextPosX, NextPosY);
            bool InObstacle = false;
            for (int i = 0; i < Singleton<PolyNav2D>.Instance.navObstacles.Count; i++)
            {
                Vector2 v2center = Singleton<PolyNav2D>.Instance.navObstacles[i].gameObject.transform.localPosition;
                Vector2 v2size = Singleton<PolyNav2D>.Instance.navObstacles[i].gameObject.transform.localScale;
                if (EndPos.x > v2center.x - v2size.x && EndPos.x < v2center.x + v2size.x && EndPos.y > v2center.y - v2size.y && EndPos.y < v2center.y + v2size.y)
                {
                    InObstacle = true;
                    break;
                }
            }
            if (InObstacle == false)
            {
                re = false;
                Nav.SetDestination(EndPos, OnEnemyIdle);
            }
        }
    }     
    /// <summary>
    /// Resetting to IDLE at base speed means the next Play frame starts a new patrol.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "Player" && !GameManager.me.PowerFull)     
        {
            ENEMY_state = ENEMY_STATE.IDLE;
            Nav.maxSpeed = FirstSpeed;
            col.gameObject.GetComponent<Player>().Playerdie();
           
        }
    }
}
