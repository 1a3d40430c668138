/*
 * Plays the player's run and jump sprite loops from the equipped skin and drives two effect
 * sprites, a respawn light and a death circle. Update advances only while the game is unpaused and
 * in the Game state. The run loop plays while running and not idle, or whenever the level is
 * completed; the jump loop plays only while not running and not idle. SetIsRunning and
 * SetPlayerIdle switch between the loops, and callers start the two effect coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimations : MonoBehaviour
{
    public Transform spriteRespawnLight;
    public Transform spriteDeathCircle;
    public PlayerSkinData playerSkinData;

    float timeRun = 0;
    float timeJump = 0;
    int nextFrameRun = 0;
    int nextFrameJump = 0;
    int totalFramesRun;
    int totalFramesJump;
    int currentRun = 0;
    int currentJump = 0;
    SpriteRenderer _spriteRenderer;
    Sprite[] spritesRun;
    Sprite[] spritesJump;
    bool white = true;
    bool isRunning = true;
    bool _idle = false;

    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // The equipped skin index from save data picks the sprite arrays once here, so the arrays
        // do not follow a skin change made after Start.
        spritesRun = playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].playerSpritesRun;
        spritesJump = playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].playerSpritesJump;
        totalFramesJump = spritesJump.Length;
        totalFramesRun = spritesRun.Length;
    }

    void Update()
    {
        if (Singleton<GamePlayManager>.Instance.GetIsPaused()) {
            return;
        }
        if (Singleton<GameManager>.Instance.GetState() != State.Game) {
            return;
        }
        // A completed level keeps the run loop going even when idle or not running.
        if((isRunning && !_idle) || Singleton<GamePlayManager>.Instance.GetIsLevelCompleted())
        {
            timeRun += Time.deltaTime;
            if (timeRun >= playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].runAnimTime)
            {
                // Wrapping keeps timeRun in [0, runAnimTime), so the frame index below stays under
                // the frame count.
                timeRun = timeRun % playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].runAnimTime;
            }
            // The frame is the elapsed fraction of the cycle times the frame count, truncated:
            // with runAnimTime 0.5, 8 frames and timeRun 0.3, 0.6 x 8 = 4.8 gives frame 4.
            nextFrameRun = ((int)(timeRun / playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].runAnimTime * totalFramesRun));
            
            // The sprite is reassigned only when the frame index changes.
            if (nextFrameRun != currentRun)
            {
                _spriteRenderer.sprite = spritesRun[nextFrameRun];
                currentRun = nextFrameRun;
            }
        }
        else if(!isRunning && !_idle)
        {
            timeJump += Time.deltaTime;
            if (timeJump >= playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].jumpAnimTime)
            {
                timeJump = timeJump % playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].jumpAnimTime;
            }
            // Same mapping as the run loop, using jumpAnimTime and the jump frame count.
            nextFrameJump = ((int)(timeJump / playerSkinData.playerSkinItems[Singleton<SaveManager>.Instance.saveData.equippedPlayerSkin].jumpAnimTime * totalFramesJump));

            if (nextFrameJump != currentJump)
            {
                _spriteRenderer.sprite = spritesJump[nextFrameJump];
                currentJump = nextFrameJump;
            }
        }
    }

    public IEnumerator RespawnLightAnimation()
    {
        float duration = 0.5f;
        float time = 0;

        SpriteRenderer renderer = spriteRespawnLight.GetComponent<SpriteRenderer>();
        Color startColor = new Color(1, 1, 1, 1);
        Color endColor = new Color(1, 1, 1, 0);

        Vector3 startScale = new Vector3(0.83f, 11.1f, 1);
        Vector3 endScale = new Vector3(0, 11.1f, 1);

        spriteRespawnLight.gameObject.SetActive(true);
        // Over 0.5 seconds the light fades from opaque to clear and narrows from width 0.83 to 0
        // while keeping height 11.1, stepping once per physics tick, then hides.
        while (time < duration)
        {
            renderer.material.color = Color32.Lerp(startColor, endColor, time / duration);
            spriteRespawnLight.transform.localScale = Vector3.Lerp(startScale, endScale, time / duration);

            // Time advances by fixedDeltaTime because each step waits for the next fixed update.
            time += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        spriteRespawnLight.gameObject.SetActive(false);
    }

    public IEnumerator DeathCircleAnimation(ColorType colorType)
    {
        float duration = 0.5f;
        float time = 0;

        SpriteRenderer renderer = spriteDeathCircle.GetComponent<SpriteRenderer>();

        // Starts in the skin colour for colorType and fades its alpha to zero while growing from
        // scale 0 to 8 over 0.5 seconds, then hides.
        Color startColor = Singleton<SkinManager>.Instance.GetColor(colorType);
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);

        Vector3 startScale = new Vector3(0, 0, 1);
        Vector3 endScale = new Vector3(8, 8, 1);

        spriteDeathCircle.gameObject.SetActive(true);
        while (time < duration)
        {
            renderer.material.color = Color32.Lerp(startColor, endColor, time / duration);
            spriteDeathCircle.transform.localScale = Vector3.Lerp(startScale, endScale, time / duration);
            
            time += Time.deltaTime;
            yield return null;
        }
        spriteDeathCircle.gameObject.SetActive(false);
        yield return null;
    }

    public void SetIsRunning(bool value)
    {
        isRunning = value;
        // Switching loops resets the other loop's timer and frame index so that loop restarts from
        // its beginning next time.
        if (isRunning)
        {
            currentJump = 0;
            timeJump = 0;
        }
        else
        {
            timeRun = 0;
            currentRun = 0;
        }
    }

    public void SetPlayerIdle(bool value)
    {
        _idle = value;
        if (_idle)
        {
            // Idle shows the first run frame, and Update stops advancing either loop until idle is
            // cleared, unless the level is completed.
            _spriteRenderer.sprite = spritesRun[0];
        }
    }
}
