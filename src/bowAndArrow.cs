/*
 * Runs an archery defense game as one scene-persistent Unity controller: it switches UI canvases
 * between menu, instructions, highscore, game, game-over, hero and popup screens, aims and fires
 * arrows from mouse input each frame, and spawns enemy waves from a coroutine. Start fills the
 * enemy prefab table, initializes ads and the Facebook SDK, builds the three-point bow string
 * line, loads saved level values from PlayerPrefs and only then starts SpawnWaves. The wave loop
 * spawns only while gameState is game and no "Enemy" object remains, and after a finished wave it
 * raises turn and hazardCount, which the next wave saves. The hero path goes from getHeroArmy
 * through clicButtonGet and a rewarded ad to StartGetHero, which picks an Army name that startGame
 * shows and createArmy spawns. Shared state includes score, turn, arrows, the current arrow object
 * and the *_init snapshots that resetGame restores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Bow input, wave spawning, UI canvas switching, saved progress and ad callbacks all live in this
/// one component, reached by other code through the static instance.
/// </summary>
public class bowAndArrow : MonoBehaviour
{
    #region GAME MANAGER
    /// <summary>
    /// Set by the first Awake; any later copy of this component destroys its own GameObject, so
    /// instance keeps pointing at the first one across scene loads.
    /// </summary>
    public static bowAndArrow instance = null;
    //reference static
    public string Army = "";
    public int indexRight = 0;
    /// <summary>
    /// Shown only by startGame when no hero has been chosen, and hidden once Army holds a name.
    /// </summary>
    public Button heroButton;
    /// <summary>
    /// Update reacts only to menu and game; instructions, over and hiscore have empty branches, and
    /// hero, popup and level have no branch, so no input is read per frame in those states.
    /// </summary>
    public enum GameStates
    {
        menu,           //active menu state
        instructions,   //active instructions state
        game,           //active game state (gameplay)
        over,            //active game state (over screen)
        hiscore,        //active game state (hiscore screen),
        hero,
        popup,
        level
    }
    //variable game states
    public GameStates gameState;
    //variable canvas
    public Canvas menuCanvas, instructionsCanvas, highscoreCanvas, gameCanvas, gameOverCanvas, getHero, popupSuccess, levelUp;

    //variable ui
    public Text arrowText, scoreText, endscoreText, actualHighscoreText, newHighscoreText, newHighText, heroText;

    //variable value static
    private float arrowStartX;
    /// <summary>
    /// Shown with the "LEVEL : " label by showArrows; Start and each new wave set it to turn_init,
    /// so it tracks the wave number rather than counting shots.
    /// </summary>
    public int arrows = 20;
    /// <summary>
    /// Raised by setPoints, restored to score_init by resetGame, saved under "score" by saveLevel,
    /// and compared with the all-time best stored under "Score".
    /// </summary>
    public int score;
    /// <summary>
    /// Wave number that selects the enemy mix in SpawnWaves and the hero in StartGetHero; it grows
    /// by one only after a wave spawns completely.
    /// </summary>
    public int turn = 1;

    //ray cast
    private Ray mouseRay1;
    /// <summary>
    /// Filled by the Physics.Raycast in prepareArrow; only its point is read.
    /// </summary>
    private RaycastHit rayHit;

    //mouse position on the scene
    private float posX, posY;

    //game objects
    public GameObject bowString, arrowPrefab, gameManager, risingText;
    /// <summary>
    /// Arrow currently on the bow; createArrow replaces it, and shootArrow moves it under
    /// gameManager before the next one is made.
    /// </summary>
    private GameObject arrow;

    //sound
    public AudioClip stringPull, stringRelease, arrowSwoosh, backgroundMusic, attackAllSoundLightning, attackAllSoundBurn;
    //sound
    public AudioClip enemyAutoSound;
    /// <summary>
    /// PlayOneShot layers the clip over whatever the shared AudioSource is playing, so the
    /// background music started by startGame keeps going.
    /// </summary>
    public void PlayenemySound()
    {
        // Looks up the AudioSource on every call; the GameObject needs one or this throws.
        GetComponent<AudioSource>().PlayOneShot(enemyAutoSound);
    }

    //sounds played
    private bool stringPullSoundPlayed = false, stringReleaseSoundPlayed = false, arrowSwooshSoundPlayed = false;

    //bow
    private List<Vector3> bowStringPosition;
    /// <summary>
    /// Added to bowString in Start; drawBowString fetches it again with GetComponent each frame.
    /// </summary>
    private LineRenderer bowStringLinerenderer;

    //arrow
    private float length;
    /// <summary>
    /// arrowShot stops prepareArrow from turning the bow after release until createArrow clears it;
    /// arrowPrepared gates the release branch in Update; disableshot keeps more than one
    /// reCreateArrow coroutine from running at once.
    /// </summary>
    private bool arrowShot, arrowPrepared, disableshot;
    /// <summary>
    /// stringRestPosition is the middle string point at rest, and stringPullout is the middle point
    /// drawn each frame; prepareArrow moves it left by the pull length and shootArrow puts it back.
    /// </summary>
    private Vector3 stringRestPosition = new Vector3(-0.44f, -0.06f, 2.0f), stringPullout;

    /// <summary>
    /// Singleton setup. Destroy is deferred to the end of the frame, so a duplicate still reaches
    /// DontDestroyOnLoad below before it goes away.
    /// </summary>
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)

            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Clears the field and returns stats to the last loaded snapshot. Every object tagged Enemy,
    /// Skill or Army is destroyed, then score, turn and the spawn settings take their *_init
    /// values.
    /// </summary>
    private void resetGame()
    {
        GameObject[] allObject = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < allObject.Length; i++)
        {
            // Destroy takes effect at the end of the frame, so these objects can still be found by
            // tag during the rest of this frame.
            Destroy(allObject[i]);
        }
        allObject = GameObject.FindGameObjectsWithTag("Skill");
        for (int i = 0; i < allObject.Length; i++)
        {
            Destroy(allObject[i]);
        }

        allObject = GameObject.FindGameObjectsWithTag("Army");
        for (int i = 0; i < allObject.Length; i++)
        {
            Destroy(allObject[i]);
        }

        // The *_init values come from the last loadLevel, so a reset returns to the start of the
        // current saved wave, not to wave 1; after loading turn 7, a reset sets turn back to 7.
        score = score_init;
        turn = turn_init;
        hazardCount = hazardCount_init;
        spawnWait = spawnWait_init;
        startWait = startWait_init;
        waveWait = waveWait_init;

        // Matches the name that createArrow gives every arrow; a fired arrow that still exists
        // keeps that name, so then no new arrow is made here.
        if (GameObject.Find("arrow") == null)
        {
            // Its parameter is overwritten inside createArrow, so the value passed has no effect.
            createArrow(true);
        }
    }
    /// <summary>
    /// Writes the starting values (4 enemies, 2s between spawns, 3s start and wave waits, score 0,
    /// turn 1) to PlayerPrefs only; the in-memory fields keep their values until the next
    /// loadLevel.
    /// </summary>
    public void resetLevel()
    {
        PlayerPrefs.SetInt("hazardCount", 4);
        PlayerPrefs.SetFloat("spawnWait", 2f);
        PlayerPrefs.SetFloat("startWait", 3f);
        PlayerPrefs.SetFloat("waveWait", 3f);

        PlayerPrefs.SetInt("score", 0);
        PlayerPrefs.SetInt("turn", 1);
    }
    /// <summary>
    /// Called at the start of each wave, after the previous wave's turn++ and hazardCount += 4, so
    /// the saved values describe the wave about to spawn.
    /// </summary>
    public void saveLevel()
    {
        PlayerPrefs.SetInt("hazardCount", hazardCount);
        PlayerPrefs.SetFloat("spawnWait", spawnWait);
        PlayerPrefs.SetFloat("startWait", startWait);
        PlayerPrefs.SetFloat("waveWait", waveWait);

        PlayerPrefs.SetInt("score", score);
        PlayerPrefs.SetInt("turn", turn);
    }
    /// <summary>
    /// Each PlayerPrefs read falls back to the field's current value when the key is absent, so a
    /// first run keeps the inspector values. Every value is also copied into its *_init field,
    /// which becomes the point that resetGame returns to.
    /// </summary>
    public void loadLevel()
    {
        hazardCount = PlayerPrefs.GetInt("hazardCount", hazardCount);
        hazardCount_init = hazardCount;
        spawnWait = PlayerPrefs.GetFloat("spawnWait", spawnWait);
        spawnWait_init = spawnWait;
        startWait = PlayerPrefs.GetFloat("startWait", startWait);
        startWait_init = startWait;
        waveWait = PlayerPrefs.GetFloat("waveWait", waveWait);
        waveWait_init = waveWait;

        score = PlayerPrefs.GetInt("score", score);
        score_init = score;
        turn = PlayerPrefs.GetInt("turn", turn);
        turn_init = turn;
    }
    // Use this for initialization
    private GameObject[] arrEnemys = new GameObject[15];
    /// <summary>
    /// Unity calls this once before the first Update; the order inside matters because the saved
    /// level must be loaded before the spawn coroutine first runs.
    /// </summary>
    void Start()
    {
        // SpawnWaves picks from this table by index: Random.Range(4, 7) on ints excludes the upper
        // bound, so it yields 4, 5 or 6, which are BlueFairy, GreenFairy and RedFairy here.
        arrEnemys[0] = BronzeKnight;
        arrEnemys[1] = ElfArrow;
        arrEnemys[2] = ElfSword;
        arrEnemys[3] = ElfWand;
        arrEnemys[4] = BlueFairy;
        arrEnemys[5] = GreenFairy;
        arrEnemys[6] = RedFairy;
        arrEnemys[7] = GoldKnight;
        arrEnemys[8] = Lv1Troll;
        arrEnemys[9] = Lv2Troll;
        arrEnemys[10] = Lv3Troll;
        arrEnemys[11] = Lv1ORK;
        arrEnemys[12] = Lv2ORK;
        arrEnemys[13] = SilveKnight;
        //Initialize the SDK
        Facebook.Unity.FB.Init(OnInitComplete, OnHideUnity);

        string gameId_unityAds = "YOUR_UNITY_ADS_GAME_ID";

        // The second argument of Advertisement.Initialize turns on test mode.
        Advertisement.Initialize(gameId_unityAds, true);
        AdsController.instance.initAds();

        //show and hide menu and game canvases
        menuCanvas.enabled = true;
        // Only the menu starts visible; the levelUp canvas is not touched here.
        instructionsCanvas.enabled = false;
        highscoreCanvas.enabled = false;
        gameCanvas.enabled = false;
        gameOverCanvas.enabled = false;
        getHero.enabled = false;
        popupSuccess.enabled = false;

        //initialize player's score
        initScore();

        //arrow instantiate
        createArrow(true);

        //add line renderer to the string
        bowStringLinerenderer = bowString.AddComponent<LineRenderer>();
        // Three points: top tip, middle nock and bottom tip; only the middle one moves when the
        // string is drawn.
        bowStringLinerenderer.SetVertexCount(3);
        bowStringLinerenderer.SetWidth(0.05f, 0.05f);
        // Points are in bowString's local space, so the string turns with the bow when
        // prepareArrow rotates it.
        bowStringLinerenderer.useWorldSpace = false;
        bowStringLinerenderer.material = Resources.Load("Materials/bowStringMaterial") as Material;
        //initialize a LinerRender for the string of the bow
        bowStringPosition = new List<Vector3>();
        // Entries 0 and 2 are reused by drawBowString every frame; entry 1 is replaced there by
        // stringPullout.
        bowStringPosition.Add(new Vector3(-0.44f, 1.43f, -5.0f));
        bowStringPosition.Add(new Vector3(-0.44f, -0.06f, -5.0f));
        bowStringPosition.Add(new Vector3(-0.43f, -1.32f, -5.0f));

        bowStringLinerenderer.SetPosition(0, bowStringPosition[0]);
        bowStringLinerenderer.SetPosition(1, bowStringPosition[1]);
        bowStringLinerenderer.SetPosition(2, bowStringPosition[2]);

        //initialize the horizontal position of the arrow
        arrowStartX = 0.7f;

        //stringPullout position initialize
        stringPullout = stringRestPosition;

        // An iterator body does not run until StartCoroutine first advances it, so the startWait
        // it reads is the value loadLevel sets next.
        coroutine = SpawnWaves(); //coroutine to spawnWaves
        loadLevel();

        // Uses the snapshot rather than turn, so the label shows the loaded wave number.
        arrows = turn_init;

        // The coroutine keeps running for the life of this object; state checks inside it, not
        // stopping it, pause spawning.
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Spawns one hero army at spawnValuesArmy when Army names a known prefab. The clone is renamed
    /// to the key so later name lookups match, and it is shrunk to 80% in x and y.
    /// </summary>
    public void createArmy()
    {
        if (Army != "")
        {
            Vector3 posSpawnArmy = new Vector3(spawnValuesArmy.x, spawnValuesArmy.y, spawnValuesArmy.z);
            Quaternion spawnRotationArmy = Quaternion.Euler(0, 0, 0);
            GameObject cloneArmy = null;
            switch (Army)
            {
                case "GoldKnightArmy":
                    cloneArmy = Instantiate(GoldKnightArmy, posSpawnArmy, spawnRotationArmy);
                    cloneArmy.name = "GoldKnightArmy";
                    break;
                case "Lv1ORKArmy":
                    cloneArmy = Instantiate(Lv1ORKArmy, posSpawnArmy, spawnRotationArmy);
                    cloneArmy.name = "Lv1ORKArmy";
                    break;
                case "Lv1TrollArmy":
                    cloneArmy = Instantiate(Lv1TrollArmy, posSpawnArmy, spawnRotationArmy);
                    cloneArmy.name = "Lv1TrollArmy";
                    break;
                case "Lv2ORKArmy":
                    cloneArmy = Instantiate(Lv2ORKArmy, posSpawnArmy, spawnRotationArmy);
                    cloneArmy.name = "Lv2ORKArmy";
                    break;
                case "Lv2TrollArmy":
                    cloneArmy = Instantiate(Lv2TrollArmy, posSpawnArmy, spawnRotationArmy);
                    cloneArmy.name = "Lv2TrollArmy";
                    break;
                case "Lv3TrollArmy":
                    cloneArmy = Instantiate(Lv3TrollArmy, posSpawnArmy, spawnRotationArmy);
                    cloneArmy.name = "Lv3TrollArmy";
                    break;
                case "SilveKnightArmy":
                    cloneArmy = Instantiate(SilveKnightArmy, posSpawnArmy, spawnRotationArmy);
                    cloneArmy.name = "SilveKnightArmy";
                    break;
                default:

                    break;
            }
            // x and y are scaled by 0.8 while z stays as it is; a prefab of scale (1,1,1) ends at
            // (0.8,0.8,1).
            cloneArmy.gameObject.transform.localScale = new Vector3(cloneArmy.gameObject.transform.localScale.x * 0.8f, cloneArmy.gameObject.transform.localScale.y * 0.8f, cloneArmy.gameObject.transform.localScale.z);

        }
    }
    /// <summary>
    /// Clearing Army means the next game starts without a hero. The over state makes SpawnWaves
    /// stop spawning and Update ignore input, but enemies stay on screen until a later resetGame.
    /// </summary>
    public void gotoEndGame()
    {
        Army = "";
        gameState = GameStates.over;
        // Any shown ad is torn down before the game-over canvas appears, then ads are set up again
        // for the next screen.
        AdsController.instance.destroyLastAds();
        gameOverCanvas.enabled = true;
        AdsController.instance.initAds();
    }
    // Update is called once per frame
    void Update()
    {

        // Per-frame dispatch on gameState; only menu and game read input.
        switch (gameState)
        {
            case GameStates.menu:
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape on the menu exits the application; on some platforms, such as the
                    // editor, Application.Quit does nothing.
                    Application.Quit();
                }
                break;
            case GameStates.game:
                // Labels are rewritten every game frame rather than when the values change.
                showArrows();
                showScore();
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape during play returns to the menu, and showMenu also wipes the field
                    // through resetGame.
                    showMenu();
                }
                // GetMouseButton is true on every frame the button is held, so aiming follows the
                // cursor; the pull sound plays once per arrow because createArrow clears its flag.
                if (Input.GetMouseButton(0))
                {
                    if (!stringPullSoundPlayed)
                    {
                        GetComponent<AudioSource>().PlayOneShot(stringPull);
                        stringPullSoundPlayed = true;
                    }
                    prepareArrow();
                }
                // GetMouseButtonUp is true only on the release frame; arrowPrepared is set by
                // prepareArrow, so a release needs at least one held frame before it since the
                // last createArrow.
                if (Input.GetMouseButtonUp(0) && arrowPrepared)
                {
                    if (!stringReleaseSoundPlayed)
                    {
                        GetComponent<AudioSource>().PlayOneShot(stringRelease);
                        stringReleaseSoundPlayed = true;
                    }
                    if (!arrowSwooshSoundPlayed)
                    {
                        GetComponent<AudioSource>().PlayOneShot(arrowSwoosh);
                        arrowSwooshSoundPlayed = true;
                    }
                    // Release and swoosh sounds play once per arrow, because their flags are
                    // cleared only when the next arrow is created.
                    shootArrow();
                }

                // Drawn after input so the string shows this frame's pull, or the rest position
                // right after a shot.
                drawBowString();
                break;

            case GameStates.instructions:
                break;

            case GameStates.over:
                break;

            case GameStates.hiscore:
                break;
        }
    }
    /// <summary>
    /// Shows the level-up canvas with the wave number as text; SpawnWaves calls it at the start of
    /// each wave.
    /// </summary>
    public void LevelUp()
    {
        levelUp.enabled = true;
        levelUp.gameObject.SetActive(true);
        levelUp.GetComponent<LevelUp>().showLevelUp(turn.ToString());
    }
    #region Initial Game Objects
    /// <summary>
    /// Enemy prefabs used by SpawnWaves; the first fourteen of these enemy fields after enemy, in
    /// their written order except Lv3ORK, are copied into arrEnemys in Start.
    /// </summary>
    public GameObject target, enemy, BronzeKnight, ElfArrow, ElfSword, ElfWand, BlueFairy, GreenFairy, RedFairy, GoldKnight,
        Lv1Troll, Lv2Troll, Lv3Troll, Lv1ORK, Lv2ORK, Lv3ORK, SilveKnight;
    /// <summary>
    /// Hero army prefabs chosen by name in createArmy.
    /// </summary>
    public GameObject BronzeKnightArmy, GoldKnightArmy, Lv1ORKArmy, Lv1TrollArmy, Lv2ORKArmy, Lv2TrollArmy, Lv3TrollArmy, SilveKnightArmy;
    #endregion
    #region Random Hazards
    /// <summary>
    /// Every enemy of a wave spawns at spawnValues and every hero at spawnValuesArmy; enemies are
    /// spaced in time by spawnWait, not in position.
    /// </summary>
    public Vector3 spawnValues, spawnValuesArmy;
    /// <summary>
    /// Enemies per wave; grows by 4 after each full wave, so with a start of 4 the waves hold 4, 8,
    /// 12 and so on.
    /// </summary>
    public int hazardCount;
    /// <summary>
    /// Seconds: startWait once before the first poll, spawnWait between enemies within a wave,
    /// waveWait between polls.
    /// </summary>
    public float spawnWait, startWait, waveWait;

    private IEnumerator coroutine;

    /// <summary>
    /// Snapshots taken by loadLevel and restored by resetGame.
    /// </summary>
    private int hazardCount_init;
    private float spawnWait_init, startWait_init, waveWait_init;
    private int score_init, turn_init;

    /// <summary>
    /// Endless wave loop. After startWait it polls every waveWait seconds; when play is on and no
    /// Enemy-tagged object remains, it starts a wave: sky change, level-up popup, save and reload
    /// of progress, then hazardCount enemies spaced spawnWait apart, with turn and hazardCount
    /// raised at the end.
    /// </summary>
    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(startWait);
        while (true)
        {
            // Outside the game state nothing spawns, but the loop keeps polling, so play resumes
            // on the next poll after the state returns to game.
            if (gameState == GameStates.game)
            {
                GameObject[] allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
                // A new wave starts only when the field is clear; the very first poll in play also
                // counts as clear and starts the first wave.
                if (allEnemy.Length == 0)
                {
                    SkyController.instance.changeSprite();
                    LevelUp();
                    // Saving and then loading makes the current values the new reset point; after
                    // wave 3 finishes, turn 4 is saved and snapshotted, so a later reset returns
                    // to wave 4.
                    saveLevel();
                    loadLevel();
                    arrows = turn_init;
                    int tempturn = turn;
                    // Leaving the game state mid-wave breaks the spawn loop; the continue below
                    // then skips the turn and count increase, so an interrupted wave is replayed
                    // with the same number.
                    bool stopped = false;
                    for (int i = 0; i < hazardCount; i++)
                    {
                        if (gameState != GameStates.game)
                        {
                            stopped = true;
                            break;
                        }
                        Vector3 spawnPosition = new Vector3(spawnValues.x, spawnValues.y, spawnValues.z);
                        Quaternion spawnRotation = Quaternion.Euler(0, 0, 0);
                        GameObject clone = null;
                        {
                            // The enemy mix depends on the wave number: waves 1 and 2 use one
                            // type, wave 3 alternates by index parity, and later waves test the
                            // index against several divisors in order.
                            switch (tempturn)
                            {
                                case 1:
                                    clone = Instantiate(ElfArrow, spawnPosition, spawnRotation);
                                    break;
                                case 2:
                                    clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);
                                    break;
                                case 3:
                                    // Even indices get ElfArrow and odd ones BlueFairy: with four
                                    // enemies the order is ElfArrow, BlueFairy, ElfArrow,
                                    // BlueFairy.
                                    if (i % 2 == 0)
                                    {
                                        clone = Instantiate(ElfArrow, spawnPosition, spawnRotation);
                                    }
                                    else
                                    {
                                        clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);
                                    }
                                    break;
                                case 4:
                                    // The first matching test wins; for i = 0..5 this gives
                                    // ElfSword, BlueFairy, ElfArrow, ElfSword, ElfArrow,
                                    // BlueFairy.
                                    if (i % 3 == 0)
                                    {
                                        clone = Instantiate(ElfSword, spawnPosition, spawnRotation);
                                    }
                                    else if (i % 2 == 0)
                                    {
                                        clone = Instantiate(ElfArrow, spawnPosition, spawnRotation);
                                    }
                                    else
                                    {
                                        clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);

                                    }
                                    break;
                                case 5:
                                    // Waves 5 to 20 share this pattern, testing i % 5, then % 4, %
                                    // 3 and % 2. For wave 5 and i = 0..9 it gives random fairy,
                                    // BlueFairy, ElfArrow, ElfSword, GreenFairy, random fairy,
                                    // ElfSword, BlueFairy, GreenFairy, ElfSword.
                                    if (i % 5 == 0)
                                    {
                                        // Index 4, 5 or 6 of arrEnemys, which is one of the three
                                        // fairies; that enemy's Heal is doubled.
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(ElfSword, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(ElfArrow, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);

                                    break;
                                case 6:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(ElfWand, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(ElfSword, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(ElfArrow, spawnPosition, spawnRotation);
                                    break;
                                case 7:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(ElfWand, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(ElfWand, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);
                                    break;
                                case 8:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(ElfWand, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(ElfSword, spawnPosition, spawnRotation);
                                    break;
                                case 9:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(BronzeKnight, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(ElfWand, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    break;
                                case 10:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);
                                    break;
                                case 11:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(SilveKnight, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(BronzeKnight, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(ElfWand, spawnPosition, spawnRotation);
                                    break;
                                case 12:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(GoldKnight, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(SilveKnight, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(BronzeKnight, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    break;
                                case 13:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv1Troll, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(GoldKnight, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);
                                    break;
                                case 14:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv2Troll, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(Lv1Troll, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(GoldKnight, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    break;
                                case 15:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv3Troll, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(RedFairy, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(BlueFairy, spawnPosition, spawnRotation);
                                    break;
                                case 16:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv1ORK, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(Lv3Troll, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(Lv2Troll, spawnPosition, spawnRotation);

                                    else
                                        clone = Instantiate(GreenFairy, spawnPosition, spawnRotation);
                                    break;
                                case 17:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(Lv1ORK, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(Lv3Troll, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(Lv2Troll, spawnPosition, spawnRotation);
                                    break;
                                case 18:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(Lv1ORK, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(Lv3Troll, spawnPosition, spawnRotation);
                                    break;
                                case 19:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(Lv1ORK, spawnPosition, spawnRotation);
                                    break;
                                case 20:
                                    if (i % 5 == 0)
                                    {
                                        int temp = UnityEngine.Random.Range(4, 7);
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.gameObject.GetComponent<Enemy>().Heal *= 2;//heal for random bot
                                    }
                                    else if (i % 4 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 3 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    break;
                                default:
                                    // Waves above 20. Every fifth slot, starting at i = 0, gets a
                                    // scaled enemy, every i % 4 slot a boosted Lv2ORK, and the
                                    // rest plain Lv2ORK.
                                    if (i % 5 == 0)
                                    {
                                        // Integer division picks the prefab: waves 21 to 41 give
                                        // index 1 (ElfArrow) and waves 42 to 62 index 2
                                        // (ElfSword).
                                        int temp = turn / 21;
                                        clone = Instantiate(arrEnemys[temp], spawnPosition, spawnRotation);
                                        clone.GetComponent<Enemy>().setSpecial();
                                        clone.GetComponent<Enemy>().setStrong();
                                        // The factor turn / 20 + 1 is 2 for waves 21 to 39 and 3
                                        // for waves 40 to 59; it multiplies Heal, speed and
                                        // speed_fast alike.
                                        clone.gameObject.GetComponent<Enemy>().Heal *= (turn / 20 + 1);
                                        clone.gameObject.GetComponent<Enemy>().speed *= (turn / 20 + 1);
                                        clone.gameObject.GetComponent<Enemy>().speed_fast *= (turn / 20 + 1);
                                    }
                                    else if (i % 4 == 0)
                                    {
                                        // Slots where i % 4 == 0 and i % 5 != 0, such as i = 4 or
                                        // 8, also get setSpecial and setStrong, without the stat
                                        // factor.
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                        clone.GetComponent<Enemy>().setSpecial();
                                        clone.GetComponent<Enemy>().setStrong();
                                    }


                                    else if (i % 3 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else if (i % 2 == 0)
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    else
                                        clone = Instantiate(Lv2ORK, spawnPosition, spawnRotation);
                                    break;
                            }
                        }
                        // Each enemy is shrunk to 70% in x and y, keeping z.
                        clone.gameObject.transform.localScale = new Vector3(clone.gameObject.transform.localScale.x * 0.7f, clone.gameObject.transform.localScale.y * 0.7f, clone.gameObject.transform.localScale.z);

                        // The new enemy gets its collisions ignored against each Enemy, Cube and
                        // Skill object present now, so enemies pass through each other and those
                        // objects; each of them needs a BoxCollider for this to work.
                        allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
                        for (int j = 0; j < allEnemy.Length; j++)
                        {
                            Physics.IgnoreCollision(clone.gameObject.GetComponent<BoxCollider>(), allEnemy[j].gameObject.GetComponent<BoxCollider>());
                        }
                        allEnemy = GameObject.FindGameObjectsWithTag("Cube");
                        for (int j = 0; j < allEnemy.Length; j++)
                        {
                            Physics.IgnoreCollision(clone.gameObject.GetComponent<BoxCollider>(), allEnemy[j].gameObject.GetComponent<BoxCollider>());
                        }
                        allEnemy = GameObject.FindGameObjectsWithTag("Skill");
                        for (int j = 0; j < allEnemy.Length; j++)
                        {
                            Physics.IgnoreCollision(clone.gameObject.GetComponent<BoxCollider>(), allEnemy[j].gameObject.GetComponent<BoxCollider>());
                        }
                        // The wave spreads out in time: with 8 enemies and spawnWait 2, the last
                        // appears 14 seconds after the first.
                        yield return new WaitForSeconds(spawnWait);
                    }
                    if (stopped)
                        continue;
                    // Reached only when the wave spawned completely; saveLevel stores these values
                    // when the next wave starts.
                    hazardCount += 4;
                    turn++;
                }

            }
            // Runs after every poll, whether or not a wave spawned, so a new wave starts at most
            // waveWait seconds after the field clears.
            yield return new WaitForSeconds(waveWait);
        }
    }
    #endregion

    #region Score methods
    /// <summary>
    /// "Score" holds the all-time best and is separate from the "score" key used by saveLevel;
    /// PlayerPrefs keys are case-sensitive.
    /// </summary>
    public void initScore()
    {
        //create a player pref if doesn't exist
        if (!PlayerPrefs.HasKey("Score"))
        {
            PlayerPrefs.SetInt("Score", 0);
        }
    }

    /// <summary>
    /// Called every game frame from Update.
    /// </summary>
    public void showScore()
    {
        //show score on the screen(gameCanvas)
        scoreText.text = "Score: " + score.ToString();
    }
    #endregion
    #region Bow Methods
    /// <summary>
    /// Shows arrows, which holds the wave number, under a "LEVEL" label.
    /// </summary>
    public void showArrows()
    {
        arrowText.text = "LEVEL : " + arrows.ToString();
    }

    /// <summary>
    /// Puts a fresh arrow on the bow. It clears the per-shot sound flags, straightens the bow, and
    /// places the arrow 0.7 to the right of the bow as its child. It names the arrow "arrow" for
    /// resetGame and hands the bow to rotateArrow. It then turns off collisions the arrow should
    /// not have.
    /// </summary>
    public void createArrow(bool hitTarget)
    {
        hitTarget = false;
        //sound effects reset
        stringPullSoundPlayed = false;
        stringReleaseSoundPlayed = false;
        arrowSwooshSoundPlayed = false;

        //reset orientation of the bow
        transform.localRotation = Quaternion.identity;

        //instantiate the arrow
        arrow = Instantiate(arrowPrefab, Vector3.zero, Quaternion.identity);
        arrow.name = "arrow";
        arrow.transform.localScale = transform.localScale;
        // Set before parenting, so localPosition here is a world position; assigning
        // transform.parent below keeps the world position and adjusts the local one.
        arrow.transform.localPosition = transform.position + new Vector3(0.7f, 0, 0);
        arrow.transform.localRotation = transform.localRotation;
        arrow.transform.parent = this.transform;


        //link to the arrow script the bow gameobject and grab the pivot point
        arrow.GetComponent<rotateArrow>().setBow(this.gameObject);

        // Clearing both flags lets prepareArrow aim again and makes a release without a new hold
        // do nothing.
        arrowShot = false;
        arrowPrepared = false;
        //add collision to all
        GameObject[] allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < allEnemy.Length; i++)
        {
            // Only enemies whose Heal is exactly 0 are passed through; enemies with health left
            // still take hits from the new arrow.
            if (allEnemy[i].gameObject.GetComponent<Enemy>().Heal == 0)
                Physics.IgnoreCollision(arrow.transform.GetComponent<BoxCollider>(), allEnemy[i].gameObject.transform.GetComponent<BoxCollider>());
        }
        // Arrows already in flight, hero soldiers and skills do not block or get hit by the new
        // arrow.
        GameObject[] allArrows = GameObject.FindGameObjectsWithTag("Arrow");
        for (int i = 0; i < allArrows.Length; i++)
        {
            Physics.IgnoreCollision(arrow.transform.GetComponent<BoxCollider>(), allArrows[i].gameObject.transform.GetComponent<BoxCollider>());
        }
        GameObject[] allSoldier = GameObject.FindGameObjectsWithTag("Army");
        for (int i = 0; i < allSoldier.Length; i++)
        {
            Physics.IgnoreCollision(arrow.transform.GetComponent<BoxCollider>(), allSoldier[i].gameObject.transform.GetComponent<BoxCollider>());
        }
        GameObject[] allSkill = GameObject.FindGameObjectsWithTag("Skill");
        for (int i = 0; i < allSkill.Length; i++)
        {
            Physics.IgnoreCollision(arrow.transform.GetComponent<BoxCollider>(), allSkill[i].gameObject.transform.GetComponent<BoxCollider>());
        }
    }

    /// <summary>
    /// Fires the current arrow once and schedules the next. The Rigidbody marks whether it was
    /// fired: the first call adds it and the force, and later calls on the same arrow add nothing.
    /// The string returns to rest whether or not a shot happened.
    /// </summary>
    public void shootArrow()
    {
        //if the rigidbody not exist in the gameobject of the arrow, that explain, the arrow didn't be shoot
        //then we need to add the rigidbody component on the gameobject of the arrow and shoot it
        if (arrow.GetComponent<Rigidbody>() == null)
        {
            //we said that the arrow was shoot
            arrowShot = true;

            //we add the rigidbody component
            arrow.AddComponent<Rigidbody>();

            //make the the arrow shoot it in the order where the arrow point to
            arrow.transform.parent = gameManager.transform;
            // The bow's rotation turns (25 * length, 0, 0) into a launch direction; VelocityChange
            // ignores mass, so a full pull (length 1) starts at 25 units per second and half a
            // pull at 12.5.
            arrow.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z)) * new Vector3(25 * length, 0, 0), ForceMode.VelocityChange);
        }

        //we prepared the arrow to the posterior shoot
        arrowPrepared = true;

        //re initialize to the stringRestPosition 
        stringPullout = stringRestPosition;

        //invoke the createNewArrow method to insert another arrow in the bow
        if (!disableshot)
        {
            // While a refill is pending, further releases neither fire nor queue a second arrow.
            StartCoroutine(reCreateArrow());
        }

    }

    /// <summary>
    /// Half a second after a shot a new arrow appears; disableshot stays true for that whole wait.
    /// </summary>
    IEnumerator reCreateArrow()
    {
        disableshot = true;
        yield return new WaitForSeconds(0.5f);
        createArrow(true);
        disableshot = false;
    }

    /// <summary>
    /// Aims the bow at the cursor while the button is held. A ray from the camera through the mouse
    /// needs to hit a collider within 1000 units; the hit point sets the bow angle and a pull
    /// length from 0 to 1 that moves the string and the arrow. Nothing moves once the arrow has
    /// been shot.
    /// </summary>
    public void prepareArrow()
    {
        //method to prepare the arrow to shoot

        //creating the mouse ray cast
        mouseRay1 = Camera.main.ScreenPointToRay(Input.mousePosition);

        //the mouse on move
        if (Physics.Raycast(mouseRay1, out rayHit, 1000) && !arrowShot)
        {

            //get the mouse position in x and y, and make an translation to the behind of the screen by the coordinate x
            posX = rayHit.point.x;
            posY = rayHit.point.y;

            //make a verification to check if the posGrab x doesn't mark a negative power on the arrow shoot
            if (posX > transform.position.x)
            {
                posX = transform.position.x;
            }

            //calcule the angle of the bow to apply the fonts of the bows where the mouse are on
            Vector2 rayTest = new Vector2((transform.position.x - posX), (transform.position.y - posY));
            // Angle of the vector from cursor to bow: with the bow at (0,0) and the cursor at
            // (-3,-3) the vector is (3,3) and the angle is 45 degrees, so the arrow points up and
            // to the right.
            float angle = Mathf.Atan2(rayTest.y, rayTest.x) * Mathf.Rad2Deg;

            transform.eulerAngles = new Vector3(0, 0, angle);

            //make a length verification to check the power with that the bow will shoot the arrow
            length = rayTest.magnitude / 3f;

            //repair the length between 0 and 1
            length = Mathf.Clamp(length, 0f, 1f);
            //adapt the string to the new length
            stringPullout = new Vector3(-(0.44f + length), -0.06f, 2.0f);

            //after calculatn the power, we adapt the position of the arrow
            Vector3 arrowDrawPosition = arrow.transform.localPosition;
            // The arrow slides back with the string: at full pull its local x is 0.7 - 1 = -0.3.
            arrowDrawPosition.x = arrowStartX - length;
            arrow.transform.localPosition = arrowDrawPosition;
        }

        // Set even when the ray misses or the arrow is already shot, so a release still calls
        // shootArrow, which then does nothing beyond resetting the string.
        arrowPrepared = true;
    }


    /// <summary>
    /// Redraws the string each game frame with the fixed tips and the current pull point.
    /// </summary>
    public void drawBowString()
    {
        //load the linr render bow string
        bowStringLinerenderer = bowString.GetComponent<LineRenderer>();

        //draw the string with he new position strin a change
        bowStringLinerenderer.SetPosition(0, bowStringPosition[0]);
        bowStringLinerenderer.SetPosition(1, stringPullout);
        bowStringLinerenderer.SetPosition(2, bowStringPosition[2]);
    }

    /// <summary>
    /// Adds to the running score; a negative value lowers it and nothing bounds the total.
    /// </summary>
    public void setPoints(int points)
    {
        score += points;
    }
    #endregion
    #region Button methods
    //Actions that happens when the menu (Play) button is clicked
    public void showInstructions()
    {
        menuCanvas.enabled = false;
        getHero.enabled = false;
        popupSuccess.enabled = false;
        instructionsCanvas.enabled = true;
        // Removes any shown ad when leaving the menu for instructions.
        AdsController.instance.destroyLastAds();
    }

    //Actions that happens when the menu (Play) button is clicked
    public void hideInstructions()
    {
        menuCanvas.enabled = true;
        getHero.enabled = false;
        popupSuccess.enabled = false;
        instructionsCanvas.enabled = false;
    }

    //Actions that happens when the menu (highscore) button is clicked
    public void showHighscore()
    {
        AdsController.instance.destroyLastAds();
        menuCanvas.enabled = false;
        getHero.enabled = false;
        popupSuccess.enabled = false;
        highscoreCanvas.enabled = true;
        // Reads the stored best without writing it; the new best is saved only in hideHighScore.
        actualHighscoreText.text = "Actual Hiscore: " + PlayerPrefs.GetInt("Score") + " points";
        newHighscoreText.text = "Your Score: " + score + " points";
        // A tie with the stored best does not count as a new record.
        if (score > PlayerPrefs.GetInt("Score"))
        {
            newHighText.enabled = true;
        }
        else
        {
            newHighText.enabled = false;
        }
    }

    /// <summary>
    /// Back from the highscore screen: stores the score if it beats the best, then clears the field
    /// through resetGame.
    /// </summary>
    public void hideHighScore()
    {
        menuCanvas.enabled = true;
        getHero.enabled = false;
        popupSuccess.enabled = false;
        highscoreCanvas.enabled = false;
        if (score > PlayerPrefs.GetInt("Score"))
        {
            PlayerPrefs.SetInt("Score", score);
        }
        resetGame();
    }

    /// <summary>
    /// After game over, a new record goes to the highscore screen, whose back button saves it;
    /// otherwise it returns straight to the menu and resets.
    /// </summary>
    public void checkHighScore()
    {
        gameOverCanvas.enabled = false;
        //initialize the player's highscore
        if (score > PlayerPrefs.GetInt("Score"))
        {
            //load the highscore canvas in the actual score
            showHighscore();

        }
        else
        {
            //Actions that happens when the menu (game over) button is clicked
            menuCanvas.enabled = true;
            getHero.enabled = false;
            popupSuccess.enabled = false;
            
            resetGame();
        }
    }

    //Actions that happens when the menu (play) button is clicked
    public void startGame()
    {
        // Play restarts the AudioSource's assigned clip from the beginning on each new game.
        GetComponent<AudioSource>().Play();
        // The hero label and button depend on Army: with no hero the button is offered, and with a
        // hero its name is shown and the button hidden.
        if (Army == "")
        {
            heroText.text = "Hero : No";
            heroButton.enabled = true;
            heroButton.gameObject.SetActive(true);
        }
        else
        {
            switch (Army)
            {
                case "SilveKnightArmy":
                    heroText.text = "Hero : Silve Knight";
                    break;
                case "GoldKnightArmy":
                    heroText.text = "Hero : Gold Knight";
                    break;
                case "Lv1TrollArmy":
                    heroText.text = "Hero : Green Troll";
                    break;
                case "Lv2TrollArmy":
                    heroText.text = "Hero : White Troll";
                    break;
                case "Lv3TrollArmy":
                    heroText.text = "Hero : Brown Troll";
                    break;
                case "Lv1ORKArmy":
                    heroText.text = "Hero : Hammer ORK";
                    break;
                case "Lv2ORKArmy":
                    heroText.text = "Hero : Sword ORK";
                    break;
                default:

                    break;
            }
            heroButton.enabled = false;
            heroButton.gameObject.SetActive(false);
        }
        AdsController.instance.showBanner();
        menuCanvas.enabled = false;
        highscoreCanvas.enabled = false;
        instructionsCanvas.enabled = false;
        gameCanvas.enabled = true;
        getHero.enabled = false;
        popupSuccess.enabled = false;
        // Entering the game state lets SpawnWaves start at its next poll, up to waveWait seconds
        // later, and lets Update read input.
        gameState = GameStates.game;
        // Spawns the hero, if any, after the state change; does nothing when Army is empty.
        createArmy();
    }
    /// <summary>
    /// Opens the hero screen. It clears typeAds and canGetHero, asks AdsController to load a
    /// rewarded video, shows the loading view and clears the field through resetGame.
    /// </summary>
    public void getHeroArmy()
    {
        typeAds = "";
        canGetHero = false;
        AdsController.instance.loadRewardBasedVideo();
        AdsController.instance.destroyLastAds();
        menuCanvas.enabled = false;
        highscoreCanvas.enabled = false;
        instructionsCanvas.enabled = false;
        gameCanvas.enabled = false;

        getHero.enabled = true;
        getHero.GetComponent<MenuGetArmy>().showLoading();
        popupSuccess.enabled = false;
        gameState = GameStates.hero;
        resetGame();
    }
    public void hideLoadingInMenuGetHero()
    {
        getHero.GetComponent<MenuGetArmy>().hideLoading();
    }
    /// <summary>
    /// Handles the hero button. With no network an error popup appears. Otherwise typeAds picks the
    /// ad provider: "" or "unity" show the Unity rewarded ad, "google" the AdsController video, and
    /// any other value does nothing. When canGetHero is false the Unity ad is shown.
    /// </summary>
    public void clicButtonGet()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (canGetHero)
            {
                switch (typeAds)
                {
                    case "":
                        ShowAd();
                        break;
                    case "google":
                        AdsController.instance.showRewardBasedVideo();
                        break;
                    case "unity":
                        ShowAd();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                ShowAd();
            }
        }
        else
        {
            showError("Please check network connection for collection!");
        }
    }

    /// <summary>
    /// Common switch into the popup state: gameplay canvases are hidden while the hero canvas stays
    /// on behind the popup.
    /// </summary>
    private void updateCanvas()
    {
        gameState = GameStates.popup;
        menuCanvas.enabled = false;
        highscoreCanvas.enabled = false;
        instructionsCanvas.enabled = false;
        gameCanvas.enabled = false;
        gameOverCanvas.enabled = false;

        getHero.enabled = true;
        popupSuccess.enabled = true;
    }
    /// <summary>
    /// Sets the popup text, resets its image and opens it before switching canvases.
    /// </summary>
    public void showError(string text)
    {
        popupSuccess.GetComponent<PopupSuccess>().showError(text);
        popupSuccess.GetComponent<PopupSuccess>().resetImage();
        popupSuccess.GetComponent<PopupSuccess>().openPopup();
        updateCanvas();
    }
    /// <summary>
    /// Assigns a hero by wave number, but only while canGetHero is true: waves 1 to 5 give
    /// SilveKnightArmy, 6 to 10 GoldKnightArmy, and so on in steps of five, with wave 31 and above
    /// giving Lv2ORKArmy. The hero spawns only when startGame next calls createArmy.
    /// </summary>
    public void StartGetHero()
    {
        //list hero
        if (canGetHero)
        {
            if (turn <= 5)
                Army = "SilveKnightArmy";
            else if (turn <= 10)
                Army = "GoldKnightArmy";
            else if (turn <= 15)
                Army = "Lv1TrollArmy";
            else if (turn <= 20)
                Army = "Lv2TrollArmy";
            else if (turn <= 25)
                Army = "Lv3TrollArmy";
            else if (turn <= 30)
                Army = "Lv1ORKArmy";
            else
                Army = "Lv2ORKArmy";
            popupSuccess.GetComponent<PopupSuccess>().setGetHero();
            popupSuccess.GetComponent<PopupSuccess>().openPopup();
            updateCanvas();
        }
    }
    //Actions that happens when the menu (back) button is clicked
    public void showMenu()
    {
        // Also reached by Escape during play; the menu state makes SpawnWaves stop spawning and
        // resetGame clears the field.
        popupSuccess.GetComponent<PopupSuccess>().closePopup();
        AdsController.instance.destroyLastAds();
        popupSuccess.enabled = false;
        menuCanvas.enabled = true;
        getHero.enabled = false;
        popupSuccess.enabled = false;
        gameState = GameStates.menu;
        ////check if there has any soldier in scene and remove them
        resetGame();
    }
    public void goFanpage()
    {
        // Opens a fixed page in the device browser.
        Application.OpenURL("https://www.facebook.com/examplestudiogame/");
    }
    /// <summary>
    /// Posts a feed share through the Facebook SDK whose link name carries the current turn and
    /// score; with a null callback the result is not handled.
    /// </summary>
    public void shareFacebook()
    {
        string p_pkgName = "https://play.google.com/store/apps/details?id=com.examplestudio.archerdefense";
        Facebook.Unity.FB.FeedShare(
                toId: "",
                link: new System.Uri(p_pkgName),
                linkName: "Tôi vừa đạt được level " + turn + " và " + score + " point trong game Archer Defense. Hãy tham gia cùng tôi nào",
                linkCaption: "ARCHER DEFENSE",
                linkDescription: "ARCHER DEFENSE là một trò chơi chiến lược phòng thủ tháp. Người chơi sẽ thu thập các anh hùng và kiểm soát cung để bảo vệ các tuyến đường từ phải sang trái. Nếu kẻ thù vượt qua, người chơi sẽ thua.",
                picture: new System.Uri("http://studio.example/game/archer-defense"),
                mediaSource: "",
                callback: null);
    }
    public void shareSuccess()
    {
    }
    #endregion

    /// <summary>
    /// Read by clicButtonGet to choose the ad path and by StartGetHero to allow a hero; getHeroArmy
    /// sets it to false.
    /// </summary>
    public bool canGetHero;

    /// <summary>
    /// Callbacks passed to FB.Init in Start; both do nothing.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
    }
    void OnInitComplete()
    {
    }

    #region Attack All
    /// <summary>
    /// Wrapper so callers can start the attack without owning a coroutine; isHero defaults to true.
    /// </summary>
    public void StartAttackAllEnemy(string type, int damage, bool isHero = true)
    {
        StartCoroutine(AttackAllEnemy(type, damage, isHero));
    }
    /// <summary>
    /// Area attack on every enemy present when it starts. A hero attack needs an enemy left of x =
    /// 3.5, and any other needs an object tagged "Sky". The camera shakes and the effect plays on
    /// each enemy; after 0.4 seconds each one still alive takes the damage. A type other than
    /// "Electric" or "Burn" only shakes the camera.
    /// </summary>
    IEnumerator AttackAllEnemy(string type, int damage, bool isHero)
    {
        //one enemy will have huge reduce health
        GameObject[] allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject maxobject;
        if (isHero)
            maxobject = findFirstEnemy(allEnemy);
        else
            maxobject = GameObject.FindGameObjectWithTag("Sky");
        if (maxobject != null)
        {
            Camera.main.GetComponent<camMovement>().Shake();
            if (type == "Electric")
            {
                GetComponent<AudioSource>().PlayOneShot(attackAllSoundLightning);
                for (int i = 0; i < allEnemy.Length; i++)
                {
                    // Child index 4 of each enemy must hold the lightning ParticleSystem; the burn
                    // effect below uses child 7.
                    allEnemy[i].gameObject.transform.GetChild(4).gameObject.GetComponent<ParticleSystem>().Play();
                }
                yield return new WaitForSeconds(0.4f);
                // An enemy destroyed during the wait is skipped.
                for (int i = 0; i < allEnemy.Length; i++)
                {
                    if (allEnemy[i] != null)
                        allEnemy[i].gameObject.transform.GetComponent<Enemy>().reduceHeal(damage);
                }
            }
            if (type == "Burn")
            {
                GetComponent<AudioSource>().PlayOneShot(attackAllSoundBurn);
                for (int i = 0; i < allEnemy.Length; i++)
                {
                    if (allEnemy[i].gameObject.transform.GetChild(7).gameObject != null)
                    {
                        allEnemy[i].gameObject.transform.GetChild(7).gameObject.GetComponent<ParticleSystem>().Play();
                    }

                }
                yield return new WaitForSeconds(0.4f);
                for (int i = 0; i < allEnemy.Length; i++)
                {
                    // The same enemy list is used after the wait, so enemies spawned during those
                    // 0.4 seconds are not hit.
                    if (allEnemy[i] != null && allEnemy[i].gameObject.transform.GetChild(7).gameObject != null)
                    {
                        allEnemy[i].gameObject.transform.GetComponent<Enemy>().reduceHeal(damage);
                    }

                }
            }
        }

    }
    /// <summary>
    /// Returns the enemy with the smallest x, counting only those with x below 3.5, or null if
    /// there are none; for x values 5, 2 and -1 it returns the one at -1, and on a tie the earlier
    /// one stays because the test is strict.
    /// </summary>
    public GameObject findFirstEnemy(GameObject[] allEnemy)
    {
        GameObject result = null;
        float x = 3.5f;
        for (int i = 0; i < allEnemy.Length; i++)
        {
            if (allEnemy[i].transform.position.x < x)
            {
                result = allEnemy[i];
                x = allEnemy[i].transform.position.x;
            }
        }
        return result;
    }
    #endregion

    #region ADS
    /// <summary>
    /// Ad provider key read by clicButtonGet: "", "unity" or "google".
    /// </summary>
    public string typeAds = "";
    #region Unity 
    /// <summary>
    /// Shows the Unity "rewardedVideo" placement if it is ready; if it is not, nothing happens and
    /// no result callback fires.
    /// </summary>
    public void ShowAd()
    {
        var options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Finished and Failed both go on to StartGetHero; only a skipped video shows an error instead
    /// of a hero.
    /// </summary>
    public void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            StartGetHero();
        }
        else if (result == ShowResult.Skipped)
        {
            showError("You need watch full video to receive the HERO");
        }
        else if (result == ShowResult.Failed)
        {
            StartGetHero();
        }
    }
    #endregion
    #endregion
    #endregion
}
