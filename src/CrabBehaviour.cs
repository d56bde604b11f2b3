/*
 * Handles the player crab's collisions, pickups, timed buffs, death and round reset. Each trigger
 * contact goes through Pickups first, for eggs and barnacles. A tag check then chooses between
 * death, a knife save, ink or a chest sound. Buff pickups set flags and timers that Update counts
 * down every frame, restoring speed and hiding the goggles when time runs out. Death reports run
 * totals to the achievement observer outside the tutorial and hands control to the game
 * controller, while ResetPlayer clears buffs and returns the crab to the origin.
 */
using UnityEngine;
using System.Collections;

public class CrabBehaviour : MonoBehaviour
{
    public int eggPoints = 1, barnaclePoints = 1;
    public static int deathClip = 0; //tell the Dialogue script which death message to display
    public AudioClip pop, bling, death, chest, splat;
    public GameController gameController; //used for getting where to add effort to
    public GameObject ink, glass, knife;
    public AudioSource myAudio;
    public ScoreKeeper scoreKeeper;
    public CurrencyKeeper currencyKeeper;
    public AchievementManager achievementManager;
    public Tutorial tutorial;
    public ResetRotation resetRotation;

    private int eggsCollected = 0; // Number of eggs that have been collected in the current round.
    private Movement movement;
    /// <summary>
    /// startSpeed is read from Movement once in Start, so boosts scale from it and return to it;
    /// the two timers hold the seconds a buff has left.
    /// </summary>
    private float startSpeed, speedTimer, glassTimer;
    private bool speedFlag = false, glassFlag = false, knifeFlag = false;
    private Subject subject = new Subject();
    /// <summary>
    /// Seconds added per pickup and the speed factor; with a start speed of 200 and a multiplier of
    /// 1.5, the boosted speed is 300.
    /// </summary>
    public float speedTimeAdd = 5f,
                    speedMultiplier = 1.5f,
                    glassTimeAdd = 4f;
    private Vector3 startPosition;
    private Vector3 startEulerAngles;

    void Awake() {
    }

    // Use this for initialization
    void Start() {
        startPosition = Vector3.zero;
        startEulerAngles = Vector3.zero;
        movement = GetComponent<Movement>();
        startSpeed = movement.moveSpeed;
        // Every Notify in this class reaches the achievement manager through this observer, so
        // achievementManager must be assigned before Start runs.
        subject.AddObserver(achievementManager.achievementObserver);
    }

    void Update() {
        if (speedFlag)
            SpeedBoost();

        if (glassFlag)
            GlassBoost();
    }

    //to do on collisions
    void OnTriggerEnter2D(Collider2D coll) {
        // Pickups runs for every contact before the tag chain; egg and barnacle tags match no
        // branch below, so they only score.
        Pickups(coll);

        if (coll.tag == "Wave") {
            deathClip = 2;
            Death(CauseOfDeath.Flood);
        } else if (coll.tag == "Seagull") {   //knife swipes the seagull away, otherwise death message and end of game
            if (knifeFlag) {
                knife.GetComponent<Animator>().Play("Swipe");
                coll.gameObject.SetActive(false);
                // The coroutine waits for the swipe to play, and knifeFlag is cleared right after,
                // so the knife protects against one seagull only.
                StartCoroutine(DisableKnife());
                knifeFlag = false;
            } else {
                deathClip = 1;
                Death(CauseOfDeath.Seagull);
            }
        } else if (coll.tag == "Urchin") { //same but for Urchin
            if (!tutorial.isActiveAndEnabled) {
                subject.Notify(AchievementEvent.IMPALED, 1);
            }
            deathClip = 3;
            Death(CauseOfDeath.Urchin, false, coll.gameObject);
        } else if (coll.tag == "Octopod") { //ink effect for Octopus
            myAudio.PlayOneShot(splat, 0.6f);
            coll.GetComponent<Animator>().Play("Attack");
            ink.GetComponent<InkSpawner>().SpawnInk(glassFlag);
            if (!tutorial.isActiveAndEnabled) {
                subject.Notify(AchievementEvent.INKED, 0);
            }
        } else if (coll.tag == "Chest") {
            myAudio.PlayOneShot(chest);
        }
    }

    IEnumerator DisableKnife() {
        yield return new WaitForSeconds(0.4f);
        // Applies knifeFlag after the delay instead of simply hiding the knife, so a knife picked
        // up during those 0.4 seconds stays visible.
        knife.SetActive(knifeFlag);
    }

    // used on collisions to increment score
    private void Pickups(Collider2D coll) {
        if (coll.tag == "Egg") {
            myAudio.PlayOneShot(pop);
            Destroy(coll.gameObject);
            scoreKeeper.AddScore(eggPoints);
            eggsCollected++;
        }
        if (coll.tag == "Barnacle") {
            myAudio.PlayOneShot(bling);
            Destroy(coll.gameObject);
            currencyKeeper.Currency(barnaclePoints);
        }
    }

    /// <summary>
    /// The default branch covers None and any other value and does nothing.
    /// </summary>
    public void BuffPickup(BuffPickupType buffPickupType) {
        switch (buffPickupType) {
        case BuffPickupType.Speed:
            ToggleSpeedBuff(true);
            break;
        case BuffPickupType.Googles:
            ToggleGoogleBuff(true);
            break;
        case BuffPickupType.Knife:
            ToggleKnifeBuff(true);
            break;
        default:

            break;
        }
    }

    /// <summary>
    /// Clears every buff except the one chosen as this round's starting buff, then sets the choice
    /// to None so it applies to one reset only.
    /// </summary>
    private void ResetBuffs() {
        if(GameController.startingBuff != BuffPickupType.Speed) {
            ToggleSpeedBuff(false);
            movement.moveSpeed = startSpeed;
        }

        if(GameController.startingBuff != BuffPickupType.Googles) {
            ToggleGoogleBuff(false);
        }

        if(GameController.startingBuff != BuffPickupType.Knife) {
            ToggleKnifeBuff(false);
        }

        GameController.startingBuff = BuffPickupType.None;
    }

    private void ToggleSpeedBuff(bool value) {
        speedFlag = value;
        if(value){
            // Time is added rather than replaced, so a second pickup with 2 seconds left gives 7
            // seconds at the default of 5.
            speedTimer += speedTimeAdd;
        } else {
            speedTimer = 0f;
        }
    }

    private void ToggleGoogleBuff(bool value) {
        glassFlag = value;
        glass.SetActive(value);
        if(value){
            glassTimer += glassTimeAdd;
        } else {
            glassTimer = 0f;
        }
    }

    private void ToggleKnifeBuff(bool value) {
        knifeFlag = value;
        knife.SetActive(value);
    }

    private void SpeedBoost() {
        if (speedTimer > 0) {
            // The boosted speed is reapplied every frame while time remains; at zero or below,
            // speed returns to startSpeed and the flag drops so Update stops calling this.
            movement.moveSpeed = startSpeed * speedMultiplier;
            speedTimer -= Time.deltaTime;
        } else {
            movement.moveSpeed = startSpeed;
            speedFlag = false;
        }
    }

    private void GlassBoost() {
        if (glassTimer > 0) {
            glassTimer -= Time.deltaTime;
        } else {
            // When the time runs out, the goggles are hidden and the flag cleared, which also
            // stops ink spawns from seeing goggles as active.
            glass.SetActive(false);
            glassFlag = false;
        }
    }

    // Called by external components (such as the Seagull and Urchins) to
    // indicate that the player has died.
    // Passing "true" for "returnToMenu" causes the function to exit the
    // current game (off to the main menu)
    public void Death(CauseOfDeath causeOfDeath, bool returnToMenu = false, GameObject fatalEnemy = null) {
        // During the tutorial no achievement events fire, and a normal death restarts the tutorial
        // instead of ending the game.
        if (GameController.tutorialIsActive) {
            if (returnToMenu) {
                Time.timeScale = 0;
                gameController.ShowMenu();
            } else {
                gameController.StartTutorial();
            }
        } else {
            subject.Notify(AchievementEvent.EGG_COLLECTED, eggsCollected);
            subject.Notify(AchievementEvent.BARNACLE_COLLECTED, CurrencyKeeper.barnaclesCollectedInRun);
            subject.Notify(AchievementEvent.SEAGULL_PASSED, FlyoverIndicator.seagullsSpawned);
            // The static spawn counter is cleared after it is reported, so the next run counts
            // from zero.
            FlyoverIndicator.seagullsSpawned = 0;
            AchievementManager.SaveAchievements();
            if (returnToMenu) {
                // Time is frozen before the menu shows; the death sound and EndGame run only for
                // deaths that stay in the game.
                Time.timeScale = 0;
                gameController.ShowMenu();
            } else {
                myAudio.PlayOneShot(death, 0.6f);
                gameController.EndGame(causeOfDeath, fatalEnemy);
            }

        }
    }

    public void ResetPlayer() {
        ResetBuffs();
        eggsCollected = 0;
        transform.position = startPosition;
        transform.eulerAngles = startEulerAngles;
        // currentTile is zeroed as well, because ScoreKeeper reads it when placing zone
        // thresholds.
        movement.currentTile = new Vector2(0f, 0f);
        if(PlayerPrefsManager.UseGyro()) {
            resetRotation.Reset();
        }
    }
}
