/*
 * Runs a side-scrolling runner character whose horizontal speed is forced on every physics step,
 * while the player jumps and swaps between two colors that decide which layers it can hit. Start
 * registers touch zones and then calls Reset, which puts the body at the active checkpoint or a
 * default spot and clears its movement and collision flags. FixedUpdate fills ground and hit flags
 * from overlap circles. Update reads those flags to start Die on a hit or a stall, or to start
 * Respawn when _playing is false while the game manager reports gameplay. _playing, set only by
 * Reset, Die and Respawn, gates jumping, color changes and the physics probes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : ColorObject
{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awoken instance.
    /// </summary>
    public static PlayerManager _instance;

    public PlayerData data;
    public TutorialManager tutorialManger;
    public FloatVariable playerPosX;
    public BoolVariable playerPlaying;

    public float animationTime = 0.2f;

    private Rigidbody2D _rb;
    private CameraFollow _mainCamera;
    private GamePlayManager _gamePlayManager;
    private PlayerAnimations _animations;
    private TapZone jumpZone;
    private TapZone changeColorZone;

    /// <summary>
    /// Direction of the _Cutoff animation: true means colorTransition rises toward 1 on the next
    /// change, false means it falls toward 0.
    /// </summary>
    private bool white = true;

    //Collision
    public LayerMask colisionForColorA;
    public LayerMask colisionForColorB;
    /// <summary>
    /// Every probe in this class uses this mask. ChangeColor and Reset copy one of the two
    /// per-color masks into it, so the player only meets geometry of the set chosen for its current
    /// color.
    /// </summary>
    public LayerMask colisionMask;

    /// <summary>
    /// Foot probe offsets from localPosition, tested with data.groundCheckRadius to decide
    /// grounding.
    /// </summary>
    public Vector3 bottomLeftVector = new Vector3(-0.29f,-0.5f,0);
    public Vector3 bottomRightVector = new Vector3(0.29f, -0.5f, 0);
    /// <summary>
    /// Hit probe offsets. A contact at either one sets _collided, which Update turns into Die.
    /// </summary>
    public Vector3 collisionTopVector = new Vector3(0.41f, 0.426f, 0);
    public Vector3 collisionBottomVector = new Vector3(0.393f, -0.329f, 0);

    public LayerMask layerColorA;
    public LayerMask layerColorC;

    private bool _grounded;
    private bool _groundedLeft;
    private bool _groundedRight;
    private bool _jumping;

    private bool _playing;

    private bool _collided;
    private bool _collidedTop;
    private bool _collidedBottom;

    /// <summary>
    /// When false, ChangeColor returns early. ActivateColorControl sets it, and Reset restores it
    /// to true.
    /// </summary>
    private bool _activateChangeColor = true;

    //-------------------------------- PLAYER SPECIAL ABILITIES --------------------------------------

    public Vector3 collisionPreJump = new Vector3(0, -1, 0);
    /// <summary>
    /// collisionPreJump probes below the body to buffer a press made while falling.
    /// collisionAllowJump probes above it, and any overlap within radius 0.4 cancels a jump.
    /// </summary>
    public Vector3 collisionAllowJump = new Vector3(0, 1, 0);

    //-------------------------------- PARTICLES --------------------------------

    public ParticleSystem psMovement;
    public ParticleSystem psDeath;
    public ParticleSystem psGrounding;
    public ParticleSystem psRespawn;
    public ParticleSystem psPickGem;
    public ParticleSystem psPickStar;
    public ParticleSystem psCrown;

    //-------------------------------- PLAYER CROWN --------------------------------

    public GameObject _crown;
    private float showCrownAtPos;

    // change color
    private float colorTransition;
    /// <summary>
    /// True while _Cutoff is being animated between 0 and 1 in Update.
    /// </summary>
    private bool changingColor;
    private Material mat;

    // audio source
    private AudioSource soundDeath;
    private AudioSource soundChangeColor, soundRespawn;

    // pre jump power-up
    private bool activatePreJump;
    /// <summary>
    /// Jump buffer: a press made while falling near the ground sets activatePreJump. Landing in
    /// FixedUpdate turns it into forceToJump, and the next Update fires Jump.
    /// </summary>
    private bool availabePreJump;
    private bool forceToJump;

    private int numLvl;

    private bool _invertControls;

    /// <summary>
    /// _respawing suspends the physics probes and stall detection. lastPos and cont count frames
    /// with unchanged x, and lastPos is reset to (-1,-1,-1) after death and respawn.
    /// </summary>
    private bool _respawing;
    private Vector3 lastPos;
    private int cont;

    [Header("Scrollers")]
    public ScrollerSet scrollers;

    private void Awake()
    {
        _instance = this;

        // Reading .material gives this renderer its own material instance, so the _ColorA, _ColorB
        // and _Cutoff writes only affect this sprite.
        mat = gameObject.GetComponent<SpriteRenderer>().material;
        mat.SetColor("_ColorA", SkinManager.colorA);
        mat.SetColor("_ColorB", SkinManager.colorB);
    }

    void Start()
    {
        _gamePlayManager = Singleton<GamePlayManager>.Instance;
        _rb = GetComponent<Rigidbody2D>();
        _animations = GetComponent<PlayerAnimations>();
        _mainCamera = Camera.main.GetComponent<CameraFollow>();

        // Depends on the order of AudioSource components on the object: 0 is death, 1 is color
        // change, 2 is respawn.
        soundDeath = GetComponents<AudioSource>()[0];
        soundChangeColor = GetComponents<AudioSource>()[1];
        soundRespawn = GetComponents<AudioSource>()[2];

        lastPos = new Vector3(-1, -1, -1);

        // Level 0 gets zones only when a tutorial manager is set, and Update skips stall detection
        // there.
        numLvl = _gamePlayManager.currentLevel.levelObject.levelNumber;
        if (numLvl == 0)
        {
            if (tutorialManger != null)
            {
                jumpZone = Singleton<TouchScreen>.Instance.AddHoldZone(1f, 0.5f, 0.9f, 0, Jump);
                changeColorZone = Singleton<TouchScreen>.Instance.AddTapZone(0.5f, 0.0f, 0.9f, 0, ChangeColor);
            }
        }
        else
        {
            if (Singleton<SaveManager>.Instance.saveData.InvertControls)
            {
                // Inverted controls swap the first two arguments of the zones, so jump and color
                // change trade screen areas.
                jumpZone = Singleton<TouchScreen>.Instance.AddHoldZone(0.5f, 0f, 0.9f, 0, Jump);
                changeColorZone = Singleton<TouchScreen>.Instance.AddTapZone(1f, 0.5f, 0.9f, 0, ChangeColor);
            }
            else
            {
                jumpZone = Singleton<TouchScreen>.Instance.AddHoldZone(1f, 0.5f, 0.9f, 0, Jump);
                changeColorZone = Singleton<TouchScreen>.Instance.AddTapZone(0.5f, 0.0f, 0.9f, 0, ChangeColor);
            }
        }

        // Reset uses _rb, _animations, _mainCamera and _gamePlayManager, so it has to run after
        // they are assigned above.
        Reset();
    }

    private void InitScroller()
    {
        playerPlaying.Value = true;
    }

    public void ActivateColorControl(bool value)
    {
        _activateChangeColor = value;
    }

    private void FixedUpdate()
    {
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
        {
            return;
        }
        // Unlike Update, FixedUpdate also stops on level completion, so Update keeps the constant
        // speed going from then on.
        if (_gamePlayManager.GetIsPaused() || _gamePlayManager.GetIsLevelCompleted())
        {
            return;
        }

        if (_playing && !_respawing)
        {
            // The left foot is only probed when the right one misses. Only the OR of the two is
            // used afterwards.
            _groundedRight = Physics2D.OverlapCircle(transform.localPosition + bottomRightVector, data.groundCheckRadius, colisionMask);
            if (!_groundedRight)
            {
                _groundedLeft = Physics2D.OverlapCircle(transform.localPosition + bottomLeftVector, data.groundCheckRadius, colisionMask);
            }
            else
            {
                _groundedLeft = false;
            }

            if (_groundedRight || _groundedLeft)
            {
                // A landing counts only when the player was airborne with _jumping set. Walking
                // off a ledge clears _grounded but not _jumping, so that landing plays no
                // particles.
                if (!_grounded && _jumping)
                {
                    _jumping = false;
                    _grounded = true;
                    psGrounding.Play();
                    psMovement.Play();
                    _animations.SetIsRunning(true);
                    if(activatePreJump)
                    {
                        // A buffered press survives the landing as forceToJump, and Update then
                        // jumps on its next frame.
                        forceToJump = true;
                    }
                    activatePreJump = false;
                    availabePreJump = false;
                }

                _grounded = true;
            }
            else
            {
                _grounded = false;
            }

            _collidedTop = Physics2D.OverlapCircle(transform.localPosition + collisionTopVector, data.groundCheckRadius, colisionMask);
            if (!_collidedTop)
            {
                _collidedBottom = Physics2D.OverlapCircle(transform.localPosition + collisionBottomVector, data.groundCheckRadius, colisionMask);
            }
            else
            {
                _collidedBottom = false;
            }

            if (_collidedTop || _collidedBottom)
            {
                _collided = true;
            }
            else
            {
                _collided = false;
            }

            // Horizontal velocity is overwritten with data.speed on each step, and vertical
            // velocity is left to gravity and Jump.
            _rb.velocity = new Vector2(data.speed, _rb.velocity.y);
        }
    }

    void Update()
    {
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
        {
            return;
        }
        if (Singleton<GamePlayManager>.Instance.GetIsPaused())
        {
            return;
        }

        playerPosX.Value = transform.position.x;

        if (Singleton<GamePlayManager>.Instance.GetIsLevelCompleted())
        {
            _rb.velocity = new Vector2(data.speed, _rb.velocity.y);
        }
        else
        {
            // Fires when _playing is false while the game manager reports gameplay, as after
            // Reset. The pause set here makes later Updates return early, so Respawn starts only
            // once.
            if (!_playing && _gamePlayManager.GetGamePlaying())
            {
                _gamePlayManager.SetIsPaused(true);
                _animations.SetPlayerIdle(true);
                psRespawn.Play();
                Singleton<TouchScreen>.Instance.SetActive(false);
                StartCoroutine(Respawn());
            }

            // Die clears _playing before its first yield, so the hit triggers it once even though
            // _collided stays set.
            if (_collided && _playing)
            {
                Singleton<AudioManager>.Instance.StopSong(true);
                StartCoroutine(Die());
            }

            if (_playing)
            {
                // GetKey makes jump repeat every frame while held. GetKeyDown makes color change
                // fire once per press.
                if (Input.GetKey(KeyCode.Joystick1Button5) || Input.GetKey(KeyCode.Joystick1Button0) || Input.GetKey(KeyCode.Space))
                {
                    Jump();
                }

                if (Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetKeyDown(KeyCode.Joystick1Button4) || Input.GetKeyDown(KeyCode.P))
                {
                    ChangeColor();
                }

                if (forceToJump)
                {
                    forceToJump = false;
                    Jump();
                }

                if (changingColor)
                {
                    if (white)
                    {
                        // The step is deltaTime / animationTime. With 0.2 at 60 fps each frame
                        // adds about 0.083, so the change takes about 12 frames. Reaching an end
                        // flips white, so the next change runs the other way.
                        colorTransition += Time.deltaTime / animationTime;
                        if (colorTransition >= 1)
                        {
                            colorTransition = 1;
                            changingColor = false;
                            white = false;
                        }
                    }
                    else
                    {
                        colorTransition -= Time.deltaTime / animationTime;
                        if (colorTransition <= 0)
                        {
                            colorTransition = 0;
                            changingColor = false;
                            white = true;
                        }
                    }
                    mat.SetFloat("_Cutoff", colorTransition);
                }

                // The stall check ends the run when x stays equal for two consecutive comparisons
                // (three frames at the same x), counted only past x 5. That threshold also ignores
                // the (-1,-1,-1) reset value.
                if (numLvl != 0 && !_respawing)
                {
                    if(lastPos.x == transform.localPosition.x)
                    {
                        cont++;
                    }
                    else
                    {
                        cont = 0;
                    }

                    if(cont > 1 && lastPos.x > 5)
                    {
                        Singleton<AudioManager>.Instance.StopSong(true);
                        StartCoroutine(Die());
                        cont = 0;
                    }

                    lastPos = transform.localPosition;
                }
            }
        }
    }

    private void OnEnable()
    {
        // Consumes the skin-changed flag when the object is enabled, then clears it.
        if(Singleton<SkinManager>.Instance.skinChanged)
        {
            SetColor();
            Singleton<SkinManager>.Instance.skinChanged = false;
        }
    }

    private void OnDestroy()
    {
        // Passes whatever Start stored. That is null when level 0 has no tutorial manager.
        Singleton<TouchScreen>.Instance.DeleteHoldZone(jumpZone);
        Singleton<TouchScreen>.Instance.DeleteTapZone(changeColorZone);
    }

    public override void SetColor()
    {
    }

    public void Jump()
    {
        // The ceiling test runs before the _playing check and uses a fixed radius of 0.4.
        bool collideBeforeJumping = Physics2D.OverlapCircle(transform.localPosition + collisionAllowJump, 0.4f, colisionMask);
        if (collideBeforeJumping)
        {
            return;
        }
        
        if (!_playing)
        {
            return;
        }

        // Launches only from the ground and only once per jump. data.jumpHeight is used directly
        // as the upward velocity.
        if (_grounded)
        {
            if (!_jumping)
            {
                activatePreJump = false;
                _jumping = true;
                _rb.velocity = new Vector2(data.speed, data.jumpHeight);
                _gamePlayManager.AddJumpDone();

                _animations.SetIsRunning(false);
                psMovement.Stop();
            }
            
        }
        else
        {
            if(!activatePreJump)
            {
                // Buffering is armed only at the apex or while falling (vy ≤ 0), when something
                // lies within 0.3 of collisionPreJump.
                if (_rb.velocity.y <= 0)
                {
                    availabePreJump = Physics2D.OverlapCircle(transform.localPosition + collisionPreJump, 0.3f, colisionMask);
                    if (availabePreJump)
                    {
                        activatePreJump = true;
                    }
                }
            }
        }
    }
    
    public void ChangeColor()
    {
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
        {
            return;
        }
        if (!_playing)
        {
            return;
        }
        if(!_activateChangeColor)
        {
            return;
        }

        // A press during an animation flips white, so the running transition heads back. For
        // example, starting from A with cutoff 0, two quick presses end back at A with cutoff 0.
        if (!changingColor)
        {
            changingColor = true;
        }
        else
        {
            white = !white;
        }

        // Color type, collision mask and physics layer are swapped together, so what the player
        // hits always matches its color type.
        if (colorType == ColorType.A)
        {
            colorType = ColorType.B;
            colisionMask = colisionForColorB;
            gameObject.layer = LayerMask.NameToLayer("ColorB");
        }
        else if (colorType == ColorType.B)
        {
            colorType = ColorType.A;
            colisionMask = colisionForColorA;
            gameObject.layer = LayerMask.NameToLayer("ColorA");
        }

        ChangeParticlesColor();
        _gamePlayManager.AddColorChange();
    }

    public void ChangeParticlesColor()
    {
        Color col = Singleton<SkinManager>.Instance.GetColor(colorType);

        Gradient grColor = new Gradient();
        // Death particles get a flat skin color that fades from alpha 1 to 0 over their lifetime.
        grColor.SetKeys(new GradientColorKey[] { new GradientColorKey(col, 0.0f), new GradientColorKey(col, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1, 0.0f), new GradientAlphaKey(0, 1.0f) });

        var col1 = psDeath.colorOverLifetime;
        col1.enabled = true;
        col1.color = grColor;


        Gradient grColor1 = new Gradient();
        Gradient grColor2 = new Gradient();
        Color color;

        // The shifted copy of the skin color is lighter by 0.157 per channel for B and darker by
        // 0.412 for A.
        if (colorType.Equals(ColorType.B))
        {
            color = new Color(col.r + 0.15686275f, col.g + 0.15686275f, col.b + 0.15686275f, 255);
        }
        else
        {
            color = new Color(col.r - 0.41176470f, col.g - 0.41176470f, col.b - 0.41176470f, 255);
        }

        grColor2.SetKeys(new GradientColorKey[] { new GradientColorKey(col, 0.0f), new GradientColorKey(col, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1, 0.0f), new GradientAlphaKey(0, 1.0f) });
        grColor1.SetKeys(new GradientColorKey[] { new GradientColorKey(color, 0.0f), new GradientColorKey(color, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1, 0.0f), new GradientAlphaKey(0, 1.0f) });

        var col2 = psMovement.colorOverLifetime;
        // A MinMaxGradient built from two gradients picks between them per particle, mixing the
        // skin color with the shifted copy.
        col2.color = new ParticleSystem.MinMaxGradient(grColor1, grColor2);

        var col3 = psGrounding.colorOverLifetime;
        col3.color = new ParticleSystem.MinMaxGradient(grColor1, grColor2);
    }

    public IEnumerator Die()
    {
        // Guarded by _playing, so any start after the first one does nothing.
        if(_playing)
        {
            lastPos = new Vector3(-1, -1, -1);
            _playing = false;
            playerPlaying.Value = false;
            // Zero gravity and zero velocity hold the body still during the death effects. Reset
            // restores gravity from data.
            _rb.gravityScale = 0;
            _rb.velocity = new Vector2(0, 0);
            _gamePlayManager.SetGamePlaying(false);

            activatePreJump = false;
            availabePreJump = false;

            psMovement.Stop();

            soundDeath.Play();

            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            ShowCrown(false);
            StartCoroutine(_animations.DeathCircleAnimation(colorType));
            psDeath.Play();

            // The try count and the death report come one second later, after the death effects
            // have started.
            yield return new WaitForSeconds(1f);

            _gamePlayManager.AddTry();
            _gamePlayManager.PlayerHasDied();
        }
    }

    public IEnumerator Respawn()
    {
        _respawing = true;
        lastPos = new Vector3(-1, -1, -1);
        StartCoroutine(_animations.RespawnLightAnimation());
        soundRespawn.Play();

        float time = Time.time;
        float timeEnd = Time.time + 1.0f;

        // Counts about one second in fixed steps. With a fixedDeltaTime of 0.02 that is about 50
        // WaitForFixedUpdate yields, independent of Time.time.
        while (time < timeEnd)
        {
            time += Time.fixedDeltaTime;

            yield return new WaitForFixedUpdate();
        }

        Singleton<TouchScreen>.Instance.SetActive(true);
        _animations.SetPlayerIdle(false);
        _animations.SetIsRunning(true);
        _gamePlayManager.SetIsPaused(false);
        _playing = true;
        playerPlaying.Value = true;
        psMovement.Play();

        _respawing = false;

        // In testing mode, a jump buffered during the respawn is dropped.
        if(Singleton<GamePlayManager>.Instance.isTesting)
        {
            activatePreJump = false;
            forceToJump = false;
        }
    }

    public void LevelCompleted()
    {
        psMovement.Stop();

        _rb.velocity = new Vector2(0, 0);
    }

    public void Reset()
    {
        // Checkpoint spawns get z forced to 1, matching the default spawn at (0, 0.5, 1).
        if (Singleton<GamePlayManager>.Instance.currentLevel.GetActiveCheckPoint())
        {
            Vector3 pos = _gamePlayManager.currentLevel.GetCheckpointPos();
            pos.z = 1;

            gameObject.transform.position = pos;
        }
        else
        {
            gameObject.transform.position = new Vector3(0, 0.5f, 1);
        }

        _rb.gravityScale = data.gravity;
        _rb.velocity = new Vector2(0, 0);
        // Starting grounded allows a jump right away. _playing stays false until Update sees
        // gameplay and runs Respawn.
        _grounded = _groundedLeft = _groundedRight = true;
        _collided = _collidedBottom = _collidedTop = _jumping = activatePreJump = availabePreJump = forceToJump = _playing = false;
        playerPlaying.Value = false;
        _activateChangeColor = true;

        gameObject.GetComponent<SpriteRenderer>().enabled = true;


        if (tutorialManger != null)
        {
            tutorialManger.Reset();
        }
        
        // Back to color A with cutoff 0, which matches white being true.
        colorType = ColorType.A;
        colisionMask = colisionForColorA;
        gameObject.layer = LayerMask.NameToLayer("ColorA");
        white = true;
        colorTransition = 0;
        changingColor = false;
        mat.SetFloat("_Cutoff", 0f);


        ShowCrown(false);

        _animations.SetIsRunning(true);
        ChangeParticlesColor();
        _mainCamera.Reset();
        _gamePlayManager.currentLevel.InvokeOnResetLevel();

        // Every registered scroller is reset after the level has been notified.
        for (int i = 0; i < scrollers.Items.Count; i++)
        {
            scrollers.Items[i].Reset();
        }
    }

    public bool IsPlaying()
    {
        return _playing;
    }

    public void ShowCrown(bool value)
    {
        _crown.SetActive(value);

        if(value)
        {
            // Uses equippedPlayerSkin as an index into playerSkinItems to choose the crown sprite.
            _crown.GetComponent<SpriteRenderer>().sprite = _animations.playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].spriteCrown;
            psCrown.Play();
        }
    }

    public void PlayGemParticles()
    {
        psPickGem.Play();
    }

    public void PlayStarParticles()
    {
        psPickStar.Play();
    }
}
