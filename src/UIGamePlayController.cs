/*
 * Runs one gameplay scene. Outside arena, Start reads GameManager.stage to pick a mode: below 100
 * wave stages, 100 to 109 one boss, and 110 and up endless. It then starts Invoke chains that
 * spawn enemies into the shared GameManager.AllEnemy list. Each enemy's EnemyKilled event feeds
 * OnDeath, which adds kills, experience, levels and zodiac charge. Win and Lose exclude each other
 * through checkWin and checkLose, and each shows its result panel after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using DG.Tweening;

public class UIGamePlayController : MonoBehaviour
{
    /// <summary>
    /// Set only outside arena; wave, boss and prewarm code spawn through it, while endless enemies
    /// are created with Instantiate.
    /// </summary>
    private SpawnPool pool;
    private Vector3 PosInstance;
    public Transform pointMid;
    public Transform pointInstanceBG;
    public Transform pointInstancePlatform;
    /// <summary>
    /// Win runs only while checkLose is false and Lose only while checkWin is false, so whichever
    /// comes first decides the result.
    /// </summary>
    bool checkWin, checkLose;
    /// <summary>
    /// countWave counts waves fully spawned and countEnemyofTurn is the next enemy within the
    /// current wave; countTurnEndless counts the current batch for both boss-stage extras and
    /// endless mode.
    /// </summary>
    int countEnemyofTurn, countWave, Enemy, currentExp, ExpStage, crrStage, countKill, countTurnEndless, idBG, randomEnemy;
    public tk2dTextMesh  textMeshMaxWave, textMeshWave;
    GameObject enemy;
    public GameObject Player, systemJoytick, btnPause;
    /// <summary>
    /// Distinct enemy ids of the stage, filled by checkIndexEnemy; InstanceEnemyBoss1 picks from it
    /// at random.
    /// </summary>
    private List<int> listIndexEnemy = new List<int>();
    /// <summary>
    /// Size of the next endless batch: starts at 8 and grows by one per finished batch up to 24.
    /// </summary>
    int EnemyEndless=8;
    private int ExpS;
    public tk2dClippedSprite clipExp,clipSpecial;
    public tk2dTextMesh textMeshStage;
    public AudioSource AudioGamePlay;
    public AudioClip[] AudioClipClip;
    public GameObject BtnSpecial;
    public tk2dSprite spriteZodiac, spriteZodiaceff;
    string[] nameSpriteZodiac = new string[] {"leo", "taurus", "gemini", "cancer" };
    public Material[] mat;
    public ParticleSystemRenderer particle, particleButtonZodiac;
    private int IndexEnemy;

    //endless
    float Ihp = 1;
    int Idmg = 1,ICoin=20;
    /// <summary>
    /// Indexed by levelEndless, which stops at 10; arrayHp and arrayDmg have 11 entries, so 10 is
    /// their last index.
    /// </summary>
    float[] arrayHp = { 1f, 1.5f, 2.5f, 4.5f, 7f, 10f, 12f, 16f, 20f, 25f, 30f };
    int[] arrayDmg = { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 20 };
    int[] arrayCoin = { 20, 25, 30, 36, 45, 55, 65, 75, 85, 90, 95, 100 };
    //pvp
    public int countKillArena;
    public GameObject _arenaCombo;
    public tk2dClippedSprite _healthClip;
    Tween healthTween;
    /// <summary>
    /// Seconds left on the health buff, counted from 30 down to 0 by the tween through HealthClip.
    /// </summary>
    int timeCoutHealth;
    public tk2dTextMesh txtTimeClipHealth;
    /// <summary>
    /// Cleared when a buff starts and set back by CompleteHealthBuff when the 30-second tween ends.
    /// </summary>
    bool canBuffHealth;

    void Awake()
    {
        canBuffHealth = true;
        // Arena scenes take no SpawnPool and no rating callback; the spawning code that uses the
        // pool is started from Start only outside arena.
        if (!GameManager.isArena) {
            pool = this.gameObject.GetComponent<SpawnPool>();
            UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
        }
        GameManager.isMSGamePlay = true;
        CheckMusic();
    }

    void OnDestroy()
    {
        UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
    }

    void Start()
    {
        if(!GameManager.isArena)
        {
            // Global per-run state is reset before anything spawns, since Update and the spawners
            // read GameManager.AllEnemy and isStop.
            SetStaticParam();
            checkStage();
            checkExpAndClipExp();
            checkPet();
            checkBtnSpecial();
            SetClipSpecial();
            // Only wave stages show a wave count, taken from the row count of
            // GameManager.DataInstace[crrStage].
            if (crrStage < 100)
            {
                checkIndexEnemy();
                textMeshMaxWave.text = GameManager.DataInstace[crrStage].Length + "";
                textMeshMaxWave.Commit();
            }
            else if (crrStage < 110)
            {
                checkIndexBoss();
                textMeshMaxWave.gameObject.SetActive(false);
            }
            else if(crrStage >=110)
            {
                checkIndexEndLess();
                textMeshMaxWave.gameObject.SetActive(false);
            }
        }
        else
        {
            InstanceBackground();
        }
    }

    /// <summary>
    /// Starts a 30-second buff: the player's buff is applied and a linear tween counts HealthClip
    /// from 30 to 0. The first press, with no tween yet, always starts one; later presses start
    /// only when canBuffHealth is true again.
    /// </summary>
    public void OnClickHealth()
    {
        if(healthTween!=null)
        {
            if(canBuffHealth)
            {
                Player.GetComponent<PlayerController>().OnclickBuffHealth();
                timeCoutHealth = 30;
                canBuffHealth = false;
                txtTimeClipHealth.gameObject.SetActive(true);
                healthTween = DOTween.To(() => HealthClip, x => HealthClip = x, 0, 30)
                    .SetEase(Ease.Linear).OnComplete(CompleteHealthBuff);
            }

        }
        else
        {
            timeCoutHealth = 30;
            txtTimeClipHealth.gameObject.SetActive(true);
            canBuffHealth = false;
            Player.GetComponent<PlayerController>().OnclickBuffHealth();
            healthTween = DOTween.To(() => HealthClip, x => HealthClip = x, 0, 30).SetEase(Ease.Linear)
                                 .OnComplete(CompleteHealthBuff);
        }
    }

    void CompleteHealthBuff()
    {
        canBuffHealth = true;
        healthTween.Complete();
        txtTimeClipHealth.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps seconds left to the clip offset value / 30 - 1: 30 gives 0 (full), 15 gives -0.5, 0
    /// gives -1; a negative value draws the full rect. Every set also rewrites the timer text.
    /// </summary>
    public int HealthClip
    {
        get { return timeCoutHealth; }
        set
        {
            timeCoutHealth = value;
            txtTimeClipHealth.text = timeCoutHealth + "";
            if (value <0)
                _healthClip.ClipRect = new Rect(0, 0, 1, 1);
            else                
                _healthClip.ClipRect = new Rect(0, value / 30f - 1, 1, 1);
        }
    }

    public void SetCombo(int timesCombo)
    {
        _arenaCombo.GetComponent<ComboNoti>().SetNewCombo(timesCombo);
    }

    public void SetMoney(int teamA,int teamB)
    {
        textMeshWave.text = teamA + "";
        textMeshMaxWave.text = teamB + "";

    }

    /// <summary>
    /// A negative idZodiac means no zodiac is chosen and hides the special button.
    /// </summary>
    void checkBtnSpecial()
    {
        if (GameManager.idZodiac > -1)
        {
            BtnSpecial.SetActive(true);
            spriteZodiac.SetSprite(nameSpriteZodiac[GameManager.idZodiac]);
            spriteZodiaceff.SetSprite(nameSpriteZodiac[GameManager.idZodiac]);
            particle.material = mat[GameManager.idZodiac];
        }
        else
            BtnSpecial.SetActive(false);
    }

    void SetStaticParam()
    {
        Time.timeScale = 1;
        GameManager.AllEnemy.Clear();
        GameManager.coinDrop = 0;
        GameManager.gemDrop = 0;
        GameManager.isBlock = false;
        GameManager.isStop = false;
        GameManager.isDmg = false;
        GameManager.isCrazy = false;
        GameManager.isLion = false;
        GameManager.isCR = false;
        GameManager.numberDmgCombo = 0;
        GameManager.BonusGift = 3;
        GameManager.isZodiac = false;
    }

    /// <summary>
    /// On wave stages, a win needs every wave spawned, AllEnemy empty and no earlier win. countWave
    /// is 0 until the first wave finishes spawning, so the label shows Wave 1 instead of Wave 0.
    /// </summary>
    void Update()
    {
        if(!GameManager.isArena && crrStage<100)
        {
            if (checkListEnemyDie(0) && !checkWin && countWave == GameManager.DataInstace[crrStage].Length)
            {
                Win();
            }
            if (countWave < 1)
            {
                textMeshWave.text = "Wave 1";
                textMeshWave.Commit();
            }
            else
            {
                textMeshWave.text = "Wave " + countWave;
                textMeshWave.Commit();
            }
        }
       
        // Mute follows GameManager.key_music every frame, so a change made during play takes
        // effect at once.
        if (GameManager.key_music == 0)
        {
            AudioGamePlay.mute = true;
        }
        else
        {
            AudioGamePlay.mute = false;
        }

       


    }
    /// <summary>
    /// A negative idPet means no pet; otherwise the pet prefab is placed at the player's x and y
    /// -0.7.
    /// </summary>
    void checkPet()
    {
        if (GameManager.idPet >= 0)
        {
            Instantiate(Resources.Load("Pet/" + GameManager.idPet), new Vector3(Player.transform.position.x, -1.4f+ 0.7f, 0), Quaternion.identity);
        }
    }
    void CheckMusic()
    {
        // Integer Random.Range excludes its maximum, so one of the first three clips is chosen.
        int indexClip = UnityEngine.Random.Range(0, 3);
        AudioGamePlay.clip = AudioClipClip[indexClip];
        if (GameManager.key_music == 0)
        {
            AudioGamePlay.mute = true;
        }
        else
        {
            AudioGamePlay.mute = false;
        }
        AudioGamePlay.Play();
    }
    /// <summary>
    /// CheckshowAdsFull prompts only while rate is 0, so this stops further prompts.
    /// </summary>
    private void OnUserAttemptToRate()
    {
        GameManager.rate = 1;
    }
    /// <summary>
    /// Sets crrStage, the background id, the label and the first spawn call two seconds out.
    /// Example: stage 25 gives background 2, label Stage 26 and boss-stage batch size (2 + 1) × 2 =
    /// 6; stage 103 gives background 3 and label Boss 4.
    /// </summary>
    void checkStage()
    {
        crrStage = GameManager.stage;
        if (crrStage < 100)
        {
            idBG = GameManager.stage / 10;
            // With Tutorial 0, nothing is scheduled and joystick and pause stay hidden;
            // StartInstanceStage1 begins the waves instead.
            if (GameManager.Tutorial == 0)
            {
                btnPause.SetActive(false);
                systemJoytick.SetActive(false);
            }
            else
                Invoke("InstanceEnemy", 2.0f);
            randomEnemy = (GameManager.stage/10 + 1) *2;
            textMeshStage.text = "Stage " + (crrStage + 1);
        }
        else if (crrStage < 110)
        {
            idBG = crrStage - 100;
            Invoke("InstanceBossSoLo", 2.0f);
            textMeshStage.text = "Boss " + (crrStage - 99);
        }
        else
        {
            idBG = UnityEngine.Random.Range(0, 6);
            textMeshStage.text = "Black Hole";
            Invoke("InstanceEnemyEndless", 2.0f);
        }
        textMeshStage.Commit();
        InstanceBackground();
    }
    
    public void StartInstanceStage1()
    {
        systemJoytick.SetActive(true);
        InstanceEnemy();
    }

    /// <summary>
    /// Example: stage 5 gives 10 + 5 × 25 = 135; pet 0 adds an integer fifth, 135 + 27 = 162; the
    /// talent then adds its table value as a truncated percent. Stage 100 gives 50 + 100 × 12 =
    /// 1250.
    /// </summary>
    void checkExpAndClipExp()
    {
        if(crrStage<100)
            ExpS = 10 + GameManager.stage * 25;
        else
            ExpS = 50 + GameManager.stage * 12;
        if (GameManager.idPet == 0)
            ExpS = ExpS + ExpS / 5;
        if(GameManager.levelTalentDef[7]>0)
        {
            ExpS = ExpS + (int)(ExpS* Data.TalentDef[7][GameManager.levelTalentDef[7]] / 100f);
        }
        if (GameManager.levelPlayer < 100)
        {
            // The bar offset runs from -1, which OnDeath sets on level-up, up to 0, so stored Exp
            // is added as a fraction of this level's maximum, indexed by level - 1.
            clipExp.ClipRect = new Rect(0f, clipExp.ClipRect.y + (float)GameManager.Exp / GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1], 1f, 1f);
        }
        else
        {
            clipExp.ClipRect = new Rect(0f, 0f, 1f, 1f);
        }
    }

    /// <summary>
    /// Ids 8 and 9 reuse art 6 and 7, so stages 80 to 99 and bosses 108 and 109 share it; arena
    /// ignores idBG and picks 0 to 7.
    /// </summary>
    void InstanceBackground()
    {
        if (idBG > 7)
        {
            if (idBG == 8)
                idBG = 6;
            else if (idBG == 9)
                idBG = 7;
        }
        if (GameManager.isArena)
        {
            idBG = UnityEngine.Random.Range(0, 8);
            GameObject Bg = Instantiate(Resources.Load("Arena/BG/" + idBG)) as GameObject;
            Bg.transform.parent = pointInstanceBG;
            Bg.transform.localPosition = new Vector3(-7f, 0, 0);
            GameObject pl = Instantiate(Resources.Load("Arena/Platform/" + idBG)) as GameObject;
            pl.transform.parent = pointInstancePlatform;
            pl.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            GameObject Bg = Instantiate(Resources.Load("BG/" + idBG)) as GameObject;
            Bg.transform.parent = pointInstanceBG;
            Bg.transform.localPosition = new Vector3(-7f, 0, 0);
            GameObject pl = Instantiate(Resources.Load("Platform/" + idBG)) as GameObject;
            pl.transform.parent = pointInstancePlatform;
            pl.transform.localPosition = new Vector3(0, 0, 0);
        }     
    }

    /// <summary>
    /// Outside arena, time stops; in arena it keeps running. The panel is handed the stage and this
    /// GameObject.
    /// </summary>
    void OnclickPause()
    {
        AudioController.Instance.SoundButtonAll();
        if (!GameManager.isArena)
        {
            Time.timeScale = 0;
        }
        systemJoytick.SetActive(false);
        GameObject objs;
        if (GameManager.isArena)
            objs = Instantiate(Resources.Load("UIGamePlay/systemPauseArena"), pointMid.position, Quaternion.identity) as GameObject;
        else
            objs = Instantiate(Resources.Load("UIGamePlay/systemPause"), pointMid.position, Quaternion.identity) as GameObject;
        objs.transform.parent = pointMid;
        objs.transform.localPosition = Vector3.zero;
        objs.GetComponent<Spine.SystemPause>().crStage = crrStage;
        objs.GetComponent<Spine.SystemPause>()._UIGamePlay = this.gameObject;
    }

    public void ShowJoytick()
    {
        systemJoytick.SetActive(true);
    }

    /// <summary>
    /// Spawns and immediately despawns one of each distinct enemy type in the stage. This fills the
    /// pool before the waves start. listIndexEnemy keeps the distinct ids, which are reused later
    /// for the extra batches on boss stages.
    /// </summary>
    void checkIndexEnemy()
    {
        listIndexEnemy.Clear();
        for (int i = 0; i < GameManager.DataInstace[crrStage].Length; i++)
        {
            for (int j = 0; j < GameManager.DataInstace[crrStage][i].Length; j++)
            {
                IndexEnemy = GameManager.DataInstace[crrStage][i][j];
                if (!listIndexEnemy.Contains(IndexEnemy))
                {
                    GameObject _enemy = Resources.Load("Enemy/" + IndexEnemy) as GameObject;
                    if (_enemy == null)
                    {
                        Debug.Log(IndexEnemy.ToString() + crrStage + "va" + i + "va" + j);
                    }
                    enemy = pool.Spawn( _enemy, new Vector3(0, -2.05f, 0), Quaternion.identity).gameObject;
                    pool.Despawn(enemy.transform);
                    listIndexEnemy.Add(IndexEnemy);
                }
            }
        }
    }

    /// <summary>
    /// Prewarms the pool with the boss prefab; stage 100 maps to enemy 21 and stage 109 to enemy
    /// 30, as in InstanceBossSoLo.
    /// </summary>
    void checkIndexBoss()
    {
        GameObject _enemy = Resources.Load("Enemy/" + (crrStage - 79)) as GameObject;
        enemy = pool.Spawn(_enemy, new Vector3(0, -2.02f, 0), Quaternion.identity).gameObject;
        pool.Despawn(enemy.transform);
    }

    void checkIndexEndLess()
    {
        for (int i = 0; i < 19; i++)
        {
            GameObject _enemy = Resources.Load("Enemy/" + i) as GameObject;
            enemy = pool.Spawn(_enemy, new Vector3(0, -2.02f, 0), Quaternion.identity).gameObject;
            Destroy(enemy);
        }
    }

    /// <summary>
    /// Sets isStop, which makes InstanceEnemyBoss stop rescheduling, and reports
    /// GameManager.countEnemy outside arena.
    /// </summary>
    public void Win()
    {
        if (!checkLose)
        {
            checkWin = true;
            GameManager.isStop = true;
            // WaitForSeconds uses scaled time, so the 2-second wait in AfterWin lasts about 4 real
            // seconds at 0.5.
            Time.timeScale = 0.5f;
            StartCoroutine(AfterWin());
            if (!GameManager.isArena)
            {
                Social.ReportScore(GameManager.countEnemy, InappController.leaderboardID, (bool success) => {
                    Debug.Log(success ? "Reported score successfully" : "Failed to report score");
                });
            }
        }
    }

    IEnumerator AfterWin()
    {
        yield return new WaitForSeconds(2f);
        AudioController.Instance.SoundWin();
        if (!GameManager.isArena)
        {
            GameManager.progressMission[5]++;
            GameManager.progressMissionDaily[2]++;
            systemJoytick.SetActive(false);
            GameObject winsta = Instantiate(Resources.Load("UIGamePlay/SystemWin")) as GameObject;
            winsta.GetComponent<SystemWinController>().crrStage = crrStage;
            winsta.GetComponent<SystemWinController>().countKillE = countKill;
            winsta.transform.parent = pointMid;
            winsta.transform.localPosition = Vector3.zero;
            // Stage advances up to 100: winning stage 99 moves it to 100, the first boss stage,
            // and boss wins leave it as is. key_stage rises only from wave stages.
            if (GameManager.stage < 100)
                GameManager.stage += 1;
            if(GameManager.stage>GameManager.key_stage && crrStage < 100) 
                GameManager.key_stage = GameManager.stage;
        }
        else
        {
            systemJoytick.SetActive(false);
            GameObject winsta = Instantiate(Resources.Load("UIGamePlay/SystemWin")) as GameObject;
            winsta.GetComponent<SystemWinController>().countKillE = ArenaController.countKill;
            winsta.GetComponent<SystemWinController>().coinPVP = ArenaController.coinBonus;
            winsta.GetComponent<SystemWinController>().gemPVP = ArenaController.gemBonus;
            winsta.GetComponent<SystemWinController>().countKillE = countKillArena;
            winsta.transform.parent = pointMid;
            winsta.transform.localPosition = Vector3.zero;
        }
        CheckshowAdsFull();
    }
    public void Lose()
    {
        if (!checkWin)
        {
            checkLose = true;
            Time.timeScale = 0.5f;
            GameManager.isStop = true;
            StartCoroutine(AfterLose());
        }
    }
    IEnumerator AfterLose()
    {
        yield return new WaitForSeconds(2f);
        AudioController.Instance.SoundLose();
        systemJoytick.SetActive(false);
        GameObject stL = Instantiate(Resources.Load("UIGamePlay/SystemLose")) as GameObject;
        stL.GetComponent<SystemLoseController>().crrStage = crrStage;
        if (!GameManager.isArena)
        {
            stL.GetComponent<SystemLoseController>().countKillE = countKill;
        }
        else
        {
            stL.GetComponent<SystemLoseController>().countKillE = countKillArena;
        }
        stL.transform.parent = pointMid;
        stL.transform.localPosition = Vector3.zero;
        GameManager.progressMission[6]++;
        CheckshowAdsFull();
    }
    bool checkListEnemyDie(int number)
    {
        return GameManager.AllEnemy.Count <= number;
    }

    /// <summary>
    /// Repeats every 2.5 s while waves remain and no win happened, spawning the next wave only when
    /// three or fewer enemies are alive. When (crrStage + 1) % 10 == 0, for example index 9 shown
    /// as Stage 10, spawning hands over to InstanceEnemyBoss after the last wave.
    /// </summary>
    void InstanceEnemy()
    {
        if (countWave < GameManager.DataInstace[crrStage].Length && !checkWin)
        {
            Invoke("InstanceEnemy", 2.5f);
            if (checkListEnemyDie(3))
            {
                InstanceWave();
            }
        }
        if ((crrStage + 1) % 10 == 0 && countWave == GameManager.DataInstace[crrStage].Length)
        {
            InstanceEnemyBoss();
            CancelInvoke("InstanceEnemy");
        }
    }
    
    /// <summary>
    /// Spawns one enemy of the current wave and calls itself 0.1 s later until the row is done,
    /// then moves countWave on.
    /// </summary>
    void InstanceWave()
    {
        Enemy = GameManager.DataInstace[crrStage][countWave][countEnemyofTurn];
        // Ids 25 and 13 spawn higher (y -1 and -1.6); x is an integer from -11 to 17.
        if (Enemy == 25)
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -1, 0);
        else if (Enemy == 13)
        {
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -1.6f, 0);
        }
        else
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18),  -2.05f, 0);
        enemy = pool.Spawn((Resources.Load("Enemy/" + Enemy) as GameObject), PosInstance, Quaternion.identity).gameObject;
        enemy.gameObject.GetComponent<EnemyController>().EnemyKilled += OnDeath;
        GameManager.AllEnemy.Add(enemy);
        countEnemyofTurn = countEnemyofTurn + 1;
        if (countEnemyofTurn < GameManager.DataInstace[crrStage][countWave].Length)
        {
            Invoke("InstanceWave", 0.1f);
        }
        else
        {
            countWave = countWave + 1;
            countEnemyofTurn = 0;
        }
    }

    /// <summary>
    /// Every 7 s until Win or Lose sets isStop, adds a batch when four or fewer enemies remain.
    /// </summary>
    void InstanceEnemyBoss()
    {
        if (!GameManager.isStop)
        {
            if (checkListEnemyDie(4))
            {
                InstanceEnemyBoss1();
            }
            Invoke("InstanceEnemyBoss", 7f);
        }
        else
        {
            CancelInvoke("InstanceEnemyBoss");
        }
    }

    /// <summary>
    /// countTurnEndless is raised before the check, so with randomEnemy 6 the chain stops after the
    /// sixth enemy and resets the counter.
    /// </summary>
    void InstanceEnemyBoss1()
    {
        countTurnEndless = countTurnEndless + 1;
        PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -2.05f, 0);
        GameObject spawned = pool.Spawn(Resources.Load("Enemy/" + listIndexEnemy[UnityEngine.Random.Range(0, listIndexEnemy.Count)]) as GameObject, PosInstance, Quaternion.identity).gameObject;
        spawned.gameObject.GetComponent<EnemyController>().EnemyKilled += OnDeath;
        GameManager.AllEnemy.Add(spawned);
        if (countTurnEndless < randomEnemy)
        {
            Invoke("InstanceEnemyBoss1", 0.1f);
        }
        else
        {
            countTurnEndless = 0;
        }
    }
    /// <summary>
    /// Spawns the boss once; stage 104 gives enemy 25, which is placed at y -1.
    /// </summary>
    void InstanceBossSoLo()
    {
        Enemy = crrStage - 79;
        if (Enemy == 25)
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -1, 0);
        else
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -2.05f, 0);
        enemy = pool.Spawn(Resources.Load("Enemy/" + Enemy) as GameObject, PosInstance, Quaternion.identity).gameObject;
        enemy.gameObject.GetComponent<EnemyController>().EnemyKilled += OnDeath;
        GameManager.AllEnemy.Add(enemy);
    }


    /// <summary>
    /// Reschedules itself first, unconditionally, and starts a batch when three or fewer enemies
    /// remain.
    /// </summary>
    void InstanceEnemyEndless()
    {
        Invoke("InstanceEnemyEndless", 5f);
        if (checkListEnemyDie(3))
        {
            SinhConEndless();
        }
    }


    private int countKillEndless,levelEndless;

    void checkIhpAndIdmg()
    {
        Ihp = arrayHp[levelEndless];
        Idmg = arrayDmg[levelEndless];
        ICoin = arrayCoin[levelEndless];
    }

    /// <summary>
    /// Spawns endless enemies with ids 0 to 17 at the current scaling, 0.1 s apart, until
    /// EnemyEndless are out. Every call also checks the kill tier.
    /// </summary>
    void SinhConEndless()
    {
        countTurnEndless = countTurnEndless + 1;
        Enemy = UnityEngine.Random.Range(0, 18);
        if (Enemy != 13)
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -2.05f, 0);
        else
        {
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -1.6f, 0);
        }
        GameObject spawned = Instantiate(Resources.Load("Enemy/" + Enemy), PosInstance, Quaternion.identity) as GameObject;
        spawned.gameObject.GetComponent<EnemyController>().SetDataEndless(Ihp, Idmg, ICoin);
        spawned.gameObject.GetComponent<EnemyController>().EnemyKilled += OnDeath;
        GameManager.AllEnemy.Add(spawned);
        if (countTurnEndless < EnemyEndless)
        {
            Invoke("SinhConEndless", 0.1f);
        }
        else
        {
            if(EnemyEndless<24)
                EnemyEndless++;

            countTurnEndless = 0;
        }
        // Each kill range spawns its boss once, when countBoss matches, and then raises
        // levelEndless. The boss gets the old scaling because the arrays are read after it is
        // created. Example: at 10 kills, boss 21 spawns with level 0 values and later enemies get
        // 1.5, 2 and 25.
        if (countKillEndless >= 10 && countKillEndless < 40)
        {
            if (countBoss == 0)
            {
                InstanceBossEndless(21);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }
        else if (countKillEndless >= 40 && countKillEndless < 80)
        {
            if (countBoss == 1)
            {
                InstanceBossEndless(22);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }
        else if (countKillEndless >= 80 && countKillEndless < 150)
        {
            if (countBoss == 2)
            {
                InstanceBossEndless(23);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }
        else if (countKillEndless >= 150 && countKillEndless < 400)
        {
            if (countBoss == 3)
            {
                InstanceBossEndless(24);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }

        else if (countKillEndless >= 400 && countKillEndless < 700)
        {
            if (countBoss == 4)
            {
                InstanceBossEndless(25);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }

        else if (countKillEndless >= 700 && countKillEndless < 1200)
        {
            if (countBoss == 5)
            {
                InstanceBossEndless(26);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();

        }

        else if (countKillEndless >= 1200 && countKillEndless < 2000)
        {
            if (countBoss == 6)
            {
                InstanceBossEndless(27);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;

            }
            checkIhpAndIdmg();
        }

        else if (countKillEndless >= 2000 && countKillEndless < 3500)
        {
            if (countBoss == 7)
            {
                InstanceBossEndless(28);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }

        else if (countKillEndless >= 3500 && countKillEndless < 5000)
        {
            if (countBoss == 8)
            {
                InstanceBossEndless(29);
                countBoss++;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }

        else
        {
            // This branch also takes fewer than 10 kills; countBoss is not 9 then, so only the
            // scaling is refreshed.
            if (countBoss == 9)
            {
                InstanceBossEndless(30);
                countBoss = 0;
                // countBoss and countKillEndless, which selects the tier, start again from 0 here,
                // so the tiers and their bosses come round again.
                countKillEndless = 0;
                if (levelEndless < 10)
                    levelEndless++;
            }
            checkIhpAndIdmg();
        }
    }
    /// <summary>
    /// Endless bosses spawned in the current cycle, 0 to 9; it decides which tier may spawn its
    /// boss.
    /// </summary>
    int countBoss;

    /// <summary>
    /// Endless bosses get the same scaling as the batch; id 25 is placed at y -1.
    /// </summary>
    void InstanceBossEndless(int idBoss)
    {
        if (idBoss != 25)
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -2.05f, 0);
        else
            PosInstance = new Vector3(UnityEngine.Random.Range(-11, 18), -1, 0);
        enemy = Instantiate(Resources.Load("Enemy/" + idBoss), PosInstance, Quaternion.identity) as GameObject;
        enemy.gameObject.GetComponent<EnemyController>().SetDataEndless(Ihp, Idmg, ICoin);
        enemy.gameObject.GetComponent<EnemyController>().EnemyKilled += OnDeath;
        GameManager.AllEnemy.Add(enemy);
    }

    /// <summary>
    /// Counts the kill for the stage, the endless tier and the global countEnemy that Win reports.
    /// </summary>
    public void OnDeath(object sender, EventArgs e)
    {
        countKill = countKill + 1;
        countKillEndless = countKillEndless + 1;
        if (GameManager.levelPlayer < 100)
        {
            GameManager.Exp = GameManager.Exp + ExpS;
            clipExp.ClipRect = new Rect(0f, clipExp.ClipRect.y + (float)ExpS / GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1], 1f, 1f);
            // On level-up Exp restarts at 0, so any excess is dropped: Exp 90 of 100 plus 25 gives
            // 115, then 0 and one level.
            if (GameManager.Exp >= GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1])
            {
                GameManager.Exp = 0;
                clipExp.ClipRect = new Rect(0f, -1f, 1f, 1f);
                GameManager.levelPlayer++;
                Player.GetComponent<PlayerController>().LevelUp();
            }
        }

        if (!GameManager.isZodiac && GameManager.idZodiac > -1)
        {
            GameManager.ExpSpecial++;
            SetClipSpecial();
        }

        GameManager.countEnemy++;
    }

    /// <summary>
    /// ExpSpecial fills the bar from -1 to 0 in steps of 1/50, so 25 gives -0.5. Below 50 the
    /// button is greyed with its collider off; from 50 the value is clamped and the button is
    /// enabled.
    /// </summary>
    public void SetClipSpecial()
    {
        if (GameManager.ExpSpecial < 50)
        {
            clipSpecial.ClipRect = new Rect(0, -1 + (GameManager.ExpSpecial / 50.0f), 1, 1);
            spriteZodiac.color = new Color(0.4f, 0.4f, 0.4f, 1);
            BtnSpecial.GetComponent<BoxCollider>().enabled = false;
            particleButtonZodiac.gameObject.SetActive(false);

        }
        else
        {
            GameManager.ExpSpecial = 50;
            clipSpecial.ClipRect = new Rect(0, 0, 1, 1);
            spriteZodiac.color = new Color(1, 1, 1, 1);
            BtnSpecial.GetComponent<BoxCollider>().enabled = true;
            particleButtonZodiac.gameObject.SetActive(true);
            particleButtonZodiac.material = mat[GameManager.idZodiac];
        }
    }
   
    /// <summary>
    /// The prompt appears when the count before this call is a positive multiple of 5, key_stage is
    /// at least 2 and rate is 0.
    /// </summary>
    private void CheckshowAdsFull()
    {
        if (GameManager.countAds % 5 == 0 && GameManager.countAds > 0 && GameManager.key_stage >= 2 && GameManager.rate == 0)
        {
            UniRate.Instance.PromptIfNetworkAvailable();
        }
        GameManager.countAds++;
    }

}
