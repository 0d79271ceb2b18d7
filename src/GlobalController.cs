using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Single controller for menus, pause countdown, death screens, records and save data; canvases are
/// tracked on a stack whose top is the screen on screen.
/// </summary>
public class GlobalController : MonoBehaviour
{
    [Header("CRYPTO")]
    Crypto crypto = new Crypto();
    private byte[] key;
    string keyCrypto = "CRYPTO_KEY_PLACEHOLDER";

    //Crypto
    SHA256 mySHA256 = SHA256Managed.Create();
    private byte[] iv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    public bool firstStartWithOnlineServices = true;
    public bool firstStartOfGame = false;
    private Stack<GameObject> canvas = new Stack<GameObject>();
    private GameObject lastCanvas = null;

    [Tooltip("Canvas del menu iniziale, per inizializzare lo stack.")]
    public GameObject canvasIniziale;
    [Tooltip("Canvas della morte da richiamare quando si perde la partita.")]
    public GameObject canvasMorte;
    [Tooltip("Canvas che notifica lo stato della rete.")]
    public GameObject offlineCanvas;
    [Tooltip("Viene utilizzato per sapere se il bottone ShowMenu è selezionato.")]
    bool showMenuButtonEnabled;

    private long leftJumpCounter = 0, rightJumpCounter = 0, roundCounter = 0;
    public Text recordMainMenuText, recordDeathCanvasText, scoreDeathCanvasText, score1DeathCanvasText;
    public Text maxDistanceText;
    long record = 0;
    long maxDistance = 0;
    // Utilizzata per sapere se la partita è in corso oppure no.
    bool isPlaying = false;

    public bool godmode = false;

    public float timeToResumeFromPause;
    public Text timerToResumeUI;
    bool waitFromPause = false;
    float remainingTimeToStart = 0.0f;
    float timeWhenResumeIsPressed = 0f;

    [Header("SCRIPTS")]
    public GameController gameController;
    public AudioController audioControllerScript;
    [Header("AUDIO")]
    public AudioSource audioSourceEffectsBallLeft;
    public AudioSource audioSourceEffectsBallRight;
    public AudioSource audioSourceEffectsGeneric;
    public AudioSource audioSoundtrack;
    bool audioEnabled = true;
    [Header("ANIMATORS")]
    public Animator mainMenuCanvasAnimator;
    Animator cameraAnimator;
    public Animator canvasesAnimator;
    public Animator offlineModeAnimator;
    public Animator ballLeftAnimator;
    public Animator ballRightAnimator;
    public GameObject[] canvasUI;

    [Header("REVIVE")]
    // Percentuale di record necessaria per mostrare la revive
    public int percentageToShowRevive;
    // Utilizzata per sapere se è stato fatto almeno un revive oppure no.
    public bool reviveUsed;
    int reviveCounter;
    // Utilizzata per far comparire la GameScreen dopo un revive.
    public bool gameScreenAppearsAfterRevive;
    // Utilizzata per il boost della pallina.
    public bool restoreSpeedFromBoost;
    // Utilizzata per il boost della pallina.
    public bool isBoosting;
    // Utilizzata per il revive della pallina.
    public bool isReviving;

    [Header("OFFLINE MODE")]
    private bool popUpShown;
    public bool iconShown;

    public Button PlayToTapLeft;
    public Button PlayToTapRight;
    public Button PauseButton;

    /**************Per il tutorial allo start del gameplay********************/
    public float firstTutorialDelay;
    bool tutorialWillBeShown;
    string dataPath;
    string animToPlayInDeath;
    public bool tutorialFromStart = false;
    public string typeOfDeath;
    public bool isDeath;
    GameObject deathPrefab;
    public GameObject pausaCanvas;

    /*********************** Methods *********************************/
    void Start()
    {
        cameraAnimator = GetComponent<Animator>();

        // The cipher key is the SHA-256 digest of keyCrypto, so it is always 32 bytes; changing
        // keyCrypto makes every existing data.txt unreadable.
        key = mySHA256.ComputeHash(Encoding.ASCII.GetBytes(keyCrypto));

        // Set before ReadLocalDatabase, which writes a fresh file here when opening it fails.
        dataPath = Application.persistentDataPath + "/data.txt";
        showMenuButtonEnabled = false;
        popUpShown = false;
        iconShown = false;
        // Must run before Reset so the record and max distance shown by Reset are the loaded
        // values.
        ReadLocalDatabase();
        Reset();
    }

    public void SetGameScreenAppearsAfterRevive()
    {
        gameScreenAppearsAfterRevive = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    void TutorialAppearsMethod()
    {
        canvasesAnimator.Play("TutorialScreenAppears");
    }

    public void SetTapButton(bool state)
    {
        PlayToTapLeft.interactable = state;
        PlayToTapRight.interactable = state;
    }

    /// <summary>
    /// On the very first start it saves the tutorial flag locally and online and delays the
    /// tutorial by firstTutorialDelay; otherwise it starts the match and swaps soundtracks at once.
    /// </summary>
    public void ShowFirstTutorial()
    {

        // Taps are disabled on both paths; going back to the initial canvas through CambiaCanvas
        // turns them on again.
        SetTapButton(false);
        // Bisogna salvare online che si è fatto il tutorial.
        if (firstStartOfGame)
        {
            audioControllerScript.PlayAudioUiButtonTap();
            firstStartOfGame = false;
            // Bisogna salvare che il tutorial è stato visto.
            tutorialFromStart = true;
            // firstStartOfGame is already false here, so the saved file records the tutorial as
            // done even if the online write is skipped.
            WriteLocalDatabase();
            Invoke("TutorialAppearsMethod", firstTutorialDelay);
            WriteOnlineDatabase();
        }
        else
        {
            StartOrStopMatch(true);
            audioControllerScript.PlaySoundtrackGameplayFadeIn();
            audioControllerScript.PlaySoundtrackMenuFadeOut();
            ballLeftAnimator.Play("OcchiMainMenuToGame");
            ballRightAnimator.Play("OcchiMainMenuToGame");
        }
    }

    public void SetGameButtonForDeath(bool state)
    {
        PauseButton.interactable = state;
    }


    /// <summary>
    /// Returns true when this death counts; in godmode isDeath stays false and the pause button
    /// stays usable.
    /// </summary>
    public bool SetPauseIfNotGodmode(string typeOfDeath)
    {
        this.typeOfDeath = typeOfDeath;
        isDeath = !godmode;
        SetGameButtonForDeath(!isDeath);
        return isDeath;
    }

    public void SetDeathPrefab(GameObject deathPrefab)
    {
        this.deathPrefab = deathPrefab;
    }
    public GameObject GetDeathPrefab()
    {
        return deathPrefab;
    }


    // Imposta tutti i valori dei bottoni di default e setta isPlaying a false.
    void Reset()
    {
        lastCanvas = null;
        reviveUsed = false;

        waitFromPause = false;
        timerToResumeUI.text = string.Empty;
        remainingTimeToStart = 0;
        timeWhenResumeIsPressed = 0;

        StampaPila();
        canvas.Push(canvasIniziale);
        canvas.Peek().SetActive(true);
        StampaPila();
        // Runs after the initial canvas is active so the level restarts behind the main menu.
        gameController.Reset(true);
        recordMainMenuText.text = record.ToString();
        maxDistanceText.text = maxDistance.ToString();

        isDeath = false;
        isReviving = false;
    }


    // Utilizzato per tornare al menu dopo aver visto la GameOver.
    public void PlayDeathReverseAndOcchiInGame()
    {
        // Plays the reverse only when leaving the death screen without a revive; after a revive
        // the flag is consumed instead.
        if (lastCanvas != null && lastCanvas.name.Equals("Death_Canvas") && !gameScreenAppearsAfterRevive)
        {
            GetComponent<Animator>().Play("DeathReverse");
            ballLeftAnimator.Play("OcchiInGame");
            ballRightAnimator.Play("OcchiInGame");
        }

        if (gameScreenAppearsAfterRevive)
        {
            gameScreenAppearsAfterRevive = false;
        }
    }
    
    // Utilizzato per debuggare per vedere quanti oggetti sono presenti.
    public void printAllObjs()
    {
        UnityEngine.Object[] allObjects = FindObjectsOfType(typeof(UnityEngine.Object));

        int findedGameObjects = 0;
        int findedComponents = 0;

        foreach (UnityEngine.Object obj in allObjects)
        {
            findedGameObjects++;
            Component[] components = GetComponents(typeof(Component));
            foreach (Component co in components)
            {
                findedComponents++;
            }
        }

    }

    void FixedUpdate()
    {

        // Spawning is enabled one physics step after play starts, and held back while the camera
        // is still in DeathReverse.
        if (isPlaying && !gameController.GetCanSpawn())
        {
            if (!cameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("DeathReverse"))
            {
                // Setto a true la possibilità di generare nuovi pezzi di livello.
                // Per incominciare fare il gameplay.
                gameController.SetCanSpawn(true);
            }

        }

        /**
        * Utilizzato per aggiornare il timer dopo aver premuto il resume da pausa.
        * Il timer si aggiorna fino a che non si è raggiunto il timeToResumeFromPause
        * impostato dallo sviluppatore. 
        */
        if (waitFromPause)
        {
            if (canvas.Peek().name == "Game_Canvas")
            {
                // Seconds left rounded up: with timeToResumeFromPause 3 and 1.2 s elapsed, 1.8
                // becomes 2.
                remainingTimeToStart = Mathf.CeilToInt(timeToResumeFromPause - (Time.time - timeWhenResumeIsPressed));

                // Only writes the text when the shown digit changes.
                if (timerToResumeUI.text != ((int)remainingTimeToStart).ToString())
                {
                    timerToResumeUI.text = ((int)remainingTimeToStart).ToString();
                }

                // Resumes once elapsed time exceeds timeToResumeFromPause; if the top canvas is no
                // longer the game, the countdown is dropped without resuming.
                if (Time.time - timeWhenResumeIsPressed > timeToResumeFromPause)
                {
                    timerToResumeUI.text = string.Empty;
                    waitFromPause = false;
                    Play();
                }
            }
            else {
                waitFromPause = false;
                timerToResumeUI.text = string.Empty;
            }
        }
    }

    public bool IsGodMode()
    {
        return godmode;
    }

    public void SetGodMode(bool godmode)
    {
        this.godmode = godmode;

    }
    public void ToggleGodMode()
    {
        godmode = !godmode;
    }

    private void printData(string s1)
    {
        string s2 = s1 + "\n";
        s2 = s2 + firstStartWithOnlineServices + "\n";
        s2 = s2 + firstStartOfGame + "\n";
        s2 = s2 + record + "\n";
        s2 = s2 + roundCounter + "\n";
        s2 = s2 + leftJumpCounter + "\n";
        s2 = s2 + rightJumpCounter + "\n";
        s2 = s2 + GetComponent<AudioController>().isMuted() + "\n";

        
    }

    /**
    *   Utilizzato per inizializzare le variabili con delle precedenti 
    *   registrazioni onilne.
    */
    public void ReadOnlineDatabase()
    {

        string playerData = NPBinding.CloudServices.GetString("PlayerData");

        // Falls back to the local file when the cloud string is empty, the device is offline or
        // the player is not signed in.
        if (playerData.Length == 0 || !VoxelManager.isConnectedOnInternet || !VoxelManager.instance.IsAuthenticated())
        {
            // Se playerData è vuota bisogna allora leggere i dati dal db locale.
            ReadLocalDatabase();
            return;
        }
        else
        {
            // In questo caso ho ricevuto correttamente i dati.
            // Setto i dati ricevuti.

            // La regola è che il primo valore deve essere sempre firstStartWithOnlineServices
            firstStartWithOnlineServices = NPBinding.CloudServices.GetBool("FirstStartWithOnlineServices");

            firstStartOfGame = NPBinding.CloudServices.GetBool("FirstStartOfGame");
            record = NPBinding.CloudServices.GetLong("Record");
            roundCounter = NPBinding.CloudServices.GetLong("RoundCounter");
            leftJumpCounter = NPBinding.CloudServices.GetLong("LeftJumpCounter");
            rightJumpCounter = NPBinding.CloudServices.GetLong("RightJumpCounter");
            GetComponent<AudioController>().setIsMuted(NPBinding.CloudServices.GetBool("IsMuted"));

            // Dopo aver scaricato i dati online, li devo caricare localmente.
            WriteLocalDatabase();
        }


    }

    public void WriteOnlineDatabase()
    {
        // Bisogna stabilire se inviare comunque i dati.
        if (VoxelManager.instance.IsAuthenticated() && VoxelManager.isConnectedOnInternet)
        {
            NPBinding.CloudServices.SetBool("FirstStartOfGame", firstStartOfGame);
            NPBinding.CloudServices.SetLong("Record", record);
            NPBinding.CloudServices.SetLong("RoundCounter", roundCounter);
            NPBinding.CloudServices.SetLong("LeftJumpCounter", leftJumpCounter);
            NPBinding.CloudServices.SetLong("RightJumpCounter", rightJumpCounter);
            NPBinding.CloudServices.SetBool("IsMuted", GetComponent<AudioController>().isMuted());

            if (firstStartWithOnlineServices)
            {
                firstStartWithOnlineServices = false;
                NPBinding.CloudServices.SetBool("FirstStartWithOnlineServices", false);
            }
            // Dopo aver modificato i parametri scrivendo online, allora bisogna fare una scrittura anche del database locale.
            WriteLocalDatabase();

            // Reports the stored record, not the last score.
            VoxelManager.instance.ReportScoreLeaderboard("score_leaderboard", record);
        }
        else
        {
            return;
        }
    }

    /**
     * Utilizzato per leggere il db locale, relativo al salvataggio dei dati della partita.
     * Con la scrittura di file .txt locali.
     */
    public void ReadLocalDatabase()
    {
        StreamReader sr;
        try
        {
            // Any failure to open, such as a missing file on first launch, creates the file from
            // current field values instead of reading.
            sr = new StreamReader(dataPath, true);
        }
        catch (Exception)
        {
            WriteLocalDatabase();
            return;
        }


        // Line order is fixed: online flag, first start, record, rounds, left jumps, right jumps,
        // mute; it must match WriteLocalDatabase.
        try
        {
            firstStartWithOnlineServices = crypto.DecryptString(sr.ReadLine(), key, iv).ToLower().Equals("true");
            firstStartOfGame = crypto.DecryptString(sr.ReadLine(), key, iv).ToLower().Equals("true");
            // A missing or non-numeric line throws here: the file is closed and written again from
            // the values read so far.
            record = long.Parse(crypto.DecryptString(sr.ReadLine(), key, iv));
            roundCounter = Int64.Parse(crypto.DecryptString(sr.ReadLine(), key, iv));
            leftJumpCounter = Int64.Parse(crypto.DecryptString(sr.ReadLine(), key, iv));
            rightJumpCounter = Int64.Parse(crypto.DecryptString(sr.ReadLine(), key, iv));
            GetComponent<AudioController>().setIsMuted(crypto.DecryptString(sr.ReadLine(), key, iv).ToLower().Equals("true"));
        }
        catch (Exception)
        {
            sr.Close();
            WriteLocalDatabase();
            return;
        }

        sr.Close();
    }

    public void WriteLocalDataDebug()
    {
        string path = Application.persistentDataPath + "/dataDebug.txt";

        File.WriteAllText(path, String.Empty);
        StreamWriter writer = new StreamWriter(path, true);

        writer.WriteLine(firstStartWithOnlineServices.ToString().ToLower());
        writer.WriteLine(firstStartOfGame.ToString().ToLower());
        writer.WriteLine(record.ToString());
        writer.WriteLine(roundCounter.ToString());
        writer.WriteLine(leftJumpCounter.ToString());
        writer.WriteLine(rightJumpCounter.ToString());
        writer.WriteLine(GetComponent<AudioController>().isMuted().ToString().ToLower());
        writer.Close();
    }

    public void WriteLocalDatabase()
    {

        // Truncates first because the writer below opens in append mode.
        File.WriteAllText(dataPath, String.Empty);
        StreamWriter writer = new StreamWriter(dataPath, true);

        // Each value is encrypted on its own line with the same key and iv, in the order
        // ReadLocalDatabase expects.
        writer.WriteLine(crypto.EncryptString(firstStartWithOnlineServices.ToString().ToLower(), key, iv));
        writer.WriteLine(crypto.EncryptString(firstStartOfGame.ToString().ToLower(), key, iv));
        writer.WriteLine(crypto.EncryptString(record.ToString(), key, iv));
        writer.WriteLine(crypto.EncryptString(roundCounter.ToString(), key, iv));
        writer.WriteLine(crypto.EncryptString(leftJumpCounter.ToString(), key, iv));
        writer.WriteLine(crypto.EncryptString(rightJumpCounter.ToString(), key, iv));
        writer.WriteLine(crypto.EncryptString(GetComponent<AudioController>().isMuted().ToString().ToLower(), key, iv));
        writer.Close();
        // Also writes a plain-text copy in the same order to dataDebug.txt.
        WriteLocalDataDebug();
    }
    // Utilizzato per aggiornare il record con il valore di SCORE se quest'ultimo è maggiore di 
    // quello attualmente registrato.
    // Non si implementa con RECORD = SCORE perchè SCORE dipende dalla grandezza di mano in momento,
    // quindi non corrisponde esattamente alla stessa condizione di sessione di gioco.
    public bool updateRecord(int record, bool state = true)
    {
        if (this.record >= record)
        {
            return false;
        }
        else
        {

            if (!state)
            {
                return true;
            }
            this.record = record;
            recordMainMenuText.text = record.ToString();
            return true;
        }

    }

    // Utiliziato per ottenere il record attuale.
    public long getRecord()
    {
        return record;
    }

    // Utilizzato per aggiornare il record con la naggiore distanza percorsa.
    public bool updateMaxDistance(int maxDistance)
    {
        if (this.maxDistance >= maxDistance)
        {
            return false;
        }
        else
        {
            this.maxDistance = maxDistance;
            maxDistanceText.text = maxDistance.ToString();
            return true;
        }

    }

    // Utiliziato per ottenere la più grande distanza percorsa.
    public long getMaxDistance()
    {
        return maxDistance;
    }

    public void incrementRightJumpCounter()
    {
        rightJumpCounter++;
    }

    public void incrementLeftJumpCounter()
    {
        leftJumpCounter++;
    }

    public void incrementRoundCounter()
    {
        roundCounter++;
    }

    /**************PER GESTIRE LA GESTIONE DEI CANVAS A CUI TORNARE IN CASO D'INDIETRO***************/

    /*Questo è l'unico metodo da usare per cambiare canvas. torna  indietro mentre si stanno visitando i
     * menu funziona e credo sia piu flessibile degli animator, perchè non è necessario l'utilizzo delgi animator per ogni canvas.
     * se si viaggia tra i menu si visita lo stack se si va in gioco la pila viene svuotata e viene ripetto il ciclo, non vengono perso 
     * alcune informazione dei bottoni e dei parametri gia settati precedentemente.
     */
    public void CambiaCanvas(GameObject c)

    // c è il canvas ce viene passato dai vai a 
    //il metodo controlla che se gia presente il prefab non viene rifat
    // il controllo serve solo a non perdere parametri gia inseriti precedentemende
    {
        // Asking for the canvas already on top does nothing, so its state is kept.
        if (canvas.Peek() != null && canvas.Peek().Equals(c))
        {
            return;
        }

        StampaPila();

        // disabilita il canvas a schermo
        canvas.Peek().SetActive(false);

        //torna al canvas iniziale aggiornando i record, ovvero tornando al main menu
        if (c.Equals(canvasIniziale))
        {
            canvas.Clear();
            Reset();
            SetTapButton(true);
        }
        else //se si sta viaggiando nei vari menu, ovvero se si sta tornando indietro si controlla che non sia passato già in quel menu precentemente tramite una fila.
        {
            if (canvas.Count > 1)
            {
                //rimuovi il canvas dallo stack ovvero cancella il canvas corrente possiamo
                //chiamarlo in questo passaggio come canvasCorrente 
                //Pop e anche Peek ritornano l'elemento in cima a una pila, ovvero il primo elemento inserito 
                GameObject canvasCorrente = canvas.Pop();
                //salva in cache il canvasCorrente, perche altrimenti se si fa Peek per tornare indietro poi
                // il metodo Play() non sarebbe in grado di identificare la tipologia di canvas corrente
                lastCanvas = canvasCorrente;

                // IF PER IL RITORNO INDIETRO it.
                if (!(canvas.Peek().name).Equals((c.name)))
                {
                    // Not a back move, so lastCanvas is cleared and the popped canvas is restored
                    // under c.
                    lastCanvas = null;
                    //dovrebbe ripristinare il controllo anche se non passa dallo start

                    //si rimette il canvasCorrente nello , ovvero lo si cancella dalla lista dei visitati
                    canvas.Push(canvasCorrente);
                    // si aggiunge viene aggiunto nella pila il successivo canvas ovvero quello da visitare se si vuole andare in quel menu
                    canvas.Push(c);
                }

                //attiva il canvas ovvero il menu che ci interessa torna indietro ovvero se stava nel gameover tornera nel gameover se stava nel costum nel costum ecc..
                canvas.Peek().SetActive(true);
            }
            else // fa  inserito nello stack il canvas
            {
                // With only one canvas there is nothing to go back to, so c is always pushed.
                canvas.Push(c);
                canvas.Peek().SetActive(true);
            }
        }
        StampaPila();
    }
    // stesso metodo ma utilizzato tramite string come riferimento, è un altro modo dovrebbe essere più flessibile e rapido, basta che il canvas sia aggiunto nella lista dei  gameobject.
    public void ChangeCanvasByString(string CanvasName)
    {
        // If no name matches, canvasFound stays null and CambiaCanvas fails on c.Equals; with
        // duplicate names the last match wins.
        GameObject canvasFound = null;
        foreach (GameObject g in canvasUI)
        {
            if (g.name.Equals(CanvasName))
            {
                canvasFound = g;
            }
        }
        CambiaCanvas(canvasFound);
    }

    public void PlayDeathReverseAnimation()
    {
        cameraAnimator.Play("DeathReverse");
    }

    /*    
    * Utilizzato per la gestione del back.
    * Controlla lo stato di isPlaying per stabilire se bisogna chiamare o meno la funzione di inizio partita.
    * Questa funzione è di grande utilità per evitare che partano dei pallini se si già in pausa.
    */
    public void Back(bool restartFromPausa = false)
    {
        if (canvas.Peek().name == "Game_Canvas")
            StartOrStopMatch(false);
        else if (canvas.Peek().name == "Death_Canvas")
            StartOrStopMatch(true);
        else if (canvas.Peek().name == "Pause_Canvas" && !restartFromPausa)
        {
            ResumeFromPause();
        }
        else if (canvas.Peek().name == "MainMenu_Canvas")
        {
            Exit();
            return;
        }

        // Utilizzato per cambiare lo stato del canvas attuale nello stack.
        lastCanvas = canvas.Pop();
        lastCanvas.gameObject.SetActive(false);

        // Utilizzato per cambiare lo stato del canvas precedente a cui si tornerà nello stack.
        canvas.Peek().gameObject.SetActive(true);
    }

    // Richiamata dopo che è appurato che il gioco va in pausa, quindi il gioco viene fermato
    // questione di attimi.
    public void OfflineMode(bool status)
    {
        // Losing connection pauses a running, non-dead game once and shows the popup; regaining it
        // hides either the icon or the whole popup, depending on whether the icon was reached.
        if (!status && !popUpShown)
        {

            StampaPila();
            if (canvas.Peek().name.Equals("Game_Canvas") && !isDeath)
            {
                // The name must match an entry in canvasUI.
                ChangeCanvasByString("Pause_Canvas");
                Play(false);
                gameController.PauseAllAnimation();
                GetComponent<AudioController>().PlaySoundtrackGameplayFadeOutForPause();
                GetComponent<AudioController>().PlaySoundtrackPauseFadeIn();
            }

            StampaPila();
            offlineModeAnimator.Play("OfflineModeAppears");
            popUpShown = true;
        }
        else if (status && popUpShown && iconShown)
        {
            offlineModeAnimator.Play("OfflineModeIconDisappears");
            popUpShown = false;
            iconShown = false;
        }
        else if (status && popUpShown && !iconShown)
        {
            offlineModeAnimator.Play("OfflineModeCompleteDisappears");
            popUpShown = false;
            iconShown = false;
        }
    }


    public void PauseFromOfflineCanvas()
    {
        if (canvas.Peek().name.Equals("Pause_Canvas")) {
            canvasesAnimator.Play("PauseScreenAppearsAudioActivated");
        }
    }
    public bool IsPlaying()
    {
        return isPlaying;
    }

    public void ResumeFromPause()
    {
        // Only starts the countdown; FixedUpdate calls Play once timeToResumeFromPause has passed.
        timeWhenResumeIsPressed = Time.time;
        waitFromPause = true;
    }

    public void Exit()
    {

        Application.Quit();
    }

    // Utilizzato per far iniziare e finire la partita (i pallini)
    // in questo metodo
    public void StartOrStopMatch(bool state)
    {
        // Se passo il parametro a true allora fa l'oggetto pause a false ovvero accetta l'input. poi resetta
        // i pallini e deja deve esserci a gioco
        gameController.Reset(false);
        Play(state);
    }


    public void Play(bool state = true)
    {
        isPlaying = state;
    }

    public void DeathMissedBlock(GameObject cubeMissed, bool isLeft)
    {

        // In godmode a missed block has no effect at all.
        if (SetPauseIfNotGodmode("MissedBlock"))
        {
            SetDeathPrefab(cubeMissed);
            if (isLeft)
            {
                ballLeftAnimator.Play("MissedBlock");
                cubeMissed.GetComponent<Animator>().Play("BlockMissedLeft");
                audioControllerScript.PlayAudioEnemySmiles();
                
            }
            else
            {

                ballRightAnimator.Play("MissedBlock");
                cubeMissed.GetComponent<Animator>().Play("BlockMissedRight");
                audioControllerScript.PlayAudioEnemySmiles();
            }
            cameraAnimator.Play("DeathBloccoMancato");
        }
    }

    public void SetCoroncinaPosition(Text textField, string value) {
       
    }
    public void Death()
    {
        // Se godmode è off allora procedi normalmente
        if (!godmode)
        {
            incrementRoundCounter();

            updateMaxDistance(GetComponent<GameController>().getDistance());
            scoreDeathCanvasText.text = GetComponent<GameController>().getScore().ToString();
            score1DeathCanvasText.text = GetComponent<GameController>().getScore().ToString();

            // The revive choice appears only online and only before any revive in this run.
            if (VoxelManager.isConnectedOnInternet && !reviveUsed)
            {
                // Caso in cui batto il mio record con connessione attiva.
                if (updateRecord(GetComponent<GameController>().getScore(), true))
                {
                    animToPlayInDeath = "DeathNewRecordAppears";
                   
                }
                // Quando non ho battuto il record ma ho la possibilità di tornare indietro e rifare il livello.
                else if (GetComponent<GameController>().getScore() >= (record * percentageToShowRevive / 100))
                {
                    animToPlayInDeath = "DeathNoRecordAndReviveAppears";
                    
                }
                else
                {
                    animToPlayInDeath = "DeathNoRecordAndContinueAppears";
                    
                }
            }
            // Quando sei OFFLINE, true la variabile Offline
            else
            {
                if (updateRecord(GetComponent<GameController>().getScore(), true))
                {
                    animToPlayInDeath = "DeathNewRecordAndNewGameAppears";
                }
                else
                {
                    animToPlayInDeath = "DeathNoRecordAndContinueAppears";
                }
            }

            recordDeathCanvasText.text = "" + record;
            canvasesAnimator.Play(animToPlayInDeath);

            // Utilizzati per far uscire i suoni.
            audioControllerScript.PlaySoundtrackGameplayFadeOutForPause();
            audioControllerScript.PlaySoundtrackGameOverFadeIn();
            // Saves locally, then online when signed in and connected.
            WriteLocalDatabase();
            WriteOnlineDatabase();
        }
    }

    public void SetCounterTo(int time)
    {
        timerToResumeUI.text = time.ToString();
    }

    /* Metodi di Debug per rintracciare i valori/elementi dello stack */
    public void StampaPila()
    {
        string s = String.Empty;
        // Stack.ToArray lists the top first, so walking it backwards builds bottom to top.
        for (int i = ((canvas.ToArray()).Length - 1); i >= 0; i--)
        {
            s += canvas.ToArray()[i];
        }
    }

    // Utilizzato per caricare il gicoo 
    public void ChangeSceneN1()
    {
        SceneManager.LoadScene("GiocoPallineColorate");
    }

    public void ChangeSceneN2()
    {
        SceneManager.LoadScene("Gioco");
    }



    /**
    * Utilizzato per il funzionamento della scelta del tipo di gioco personalizzato.
    */
    public void ShowMenu()
    {
        // Each call toggles between show and hide, starting hidden.
        if (!showMenuButtonEnabled)
        {
            mainMenuCanvasAnimator.Play("ShowMenu");
            showMenuButtonEnabled = true;
        }
        else if (showMenuButtonEnabled)
        {
            mainMenuCanvasAnimator.Play("HideMenu");
            showMenuButtonEnabled = false;
        }

    }

    /**
    * Utilizzato per mutare i suoni del gioco.
    */
    public void AudioSetter()
    {

        if (audioEnabled)
        {
            audioSourceEffectsBallLeft.volume = 0F;
            audioSourceEffectsBallRight.volume = 0F;
            audioSourceEffectsGeneric.volume = 0F;
            audioSoundtrack.volume = 0F;
            audioEnabled = false;
        }
        else if (!audioEnabled)
        {
            audioSourceEffectsBallLeft.volume = 1F;
            audioSourceEffectsBallRight.volume = 1F;
            audioSourceEffectsGeneric.volume = 1F;
            audioSoundtrack.volume = 1F;
            audioEnabled = true;
        }
    }
}
