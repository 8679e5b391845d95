/*
 * Drives one enemy in a 2D platformer built on Prime31's CharacterController2D and tk2d sprites.
 * Each frame, Update reads the run window from MainScene and activates the enemy only while its
 * local x lies between the two anchors. It then moves the enemy through EnemyStartRun and turns it
 * around when the ledge or brick linecasts call for it. The TypeEnemy value decides which
 * behaviour coroutines start, once, the first time the enemy enters the window. Death comes
 * through EnemyDie or EnemyDie_TriggerHead; both set enemyDie, which every loop checks, and start
 * EnemyStartDestroy to deactivate the object 1.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using PathologicalGames;


public class EnemyController : MonoBehaviour
{

    /// <summary>
    /// Selects the movement branch in EnemyStartRun, the coroutines Update starts on first
    /// activation, and the routine EnemyDie dispatches to.
    /// </summary>
    public TypeEnemy typeEnemy;
    /// <summary>
    /// When true, Update probes downward just ahead of the enemy each frame and reverses it when no
    /// ground is found, so it turns around at ledges instead of walking off.
    /// </summary>
    public bool enemyCanDoiHuong;
    /// <summary>
    /// When true, leaving the anchor window does not clear startRun, so an enemy that has started
    /// keeps moving off-screen.
    /// </summary>
    public bool enemy_Ko_StopRun;


    /// <summary>
    /// Must stay negative: EnemyStartRun uses -gravity inside Mathf.Sqrt for the Enemy3 jump, and a
    /// negative argument there yields NaN.
    /// </summary>
    public float gravity = -25f;
    /// <summary>
    /// Target horizontal speed is normalizedHorizontalSpeed * runSpeed, so the default -0.12 * 6.8
    /// gives -0.816 units per second; Enemy2Die raises it to 32 for a kicked shell.
    /// </summary>
    public float runSpeed = 6.8f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    /// <summary>
    /// Lerp rate used while airborne; being lower than groundDamping, horizontal velocity
    /// approaches its target more slowly in the air.
    /// </summary>
    public float inAirDamping = 5f;

    /// <summary>
    /// Its sign is the direction of travel, negative meaning left. Every turn-around negates it
    /// together with localScale.x, revert and revertBrick, and these four must flip as a set to
    /// stay in step.
    /// </summary>
    [HideInInspector]
    public float normalizedHorizontalSpeed;
    private CharacterController2D _controller;
    private tk2dSpriteAnimator _animator;
    private RaycastHit2D _lastControllerColliderHit;
    /// <summary>
    /// Carried between frames; after each move it is replaced by the controller's resulting
    /// velocity, so landings and wall hits feed back into the next frame.
    /// </summary>
    private Vector3 _velocity;
    /// <summary>
    /// True while the enemy is inside the run window, or stays true with enemy_Ko_StopRun; it gates
    /// movement, collider enabling and every shooting and hovering coroutine.
    /// </summary>
    private bool startRun;
    /// <summary>
    /// Set by every death path and by entering DestroyOut. For Enemy2, ChangeTagEnemy2 clears it
    /// again, so true here does not always mean permanently dead.
    /// </summary>
    public bool enemyDie;
    /// <summary>
    /// Set only by EnemyDie_TriggerHead, alongside enemyDie.
    /// </summary>
    public bool enemyDieTriggerHead;
    public float numScoreEnemyDie;


    /// <summary>
    /// True while an Enemy2 has been kicked and is sliding; in that state OnTriggerEnter2D kills
    /// any enemy it touches.
    /// </summary>
    private bool enemyRuaRunning;

    /// <summary>
    /// Debounce for Enemy2Die: cleared on entry and restored 0.1 s later by EnemyRuaReady, so extra
    /// hits inside that window are ignored.
    /// </summary>
    public bool enemyRuaReady = true;
    private bool enemyRuaIsVer2;


    /// <summary>
    /// Exclusive upper bound of the integer jump height for Enemy3. For example, a value of 5 draws
    /// heights 2 to 4, and a height of 4 with gravity -25 gives a takeoff speed of sqrt(100) = 10.
    /// </summary>
    public int posEnemy3FlyMax;

    /// <summary>
    /// Local y limits of the Enemy4 hover: Enemy4_MoveUp climbs until y &gt;= posEnemy4Max, and
    /// Enemy4_MoveDown descends until y &lt;= posEnemy4Min.
    /// </summary>
    public float posEnemy4Max;
    public float posEnemy4Min;
    /// <summary>
    /// Enemy4 fires only when its local y is inside [posEnemyShootMin, posEnemyShootMax] at the
    /// moment of the 2.2 s check.
    /// </summary>
    public float posEnemyShootMin;
    public float posEnemyShootMax;


    public LayerMask groundMask; //xác định phạm vi

    /// <summary>
    /// Its size.x scales the horizontal offset of both linecast probes from the enemy's centre.
    /// </summary>
    private BoxCollider2D boxCollider2dIns;

    //
    private EdgeCollider2D edgeColliderIns;
    /// <summary>
    /// Head collider on the first child. Update disables it outside the run window except for
    /// Enemy_Nhim, whose own coroutines toggle it.
    /// </summary>
    private EdgeCollider2D edgeColliderChildIns;

    /// <summary>
    /// Awake takes the child at index 0 as the head, so the prefab's head object must be its first
    /// child.
    /// </summary>
    private GameObject obj_headEnemy;



    private Rigidbody2D rigidbodyIns;

    public Transform transformCache;

    /// <summary>
    /// Any hit on these layers by the side probe in Update reverses the enemy.
    /// </summary>
    public LayerMask groundMaskBrick;

    /// <summary>
    /// Fraction of the box width used to offset the ledge probe; its sign flips on every turn so
    /// the probe stays on the leading side. With size.x = 1 and a value of 0.38, the probe sits at
    /// x - 0.38 while moving left, and at x + 0.38 after a flip.
    /// </summary>
    private float revert = 0.38f;
    /// <summary>
    /// Same role as revert for the wall probe, placed farther out from the centre.
    /// </summary>
    private float revertBrick = 0.56f;

    /// <summary>
    /// Copied from MainScene.Instance at the start of every Update, so changes made there take
    /// effect the same frame.
    /// </summary>
    private float anchorRunLeft;
    private float anchorRunRight;
    private float postXCamera;


    /// <summary>
    /// Facing used when placing Enemy4 and Enemy_NguoiTuyet shots; Update sets it only for those
    /// two types, from the camera's x.
    /// </summary>
    private bool isEnemyLeft = true;


    /// <summary>
    /// Integer Random.Range excludes its max, so this is a whole 1 to 4 seconds of delay before the
    /// Enemy_Nhim head cycle.
    /// </summary>
    private int randomTimeStartNhim;
    private bool enemyNhimEnableBoxHead;

    /// <summary>
    /// Step size per hover tick. WaitForSeconds resumes no sooner than the next frame, so the
    /// actual speed follows the frame rate; at 60 fps it is about 0.72 units per second.
    /// </summary>
    private float posAddEnemy4Move = 0.012f;
    /// <summary>
    /// Records which half of the hover cycle is running; each hover coroutine sets it on start.
    /// </summary>
    private bool enemy4Up = true;
    /// <summary>
    /// Latch that makes the type-specific coroutines start only on the first frame startRun is
    /// true; it is never cleared.
    /// </summary>
    private bool isEnemyChange_One;


    // enemy ghost
    public bool isEnemyGhostHide;
    /// <summary>
    /// The ghost cycle hides and shows the enemy by toggling this renderer.
    /// </summary>
    private MeshRenderer meshRendererObj;

    /// <summary>
    /// Requires a BoxCollider2D, EdgeCollider2D, MeshRenderer, Rigidbody2D, tk2dSpriteAnimator and
    /// CharacterController2D on this object, plus a first child carrying an EdgeCollider2D.
    /// GetChild(0) throws without a child, and the event subscriptions throw if the controller is
    /// missing.
    /// </summary>
    private void Awake()
    {

        transformCache = gameObject.transform;
        boxCollider2dIns = GetComponent<BoxCollider2D>();

        edgeColliderIns = transformCache.GetComponent<EdgeCollider2D>();
        meshRendererObj = GetComponent<MeshRenderer>();

        obj_headEnemy = transformCache.GetChild(0).gameObject;
        edgeColliderChildIns = obj_headEnemy.GetComponent<EdgeCollider2D>();

        rigidbodyIns = GetComponent<Rigidbody2D>();
        _animator = GetComponent<tk2dSpriteAnimator>();

        _controller = GetComponent<CharacterController2D>();

        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;

        // Starts the enemy moving left; with runSpeed 6.8 the target velocity is -0.816.
        normalizedHorizontalSpeed = -0.12f;
        randomTimeStartNhim = Random.Range(1, 5);

    }

    #region Event Listeners

    private void onControllerCollider(RaycastHit2D hit)
    {
        // bail out on plain old ground hits cause they arent very interesting

        if (hit.normal.y == 1f)
            return;
    }


    private void onTriggerEnterEvent(Collider2D col)
    {
    }


    private void onTriggerExitEvent(Collider2D col)
    {
    }


    #endregion

    private void OnTriggerEnter2D(Collider2D col)
    {
        // A Brick_Item_Controller is assumed on every object tagged Brick; GetComponent returning
        // null would throw on the next line.
        if (col.CompareTag("Brick"))
        {
            Brick_Item_Controller brick_Item_Controller = col.gameObject.GetComponent<Brick_Item_Controller>();
            brick_Item_Controller.enemyOnBrick = gameObject;
        }
        else if (col.CompareTag("Enemy") || col.CompareTag("Enemy2") || col.CompareTag("Enemy2Die"))
        {
            // Only a kicked, sliding Enemy2 kills other enemies, and it kills them through the
            // physics knock-off death. The other collider must carry an EnemyController.
            if (typeEnemy == TypeEnemy.Enemy2 && enemyRuaRunning)
            {
                TCore.SoundManager.EnemyDie();
                col.GetComponent<EnemyController>().EnemyDie_TriggerHead();
            }
        }
        else if (col.CompareTag("DestroyOut"))
        {
            // Falling into DestroyOut deactivates the enemy at once, without the 1.1 s delay of
            // EnemyStartDestroy.
            enemyDie = true;
            this.gameObject.SetActive(false);

        }
        else if (col.CompareTag("boxOutXRight"))
        {
            Debug.LogError("boxOutXRight");
        }
    }



    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Brick"))
        {
            Brick_Item_Controller brick_Item_Controller = col.gameObject.GetComponent<Brick_Item_Controller>();
            // Clears the brick's reference only if it still points at this enemy, so a second
            // enemy that stepped onto the brick later stays registered.
            if (brick_Item_Controller.enemyOnBrick == gameObject)
            {
                brick_Item_Controller.enemyOnBrick = null;
            }
        }

    }




    void Update()
    {

        anchorRunLeft = MainScene.Instance.anchorEnemyRunLeft;
        anchorRunRight = MainScene.Instance.anchorEnemyRunRight;
        postXCamera = MainScene.Instance.cameraObj.localPosition.x;

        // Strict comparisons, so an enemy exactly on an anchor counts as outside the window.
        if (transformCache.localPosition.x > anchorRunLeft && transformCache.localPosition.x < anchorRunRight)
        {
            startRun = true;
        }
        else
        {
            if (!enemy_Ko_StopRun)
            {
                startRun = false;
                enemyNhimEnableBoxHead = false;
            }
        }



        // Once enemyDie is set, Update does nothing further. For a knocked-off enemy the
        // Rigidbody2D alone moves it, and for a stopped Enemy2 shell the enemy stays still until
        // ChangeTagEnemy2 clears the flag.
        if (!enemyDie)
        {
            if (!startRun)
            {
                // The Enemy_Nhim head collider is left to its own coroutines, both here and when
                // the enemy is re-enabled below.
                if (typeEnemy != TypeEnemy.Enemy_Nhim)
                {
                    edgeColliderChildIns.enabled = false;
                }
                edgeColliderIns.enabled = false;
            }
            else
            {
                // Runs once per enemy; types not listed here start no coroutine.
                if (!isEnemyChange_One)
                {
                    isEnemyChange_One = true;
                    if (typeEnemy == TypeEnemy.Enemy4)
                    {
                        StartCoroutine("Enemy4_MoveUp");
                        StartCoroutine("Enemy4_StartShoot");
                    }
                    else if (typeEnemy == TypeEnemy.Enemy_Nhim)
                    {
                        StartCoroutine("EnemyNhim_Start_Change");
                    }
                    else if (typeEnemy == TypeEnemy.Enemy_NguoiTuyet)
                    {
                        StartCoroutine("EnemyNguoiTuyet_StartShoot");
                    }
                    else if (typeEnemy == TypeEnemy.Enemy_Fire_Samac)
                    {
                        StartCoroutine("EnemyFireSamac_StartShoot");
                    }
                    else if (typeEnemy == TypeEnemy.Enemy_Ghost_Ham)
                    {
                        StartCoroutine("EnemyGhost_Change");
                    }

                }



                if (typeEnemy == TypeEnemy.Enemy4 || typeEnemy == TypeEnemy.Enemy_NguoiTuyet)
                {

                    // Faces the camera: when the camera is to the right, scale.x becomes 1 and
                    // isEnemyLeft becomes false; otherwise scale.x becomes -1.
                    if (postXCamera > transformCache.localPosition.x)
                    {
                        isEnemyLeft = false;
                        transformCache.localScale = new Vector3(1f, transformCache.localScale.y, transformCache.localScale.z);
                    }
                    else
                    {
                        isEnemyLeft = true;
                        transformCache.localScale = new Vector3(-1f, transformCache.localScale.y, transformCache.localScale.z);
                    }

                }


                if (typeEnemy != TypeEnemy.Enemy_Nhim)
                {
                    edgeColliderChildIns.enabled = true;
                }

                edgeColliderIns.enabled = true;



                // Enemy4 and Enemy_NguoiTuyet match no branch in EnemyStartRun, so they never move
                // through the controller; Enemy4 moves only by its hover coroutines.
                EnemyStartRun();

                if (enemyCanDoiHuong)
                {

                    // Vertical line from the enemy's y down 0.688 units at the leading ledge
                    // offset; finding no collider on groundMask means the ground ends ahead.
                    RaycastHit2D hitinfoDoiHuong =
                        Physics2D.Linecast(new Vector3(transformCache.position.x - boxCollider2dIns.size.x * revert, transformCache.position.y), new Vector3(transformCache.position.x - boxCollider2dIns.size.x * revert, transformCache.position.y - 0.688f), groundMask);

                    if (hitinfoDoiHuong.collider == null)
                    {
                        normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
                        transformCache.localScale = new Vector3(-transformCache.localScale.x, transformCache.localScale.y, transformCache.localScale.z);

                        revertBrick *= -1;
                        revert *= -1;
                    }
                }


                // Short vertical line from y - 0.38 to y + 0.1 at the brick offset. Unlike the
                // ledge check, it runs for every type while active, and any hit turns the enemy.
                RaycastHit2D hitinfo = Physics2D.Linecast(new Vector3(transformCache.position.x - boxCollider2dIns.size.x * revertBrick, transformCache.position.y - 0.38f), new Vector3(transformCache.position.x - boxCollider2dIns.size.x * revertBrick, transformCache.position.y + 0.1f), groundMaskBrick);
                if (hitinfo.collider != null)
                {

                    normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
                    transformCache.localScale = new Vector3(-transformCache.localScale.x, transformCache.localScale.y, transformCache.localScale.z);

                    revertBrick *= -1;
                    revert *= -1;
                }

            }
        }
    }


    private void EnemyStartRun()
    {
        // Enemy3 jumps again as soon as it lands, with speed sqrt(h * 25) for a random height h.
        // For h = 4 that gives 10, and the peak is v² / (2 * 25) = 2 units, half of h.
        if (typeEnemy == TypeEnemy.Enemy3)
        {
            if (_controller.isGrounded)
            {
                int enemy3_NextJump = Random.Range(2, posEnemy3FlyMax);
                _velocity.y = Mathf.Sqrt(enemy3_NextJump * 1f * -gravity);
            }


            // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
            // Lerp closes a fraction deltaTime * factor of the gap each frame. At 60 fps on the
            // ground, 20/60 is about 0.33, so a third of the remaining difference; a t above 1 is
            // clamped by Lerp.
            _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

            _velocity.y += gravity * Time.deltaTime;

            _controller.move(_velocity * Time.deltaTime);

            // grab our current _velocity to use as a base for all calculations
            _velocity = _controller.velocity;


        }
        else if (typeEnemy == TypeEnemy.Enemy || typeEnemy == TypeEnemy.Enemy2 || typeEnemy == TypeEnemy.Enemy_Nhim || typeEnemy == TypeEnemy.Enemy_Run_MapBang || typeEnemy == TypeEnemy.Enemy_Run_Samac || typeEnemy == TypeEnemy.Enemy_Fire_Samac || typeEnemy == TypeEnemy.Enemy_Ghost_Ham)
        {

            if (_controller.isGrounded)
            {
                // Zeroing vertical velocity while grounded keeps gravity from piling up over
                // frames spent standing.
                _velocity.y = 0;
            }

            // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
            _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

            _velocity.y += gravity * Time.deltaTime;

            _controller.move(_velocity * Time.deltaTime);

            // grab our current _velocity to use as a base for all calculations
            _velocity = _controller.velocity;
        }
    }



    /// <summary>
    /// Stops every coroutine, including the endless shoot and hover loops, before deactivating. The
    /// 1.1 s wait leaves time for the death animation or the knock-off fall.
    /// </summary>
    private IEnumerator EnemyStartDestroy()
    {
        yield return new WaitForSeconds(1.1f);
        this.StopAllCoroutines();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Knock-off death: the enemy drops out of the controller and is handed to Rigidbody2D physics
    /// to fly off with a spin.
    /// </summary>
    public void EnemyDie_TriggerHead()
    {
        enemyDie = true;
        enemyDieTriggerHead = true;

        TCore.SoundManager.EnemyFly_Die();

        if (typeEnemy == TypeEnemy.Enemy)
        {
        }
        else if (typeEnemy == TypeEnemy.Enemy2)
        {
        }
        else if (typeEnemy == TypeEnemy.Enemy3)
        {
            _animator.Play("Enemy3_Die");
        }
        else if (typeEnemy == TypeEnemy.Enemy4)
        {
            _animator.Play("Enemy4_Die");
        }
        else if (typeEnemy == TypeEnemy.Enemy_Nhim)
        {

        }
        else if (typeEnemy == TypeEnemy.Enemy_Run_MapBang)
        {

        }
        else if (typeEnemy == TypeEnemy.Enemy_NguoiTuyet)
        {
            _animator.Play("nguoituyet_die");
        }
        else if (typeEnemy == TypeEnemy.Enemy_Fire_Samac)
        {
            _animator.Play("enemyfire_die");
        }
        else if (typeEnemy == TypeEnemy.Enemy_Run_Samac)
        {

        }
        else if (typeEnemy == TypeEnemy.Enemy_Ghost_Ham)
        {

        }


        // Limits platform collisions to layer 31 only, before the controller is removed below.
        _controller.platformMask = 1 << 31;
        transformCache.GetChild(0).gameObject.SetActive(false);

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;
        GetComponent<tk2dSprite>().SortingOrder = 21;

        // Unity defers Destroy to the end of the frame. After that, Update's enemyDie check keeps
        // it from touching the missing controller.
        Destroy(_controller);
        rigidbodyIns.isKinematic = false;
        rigidbodyIns.gravityScale = 1;
        // AddForce accumulates and is applied at the next physics step, so the force still acts on
        // top of the velocity assigned on the next line.
        rigidbodyIns.AddForce(new Vector2(15f, 26f));
        rigidbodyIns.velocity = new Vector2(0, 1f);
        rigidbodyIns.AddTorque(-126);

        StartCoroutine("EnemyStartDestroy");

    }

    /// <summary>
    /// enemy2Left matters only for Enemy2, where it gives the direction a kicked shell should
    /// slide.
    /// </summary>
    public void EnemyDie(bool enemy2Left)
    {
        if (typeEnemy == TypeEnemy.Enemy)
        {
            Enemy1Die();
        }
        else if (typeEnemy == TypeEnemy.Enemy2)
        {
            Enemy2Die(enemy2Left);
        }
        else if (typeEnemy == TypeEnemy.Enemy3)
        {
            Enemy3Die();
        }
        else if (typeEnemy == TypeEnemy.Enemy4)
        {
            Enemy4Die();
        }
        else if (typeEnemy == TypeEnemy.Enemy_Nhim)
        {
            EnemyNhim_Die();

        }
        else if (typeEnemy == TypeEnemy.Enemy_Run_MapBang)
        {
            EnemyRunMapBang_Die();
        }
        else if (typeEnemy == TypeEnemy.Enemy_NguoiTuyet)
        {
            Enemy_NguoiTuyet_Die();
        }
        else if (typeEnemy == TypeEnemy.Enemy_Fire_Samac)
        {

        }
        else if (typeEnemy == TypeEnemy.Enemy_Run_Samac)
        {
            EnemyRun_Samac_Die();
        }
        else if (typeEnemy == TypeEnemy.Enemy_Ghost_Ham)
        {
            EnemyGhost_Die();
        }

    }

    /// <summary>
    /// The death routines share one order: colliders and head are disabled first so no further hits
    /// register, then enemyDie is set, the death animation plays, and deactivation is scheduled.
    /// </summary>
    public void Enemy1Die()
    {
        TCore.SoundManager.EnemyDie();

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;
        transformCache.GetChild(0).gameObject.SetActive(false);

        enemyDie = true;
        _animator.Play("enemy_TraiPhai_die");

        StartCoroutine("EnemyStartDestroy");
    }


    public void EnemyRunMapBang_Die()
    {
        TCore.SoundManager.EnemyDie();

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;
        transformCache.GetChild(0).gameObject.SetActive(false);

        enemyDie = true;
        _animator.Play("runmapbang_die");

        StartCoroutine("EnemyStartDestroy");
    }




    /// <summary>
    /// Uses the flying-enemy death sound, as Enemy4Die and EnemyDie_TriggerHead do.
    /// </summary>
    public void Enemy3Die()
    {
        TCore.SoundManager.EnemyFly_Die();

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;
        transformCache.GetChild(0).gameObject.SetActive(false);


        enemyDie = true;
        _animator.Play("Enemy3_Die");

        StartCoroutine("EnemyStartDestroy");
    }

    /// <summary>
    /// Cycles the Enemy2 shell through its states. A hit on a walking Enemy2 stops it: it is tagged
    /// Enemy2Die and enemyDie is set, so Update freezes it. A hit on a stopped shell kicks it at
    /// runSpeed 32, so 0.12 * 32 gives 3.84 units per second once ChangeTagEnemy2 revives it after
    /// 0.18 s. A hit while sliding stops it again. The die animation plays on every call, even
    /// inside the debounce window.
    /// </summary>
    public void Enemy2Die(bool enemy2Left)
    {
        TCore.SoundManager.EnemyDie();
        _animator.Play("enemy2_map1_die");

        if (enemyRuaReady)
        {
            enemyRuaReady = false;
            // Enemy 2 Die
            if (!enemyDie)
            {
                // OnTriggerEnter2D of other enemies matches this tag when they are touched.
                gameObject.tag = "Enemy2Die";
                enemyDie = true;

                enemyRuaRunning = false;
                enemyRuaIsVer2 = true;
            }
            else if (enemyDie)
            {
                // Enemy 2 Run
                StopCoroutine("ChangeTagEnemy2");
                // Stopping before starting keeps a single pending 0.18 s timer, so repeated kicks
                // restart it.
                StartCoroutine("ChangeTagEnemy2");


                enemyRuaRunning = true;
                runSpeed = 32;


                // Kicked from the left, the shell must travel left; it flips only when currently
                // moving the other way, so repeated kicks from the same side do not reverse it.
                if (enemy2Left)
                {
                    if (normalizedHorizontalSpeed > 0)
                    {
                        normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
                        transformCache.localScale = new Vector3(-transformCache.localScale.x, transformCache.localScale.y, transformCache.localScale.z);

                        revertBrick *= -1;
                        revert *= -1;
                    }
                }
                else
                {
                    if (normalizedHorizontalSpeed < 0)
                    {
                        normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
                        transformCache.localScale = new Vector3(-transformCache.localScale.x, transformCache.localScale.y, transformCache.localScale.z);

                        revertBrick *= -1;
                        revert *= -1;
                    }
                }

            }
            StartCoroutine("EnemyRuaReady");

        }


    }

    private IEnumerator EnemyRuaReady()
    {
        yield return new WaitForSeconds(0.1f);
        enemyRuaReady = true;
    }

    /// <summary>
    /// Clearing enemyDie lets Update move the shell again at the boosted runSpeed, and restoring
    /// the Enemy2 tag makes it hittable as a live enemy.
    /// </summary>
    private IEnumerator ChangeTagEnemy2()
    {
        yield return new WaitForSeconds(0.18f);
        enemyDie = false;
        transform.gameObject.tag = "Enemy2";
    }


    /// <summary>
    /// Enemy4_MoveUp and Enemy4_MoveDown form a ping-pong: each starts the other at its limit and
    /// exits. Ticks where startRun is false or the enemy is dead skip the move but keep looping.
    /// The move resets local z to 0.
    /// </summary>
    private IEnumerator Enemy4_MoveUp()
    {
        enemy4Up = true;
        while (true)
        {
            yield return new WaitForSeconds(0.008f);
            if (startRun && !enemyDie)
            {
                transformCache.localPosition = new Vector3(transformCache.localPosition.x, transformCache.localPosition.y + posAddEnemy4Move, 0);
            }

            // The limit test sits outside the move guard, so an enemy already above posEnemy4Max
            // switches to descending at its first tick.
            if (transformCache.localPosition.y >= posEnemy4Max)
            {
                StartCoroutine("Enemy4_MoveDown");
                break;
            }
        }

    }

    private IEnumerator Enemy4_MoveDown()
    {
        enemy4Up = false;
        while (true)
        {
            yield return new WaitForSeconds(0.008f);
            if (startRun && !enemyDie)
            {
                transformCache.localPosition = new Vector3(transformCache.localPosition.x, transformCache.localPosition.y - posAddEnemy4Move, 0);
            }

            if (transformCache.localPosition.y <= posEnemy4Min)
            {
                StartCoroutine("Enemy4_MoveUp");
                break;
            }
        }
    }

    public void Enemy4Die()
    {
        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;


        // Stops both hover halves by name, since either may be the one running.
        StopCoroutine("Enemy4_MoveUp");
        StopCoroutine("Enemy4_MoveDown");
        transformCache.GetChild(0).gameObject.SetActive(false);

        enemyDie = true;
        TCore.SoundManager.EnemyFly_Die();

        _animator.Play("Enemy4_Die");

        StartCoroutine("EnemyStartDestroy");
    }


    /// <summary>
    /// Every 2.2 s, inside the firing band: the bullet spawns after 0.26 s and the fly animation
    /// returns after 0.526 s.
    /// </summary>
    private IEnumerator Enemy4_StartShoot()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.2f);

            if (transformCache.localPosition.y >= posEnemyShootMin && transformCache.localPosition.y <= posEnemyShootMax)
            {
                if (startRun && !enemyDie)
                {
                    StartCoroutine("Enemy4_Shoot");
                    _animator.Play("Enemy4_Shoot");
                    StartCoroutine("Enemy4_AnimationFly");
                }
            }
       
        }
    }

    private IEnumerator Enemy4_Shoot()
    {
        yield return new WaitForSeconds(0.26f);

        if (startRun && !enemyDie)
        {
            TCore.SoundManager.EnemyShoot();
            // Pooled spawn at the origin, then placed 0.6 units to the facing side and 0.11 below
            // the enemy's centre in local space.
            var tempBullet = PathologicalGames.PoolManager.Pools["Pools"].Spawn("Bullet_Enemy4", Vector3.zero, Quaternion.identity);
            BulletEnemy_Controller bulletEnemy_Controller = tempBullet.GetComponent<BulletEnemy_Controller>();

            bulletEnemy_Controller.DestroyBulletEnemyWhenOut();

            if (isEnemyLeft)
            {
                bulletEnemy_Controller.isBulletGoLeft = true;
                if (enemy4Up)
                {
                    tempBullet.localPosition = new Vector3(transformCache.localPosition.x - 0.6f, transformCache.localPosition.y - 0.11f, 0);
                }
                else
                {
                    tempBullet.localPosition = new Vector3(transformCache.localPosition.x - 0.6f, transformCache.localPosition.y - 0.11f, 0);
                }
            }
            else
            {
                bulletEnemy_Controller.isBulletGoLeft = false;
                if (enemy4Up)
                {
                    tempBullet.localPosition = new Vector3(transformCache.localPosition.x + 0.6f, transformCache.localPosition.y - 0.11f, 0);
                }
                else
                {
                    tempBullet.localPosition = new Vector3(transformCache.localPosition.x + 0.6f, transformCache.localPosition.y - 0.11f, 0);
                }
            }
        }


    }


    /// <summary>
    /// Returns to the fly animation after the shoot animation.
    /// </summary>
    private IEnumerator Enemy4_AnimationFly()
    {
        yield return new WaitForSeconds(0.526f);
        _animator.Play("Enemy4_Fly");
    }

    //////////nhhim
    private IEnumerator EnemyNhim_Start_Change()
    {
        // The head collider is switched on first, then the cycle waits the random 1 to 4 s before
        // starting.
        edgeColliderChildIns.enabled = true;
        yield return new WaitForSeconds(randomTimeStartNhim);
        StartCoroutine("EnemyNhim_Change");
    }

    /// <summary>
    /// Every 3.8 s the head alternates. If it is off, nhim1_run plays and the head turns on. If it
    /// is on, nhim2_run plays and EnemyNhim_Hide_Head turns it off 0.38 s later. A full cycle is
    /// 7.6 s, and the loop ends once enemyDie is seen.
    /// </summary>
    private IEnumerator EnemyNhim_Change()
    {
        while (true)
        {
            yield return new WaitForSeconds(3.8f);
            if (!enemyDie)
            {
                if (!edgeColliderChildIns.enabled)
                {
                    _animator.Play("nhim1_run");
                    edgeColliderChildIns.enabled = true;
                }
                else
                {
                    _animator.Play("nhim2_run");
                    StartCoroutine("EnemyNhim_Hide_Head");

                }
            }
            else
            {
                break;
            }
        }


    }

    private IEnumerator EnemyNhim_Hide_Head()
    {
        yield return new WaitForSeconds(0.38f);
        // Rechecked after the delay so a death in between leaves the collider untouched.
        if (!enemyDie)
        {
            edgeColliderChildIns.enabled = false;
        }

    }

    public void EnemyNhim_Die()
    {
        TCore.SoundManager.EnemyDie();

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;

        obj_headEnemy.SetActive(false);

        enemyDie = true;
        _animator.Play("nhim_die");

        StartCoroutine("EnemyStartDestroy");
    }


    /// <summary>
    /// Fires every 3.1 s while active; unlike Enemy4 there is no height band.
    /// </summary>
    private IEnumerator EnemyNguoiTuyet_StartShoot()
    {
        while (true)
        {
            yield return new WaitForSeconds(3.1f);
            if (startRun && !enemyDie)
            {
                StartCoroutine("EnemyNguoiTuyet_Shoot");
                _animator.Play("nguoituyet_shoot");

                StartCoroutine("EnemyNguoiTuyet_AnimationIdle");
            }

        }
    }

    /// <summary>
    /// Total delay from the shoot animation to the bullet is 0.26 s here plus 0.1 s in
    /// InsBulletNguoiTuyet, so 0.36 s.
    /// </summary>
    private IEnumerator EnemyNguoiTuyet_Shoot()
    {
        yield return new WaitForSeconds(0.26f);

        if (startRun && !enemyDie)
        {
            TCore.SoundManager.EnemyShoot();

            StartCoroutine("InsBulletNguoiTuyet");
        }


    }


    /// <summary>
    /// Returns to idle after the shoot animation, unless the enemy died meanwhile.
    /// </summary>
    private IEnumerator EnemyNguoiTuyet_AnimationIdle()
    {
        yield return new WaitForSeconds(0.526f);
        if (!enemyDie)
        {
            _animator.Play("nguoituyet_idle");
        }

    }


    private IEnumerator InsBulletNguoiTuyet()
    {
        yield return new WaitForSeconds(0.1f);
        if (startRun && !enemyDie)
        {
            var tempBullet = PathologicalGames.PoolManager.Pools["Pools"].Spawn("Bullet_NguoiTuyet", Vector3.zero, Quaternion.identity);

            if (isEnemyLeft)
            {
                tempBullet.GetComponent<BulletEnemy_Controller>().isBulletGoLeft = true;
                // When isEnemyLeft is true the bullet is placed 0.42 units to the right of centre
                // and 0.12 above.
                tempBullet.localPosition = new Vector3(transformCache.localPosition.x + 0.42f, transformCache.localPosition.y + 0.12f, 0);
            }
            else
            {
                tempBullet.GetComponent<BulletEnemy_Controller>().isBulletGoLeft = false;
                tempBullet.localPosition = new Vector3(transformCache.localPosition.x - 0.42f, transformCache.localPosition.y + 0.12f, 0);
            }
        }


    }

    public void Enemy_NguoiTuyet_Die()
    {
        TCore.SoundManager.EnemyDie();

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;
        transformCache.GetChild(0).gameObject.SetActive(false);

        enemyDie = true;
        _animator.Play("nguoituyet_die");

        StartCoroutine("EnemyStartDestroy");
    }


    /// <summary>
    /// Fires every 3.8 s while active.
    /// </summary>
    private IEnumerator EnemyFireSamac_StartShoot()
    {
        while (true)
        {
            yield return new WaitForSeconds(3.8f);

            if (startRun && !enemyDie)
            {
                StartCoroutine("EnemyFireSamac_Shoot");
                _animator.Play("enemyfire_shoot");
                StartCoroutine("EnemyFireSamac_AnimationFly");
            }
        }

    }

    private IEnumerator EnemyFireSamac_Shoot()
    {
        yield return new WaitForSeconds(0.26f);

        if (startRun && !enemyDie)
        {
            TCore.SoundManager.EnemyShoot();
            var tempBullet = PathologicalGames.PoolManager.Pools["Pools"].Spawn("Bullet_FireSamac", Vector3.zero, Quaternion.identity);
            BulletEnemy_Controller bulletEnemy_Controller = tempBullet.GetComponent<BulletEnemy_Controller>();

            bulletEnemy_Controller.DestroyBulletEnemyFire_WhenOut();

            // Direction comes from the sign of localScale.x, which the turn-around logic keeps
            // current for this type; isEnemyLeft is not updated for it. The bullet's scale is
            // mirrored to match.
            if (transform.localScale.x < 0)
            {
                bulletEnemy_Controller.isBulletGoLeft = true;

                bulletEnemy_Controller.transform.localScale = new Vector3(1f, 1f, 1f);

                tempBullet.localPosition = new Vector3(transformCache.localPosition.x - 0.5f, transformCache.localPosition.y - 0.16f, 0);

            }
            else
            {
                bulletEnemy_Controller.isBulletGoLeft = false;

                bulletEnemy_Controller.transform.localScale = new Vector3(-1f, 1f, 1f);
                tempBullet.localPosition = new Vector3(transformCache.localPosition.x + 0.5f, transformCache.localPosition.y - 0.16f, 0);
            }
        }


    }


    /// <summary>
    /// Returns to the run animation after 1.526 s if still active and alive.
    /// </summary>
    private IEnumerator EnemyFireSamac_AnimationFly()
    {
        yield return new WaitForSeconds(1.526f);
        if (startRun && !enemyDie)
        {
            _animator.Play("enemyfire_run");
        }
    }

    public void EnemyRun_Samac_Die()
    {
        TCore.SoundManager.EnemyDie();

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;
        transformCache.GetChild(0).gameObject.SetActive(false);

        enemyDie = true;
        _animator.Play("runsamac_die");

        StartCoroutine("EnemyStartDestroy");
    }


    // enemy ghost

    private IEnumerator EnemyGhost_Change()
    {
        while (true)
        {
            // Integer Random.Range(18, 58) gives 18 to 57, so the wait is 1.8 to 5.7 s.
            float timeChangeGhost = Random.Range(18, 58) / 10f;

            yield return new WaitForSeconds(timeChangeGhost);

            if (startRun && !enemyDie)
            {

                // Showing enables the renderer at once, but isEnemyGhostHide stays true for
                // another 0.36 s until EnemyGhost_Show_Again clears it. Hiding sets both at once.
                if (isEnemyGhostHide)
                {
                    StartCoroutine("EnemyGhost_Show_Again");
                    meshRendererObj.enabled = true;
                }
                else
                {
                    isEnemyGhostHide = true;
                    meshRendererObj.enabled = false;
                }
            }

            // Checked on every pass, even when startRun is false, so the loop ends the first time
            // it wakes after death.
            if (enemyDie) { break; }
        }
    }


    private IEnumerator EnemyGhost_Show_Again()
    {
        yield return new WaitForSeconds(0.36f);
        isEnemyGhostHide = false;
    }

    /// <summary>
    /// Same order as the other deaths: colliders and head off, enemyDie set, animation, then
    /// deactivation after 1.1 s.
    /// </summary>
    public void EnemyGhost_Die()
    {
        TCore.SoundManager.EnemyDie();

        boxCollider2dIns.enabled = false;
        edgeColliderIns.enabled = false;

        obj_headEnemy.SetActive(false);

        enemyDie = true;
        _animator.Play("nhim_die");

        StartCoroutine("EnemyStartDestroy");

    }
}
