/*
 * Drives the player's sprite-sheet animation on a textured plane. Each frame Update reads the
 * state from Player_Movement and calls one per-state method, which picks a texture, its tile grid
 * and a frame rate. Update_Tile then moves the material's "_baseText" offset and scale to the
 * current cell. The per-state methods and Update_Tile share uIndex, vIndex, the tile counts,
 * framesPerSecond and StopAnimation, so a method must set these before Update_Tile runs in the
 * same frame. Some one-shot animations write back to Player_Movement when they end: spawning
 * switches the state, and a death sequence clears the kill type.
 */
using UnityEngine;

public class Player_Animation : MonoBehaviour
{
    Vector2 size;
    Vector2 offset;
    /// <summary>
    /// Frame counter derived from time. It only detects that a new frame is due and does not choose
    /// which cell is shown.
    /// </summary>
    int index;
    /// <summary>
    /// Column and row of the cell being drawn, counted from the top-left of the sheet. One-shot
    /// animations compare them with their last cell to detect the end.
    /// </summary>
    float uIndex;
    float vIndex;
    /// <summary>
    /// Value of index at the last step, so the cell advances once per change of index.
    /// </summary>
    int lastIndex;

    /// <summary>
    /// Set once the jump sheet has reached its last cell, after which the air sheet loops until the
    /// player lands.
    /// </summary>
    bool AirLoop;

    /// <summary>
    /// When true, Update_Tile leaves the offset and cell untouched, freezing the current frame.
    /// Most per-state methods set it again on each call.
    /// </summary>
    public bool StopAnimation;

    /// <summary>
    /// Applied as the material's color once in Start.
    /// </summary>
    public Color CustomLighting = new Color(0.75f, 0.75f, 0.75f, 1f);

    //------ Textures
    public Texture2D girlIdle;
    public Texture2D girlRun;
    public Texture2D girlPush;
    public Texture2D girlSpikes;
    public Texture2D girlBeam;
    public Texture2D girlBurn;
    public Texture2D girlSpawn;
    public Texture2D girlClimb;
    public Texture2D girlJump;
    public Texture2D girlAir;
    public Texture2D girlFly;
    public Texture2D girlSwimming;
    //------ Textures


    //-------- Animation controls
    int uvAnimationTileX = 1;
    /// <summary>
    /// Tile grid of the texture being shown. It is copied from the matching X/Y pair only when the
    /// texture is swapped.
    /// </summary>
    int uvAnimationTileY = 1;
    int framesPerSecond = 1;
    //-------- Animation controls

    //---------- Reset Animation(first frame) checker
    bool resetAnim = true;
    /// <summary>
    /// One flag per death kind. Each is rearmed whenever that kind is not active, so the next death
    /// of that kind starts from its first cell.
    /// </summary>
    bool resetDeathAnim1 = true;
    bool resetDeathAnim2 = true;
    bool resetDeathAnim3 = true;
    //---------- Reset Animation(first frame) checker

    //------------ 2DPlane Tile ANimation

    [Header("Texture Tiling")] //X and Y for Animations Frames
    public int girlIdleX = 1;
    /// <summary>
    /// Each X/Y pair is the columns and rows of the matching texture and must fit its layout, since
    /// a cell is drawn as 1/X by 1/Y of the texture.
    /// </summary>
    public int girlIdleY = 1;
    [Space(5)]
    public int girlRunX = 7;
    public int girlRunY = 4;
    [Space(5)]
    public int girlPushX = 7;
    public int girlPushY = 4;[Space(5)]
    public int girlSpikesX = 4;
    public int girlSpikesY = 2;[Space(5)]
    public int girlBeamX = 4;
    public int girlBeamY = 2;[Space(5)]
    public int girlBurnX = 5;
    public int girlBurnY = 1;[Space(5)]
    public int girlSpawnX = 12;
    public int girlSpawnY = 1;[Space(5)]
    public int girlClimbX = 8;
    public int girlClimbY = 2;[Space(5)]
    public int girlJumpX = 17;
    public int girlJumpY = 2;[Space(5)]
    public int girlAirX = 13;
    public int girlAirY = 2;[Space(5)]
    public int girlFlyX = 3;
    public int girlFlyY = 3;[Space(5)]
    public int girlSwimmingX = 3;
    public int girlSwimmingY = 3;
    //------------ 2DPlane Tile ANimation

    public bool crowCatched;
    /// <summary>
    /// Copy of Player_Movement's state, refreshed at the start of every Update.
    /// </summary>
    Player_Movement.PlayerState estadoPlayer;

    void Start()
    {
        renderer.material.color = CustomLighting;
    }

    void Update()
    {
        estadoPlayer = GetComponent<Player_Movement>().estadoPlayer;
        switch (estadoPlayer)
        {
            // Spawn is the only case with no Update_Tile after it, because Spawn_Animation
            // advances frames itself and only while unfinished.
            case Player_Movement.PlayerState.Spawn:
                Spawn_Animation();
                break;
            case Player_Movement.PlayerState.Normal:
                Normal_Animation();
                Update_Tile();
                break;
            case Player_Movement.PlayerState.Fly:
                Fly_Animation();
                Update_Tile();
                break;
            case Player_Movement.PlayerState.Ladder:
                Ladder_Animation();
                Update_Tile();
                break;
            case Player_Movement.PlayerState.Death:
                Death_Animation();
                Update_Tile();
                break;
            case Player_Movement.PlayerState.Swimming:
                Swimming_Animation();
                Update_Tile();
                break;
        }
    }

    void Update_Tile()
    {
        //---------- 2DPlane Tile ANimation
        if (!StopAnimation)
        {

            // Example: at 10 fps and Time.time 3.47 with the 12x1 spawn sheet, index is 34 % 12 =
            // 10. It changes about every tenth of a second.
            index = (int)(Time.time * framesPerSecond) % (uvAnimationTileX * uvAnimationTileY);
            size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
            // UV origin is bottom-left, so rows are counted down from the top. For the 7x4 run
            // sheet with uIndex 2 and vIndex 1, size is (1/7, 0.25) and offset is (2/7, 1 - 0.25 -
            // 0.25 = 0.5).
            offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);

            // The offset is applied before the cell advances below, so the new cell appears on the
            // next Update.
            renderer.material.SetTextureOffset("_baseText", offset);
            renderer.material.SetTextureScale("_baseText", size);
            
            // Steps just one cell per change of index, so a long frame does not skip cells.
            if (index != lastIndex)
            {
                uIndex++;
                if (uIndex >= uvAnimationTileX)
                {
                    uIndex = 0;
                    // With a single row vIndex stays 0 and the strip loops across its columns.
                    if (uvAnimationTileY > 1)
                    {
                        vIndex++;
                    }
                    // After the last row the walk returns to the first, so looping sheets repeat.
                    if (vIndex >= uvAnimationTileY)
                    {
                        vIndex = 0;
                    }
                }
                lastIndex = index;
            }
        }
        //---------- 2DPlane Tile ANimation
    }
    void Spawn_Animation()
    {
        StopAnimation = false;
        framesPerSecond = 10;
        if (renderer.material.GetTexture("_baseText") != girlSpawn)
        {
            renderer.material.SetTexture("_baseText", girlSpawn);
            //This is to prevent constent switches between textures, wich can lead to changing the animation's frames number if they're different
            uvAnimationTileX = girlSpawnX;
            uvAnimationTileY = girlSpawnY;
        }

        // The end test runs before stepping. With the 12x1 spawn sheet it matches at uIndex 11,
        // vIndex 0. The indices are zeroed so the next animation starts at its first cell, and
        // control passes to the Normal state.
        if (uIndex == girlSpawnX-1 && vIndex == girlSpawnY-1)
        {
            uIndex = 0;
            vIndex = 0;
            StopAnimation = true;

            GetComponent<Player_Movement>().estadoPlayer = Player_Movement.PlayerState.Normal;
        }
        else
        {
            Update_Tile();
        }       
    }

    void Swimming_Animation()
    {
        // This test and the next are exact opposites. Each frame uses either the fly texture at 8
        // fps with no direction held, or the swimming texture at 15 fps.
        if (!MasterInput.GetButton("Left") && !MasterInput.GetButton("Right") && !MasterInput.GetButton("Forward") && !MasterInput.GetButton("Backward"))
        {
            StopAnimation = false;
            framesPerSecond = 8;
            if (renderer.material.GetTexture("_baseText") != girlFly)
            {
                renderer.material.SetTexture("_baseText", girlFly);
                //This is to prevent constent switches between textures, wich can lead to changing the animation's frames number if they're different
                uvAnimationTileX = girlFlyX;
                uvAnimationTileY = girlFlyY;
            }
        }

        if (MasterInput.GetButton("Left") || MasterInput.GetButton("Right") || MasterInput.GetButton("Forward") || MasterInput.GetButton("Backward"))
        {
            StopAnimation = false;
            framesPerSecond = 15;
            if (renderer.material.GetTexture("_baseText") != girlSwimming)
            {
                renderer.material.SetTexture("_baseText", girlSwimming);
                //This is to prevent constent switches between textures, wich can lead to changing the animation's frames number if they're different
                uvAnimationTileX = girlSwimmingX;
                uvAnimationTileY = girlSwimmingY;
            }
        }
    }

    void Normal_Animation()
    {
        StopAnimation = false;

        // Grounded idle is the default. The Left/Right checks below can override it in the same
        // call, so the last matching branch decides the texture.
        if (!GetComponent<Player_Movement>().onAir)
        {
            framesPerSecond = 10;
            if (renderer.material.GetTexture("_baseText") != girlIdle)
            {
                renderer.material.SetTexture("_baseText", girlIdle);
                //This is to prevent constent switches between textures, wich can lead to changing the animation's frames number if they're different
                uvAnimationTileX = girlIdleX;
                uvAnimationTileY = girlIdleY;
            }
        }

        //------------ Run animation Right and Left
        if (MasterInput.GetButton("Left") && !GetComponent<Player_Movement>().onAir)
        {
            // Pushing takes priority over running. When blocked in front and unable to push, the
            // idle texture set above stays.
            if (GetComponent<Player_Movement>().canPush)
            {
                framesPerSecond = 10;
                if (renderer.material.GetTexture("_baseText") != girlPush)
                {
                    renderer.material.SetTexture("_baseText", girlPush);
                    uvAnimationTileY = girlPushY;
                    uvAnimationTileX = girlPushX;
                }
            }
            else if (!GetComponent<Player_Movement>().frontBlock)
            {
                framesPerSecond = 25;
                if (renderer.material.GetTexture("_baseText") != girlRun)
                {
                    renderer.material.SetTexture("_baseText", girlRun);
                    uvAnimationTileY = girlRunY;
                    uvAnimationTileX = girlRunX;
                }
            }
        }

        // Same choice as for Left, so holding both gives the same result.
        if (MasterInput.GetButton("Right") && !GetComponent<Player_Movement>().onAir)
        {
            if (GetComponent<Player_Movement>().canPush)
            {
                framesPerSecond = 10;
                if (renderer.material.GetTexture("_baseText") != girlPush)
                {
                    renderer.material.SetTexture("_baseText", girlPush);
                    uvAnimationTileY = girlPushY;
                    uvAnimationTileX = girlPushX;
                }
            }
            else if (!GetComponent<Player_Movement>().frontBlock)
            {
                framesPerSecond = 25;
                if (renderer.material.GetTexture("_baseText") != girlRun)
                {
                    renderer.material.SetTexture("_baseText", girlRun);
                    uvAnimationTileY = girlRunY;
                    uvAnimationTileX = girlRunX;
                }
            }
        }
        //------------ Run animation Right and Left



        //------------ Air and Jump Animation
        if (GetComponent<Player_Movement>().onAir)
        {
            // On the first airborne frame the indices are zeroed so the jump sheet starts at its
            // first cell.
            if (resetAnim) { uIndex = 0; vIndex = 0; resetAnim = false; }

            if (!AirLoop)
            {
                framesPerSecond = 15;
                if (renderer.material.GetTexture("_baseText") != girlJump)
                {
                    renderer.material.SetTexture("_baseText", girlJump);
                    uvAnimationTileX = girlJumpX;
                    uvAnimationTileY = girlJumpY;
                }

                // With the 17x2 jump sheet this fires at uIndex 16, vIndex 1.
                if (uIndex == girlJumpX - 1 && vIndex == girlJumpY - 1)
                {
                    AirLoop = true;
                }
            }
            else
            {
                if (renderer.material.GetTexture("_baseText") != girlAir)
                {
                    renderer.material.SetTexture("_baseText", girlAir);
                    // The rate is set here only when the air texture is first applied.
                    // framesPerSecond keeps its value until another branch changes it.
                    framesPerSecond = 15;
                    uvAnimationTileX = girlAirX;
                    uvAnimationTileY = girlAirY;
                }
            }
        }
        else
        {
            // Landing rearms both flags, so the next jump plays the jump sheet again from its
            // start.
            resetAnim = true;
            AirLoop = false;
        }
        //------------ Air and Jump Animation

    }

    void Fly_Animation()
    {
        StopAnimation = false;

        // The fly sheet is used when caught or when the state saved before flying is Swimming.
        // Otherwise idle is shown.
        if ((crowCatched) || GetComponent<Player_Movement>().BackupPlayerState == Player_Movement.PlayerState.Swimming)
        {
            framesPerSecond = 15;
            if (renderer.material.GetTexture("_baseText") != girlFly)
            {
                renderer.material.SetTexture("_baseText", girlFly);
                uvAnimationTileX = girlFlyX;
                uvAnimationTileY = girlFlyY;
            }
        }
        else
        {
            framesPerSecond = 10;
            // Unlike the other branches, this sets the texture and grid on every call without
            // checking the current texture.
            renderer.material.SetTexture("_baseText", girlIdle);
            uvAnimationTileX = girlIdleX;
            uvAnimationTileY = girlIdleY;
        }


    }
    void Ladder_Animation()
    {
        // Stopped by default, so the climb freezes on its current cell while neither Forward nor
        // Backward is held.
        StopAnimation = true;

        if(MasterInput.GetButton("Forward"))
        {
            StopAnimation = false;
            framesPerSecond = 40;
            if (renderer.material.GetTexture("_baseText") != girlClimb)
            {
                renderer.material.SetTexture("_baseText", girlClimb);
                uvAnimationTileX = girlClimbX;
                uvAnimationTileY = girlClimbY;
            }
        }

        if(MasterInput.GetButton("Backward"))
        {
            StopAnimation = false;
            framesPerSecond = 40;
            if (renderer.material.GetTexture("_baseText") != girlClimb)
            {
                renderer.material.SetTexture("_baseText", girlClimb);
                uvAnimationTileX = girlClimbX;
                uvAnimationTileY = girlClimbY;
            }
        }

    }

    void Death_Animation()
    {
        StopAnimation = false;

        // A Normal kill hides the sprite. The one-shot death sequences set the kill type to Normal
        // when they end, so the sprite is hidden from the following frame.
        if (GetComponent<Player_Movement>().Killtype == Player_Movement.KillTypes.Normal)
        {
            renderer.enabled = false;
        }

        if (GetComponent<Player_Movement>().Killtype == Player_Movement.KillTypes.Spikes)
        {
            // Called on every frame while the spikes kill type is active.
            Grid.SFX.PlaySFX("Death_Spikes");

            if (resetDeathAnim1) { uIndex = 0; vIndex = 0; resetDeathAnim1 = false; }
            framesPerSecond = 10;
            if (renderer.material.GetTexture("_baseText") != girlSpikes)
            {
                renderer.material.SetTexture("_baseText", girlSpikes);
                uvAnimationTileX = girlSpikesX;
                uvAnimationTileY = girlSpikesY;
            }

            // With the 4x2 spikes sheet this matches at uIndex 3, vIndex 1.
            if (uIndex == girlSpikesX - 1 && vIndex == girlSpikesY - 1)
            {
                StopAnimation = true;
                GetComponent<Player_Movement>().Killtype = Player_Movement.KillTypes.Normal;
                return; // the later types' checks would clear the stop
            }
        }
        else
        {
            // Runs for any other kill type, rearming the reset flag and clearing the stop.
            resetDeathAnim1 = true;
            StopAnimation = false;
        }

        if (GetComponent<Player_Movement>().Killtype == Player_Movement.KillTypes.Beam)
        {
            Grid.SFX.PlaySFX("Death_Beam");

            if (resetDeathAnim2) { uIndex = 0; vIndex = 0; resetDeathAnim2 = false; }
            framesPerSecond = 10;
            if (renderer.material.GetTexture("_baseText") != girlBeam)
            {
                renderer.material.SetTexture("_baseText", girlBeam);
                uvAnimationTileX = girlBeamX;
                uvAnimationTileY = girlBeamY;
            }


            if (uIndex == girlBeamX - 1 && vIndex == girlBeamY - 1)
            {
                StopAnimation = true;
                GetComponent<Player_Movement>().Killtype = Player_Movement.KillTypes.Normal;
                return;
            }
        }
        else
        {
            resetDeathAnim2 = true;
            StopAnimation = false;
        }

        if (GetComponent<Player_Movement>().Killtype == Player_Movement.KillTypes.Fire)
        {
            if (resetDeathAnim3) { uIndex = 0; vIndex = 0; resetDeathAnim3 = false; }
            framesPerSecond = 6;
            if (renderer.material.GetTexture("_baseText") != girlBurn)
            {
                renderer.material.SetTexture("_baseText", girlBurn);
                uvAnimationTileX = girlBurnX;
                uvAnimationTileY = girlBurnY;
            }

            // No early return is needed because this is the last check, so the stop holds for this
            // frame's Update_Tile.
            if (uIndex == girlBurnX - 1 && vIndex == girlBurnY - 1)
            {
                StopAnimation = true;
                GetComponent<Player_Movement>().Killtype = Player_Movement.KillTypes.Normal;
            }
        }
        else
        {
            resetDeathAnim3 = true;
            StopAnimation = false;
        }
    }

}
